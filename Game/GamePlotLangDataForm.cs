/// <summary>
/// Singleton language table for plot text; the private constructor keeps GetInstance the only way in.
/// </summary>
public class GamePlotLangDataForm : GameLangDataForm
{
    #region Static Fields

    static GamePlotLangDataForm _instance;

    #endregion

    #region Ctor

    GamePlotLangDataForm()
    {
    }
    #endregion

    public static GamePlotLangDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GamePlotLangDataForm();
        }

        return _instance;
    }
}
