/// <summary>
/// Singleton GameLangDataForm: the private constructor leaves GetInstance as the only way in,
/// creating the instance on the first call and reusing it after.
/// </summary>
public class GameItemLangDataForm : GameLangDataForm
{
    #region Static Fields

    static GameItemLangDataForm _instance;

    #endregion

    #region Ctor

    GameItemLangDataForm()
    {
    }
    #endregion

    public static GameItemLangDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameItemLangDataForm();
        }

        return _instance;
    }
}
