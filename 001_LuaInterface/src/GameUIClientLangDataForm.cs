/// <summary>
/// Singleton language table for client-side UI text; only reachable through GetInstance.
/// </summary>
public class GameUIClientLangDataForm : GameLangDataForm
{
    #region Static Fields

    static GameUIClientLangDataForm _instance;

    #endregion

    #region Ctor

    GameUIClientLangDataForm()
    {
    }
    #endregion

    /// <summary>
    /// Lazily created on first call with no locking, so one instance per process as long as calls
    /// stay on one thread.
    /// </summary>
    public static GameUIClientLangDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameUIClientLangDataForm();
        }

        return _instance;
    }
}
