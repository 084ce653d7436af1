/// <summary>
/// Holds the language the client shows its texts in.
/// </summary>
public class GameLangManager
{
    static GameLangManager _instance;

    public GameLanguage localLang = GameLanguage.English;

    GameLangManager()
    {
    }

    public static GameLangManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameLangManager();
        }

        return _instance;
    }
}
