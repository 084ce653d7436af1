/// <summary>
/// Singleton language table for chapter text; the private constructor keeps GetInstance the only way in.
/// </summary>
public class GameChapterLangDataForm : GameLangDataForm
{
    #region Static Fields

    static GameChapterLangDataForm _instance;

    #endregion

    #region Ctor

    GameChapterLangDataForm()
    {
    }
    #endregion

    public static GameChapterLangDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameChapterLangDataForm();
        }

        return _instance;
    }
}
