/// <summary>
/// Singleton GameLangDataForm: the private constructor leaves GetInstance as the only way in,
/// creating the instance on the first call and reusing it after.
/// </summary>
public class GameHeroLangDataForm : GameLangDataForm
{
    #region Static Fields

    static GameHeroLangDataForm _instance;

    #endregion

    #region Ctor

    GameHeroLangDataForm()
    {
    }
    #endregion

    public static GameHeroLangDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameHeroLangDataForm();
        }

        return _instance;
    }
}
