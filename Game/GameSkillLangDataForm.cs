/// <summary>
/// Singleton GameLangDataForm: the private constructor leaves GetInstance as the only way in,
/// creating the instance on the first call and reusing it after.
/// </summary>
public class GameSkillLangDataForm : GameLangDataForm
{
    #region Static Fields

    static GameSkillLangDataForm _instance;

    #endregion

    #region Ctor

    GameSkillLangDataForm()
    {
    }
    #endregion

    public static GameSkillLangDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameSkillLangDataForm();
        }

        return _instance;
    }
}
