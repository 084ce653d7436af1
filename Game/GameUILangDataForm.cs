/// <summary>
/// Singleton GameLangDataForm: the private constructor leaves GetInstance as the only way in,
/// creating the instance on first call and reusing it.
/// </summary>
public class GameUILangDataForm : GameLangDataForm
{
    #region Static Fields

    static GameUILangDataForm _instance;

    #endregion

    #region Ctor

    GameUILangDataForm()
    {
    }
    #endregion

    public static GameUILangDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameUILangDataForm();
        }

        return _instance;
    }
}
