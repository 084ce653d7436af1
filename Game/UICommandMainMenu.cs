/// <summary>
/// What the loading states ask of the main menu module: the loading screen to open or close, and
/// the custom commands telling it that the game data (OpenImageExtractor) and then the game
/// (OpenLoadingView) are ready.
/// </summary>
public enum UICommandMainMenu
{
    OpenLoading = MainMenuModule.UIID_Login.FirstLoadingUI,
    CloseLoading = MainMenuModule.UIID_Login.FirstLoadingUI,
    OpenImageExtractor = MainMenuModule.LoginCmd.GameDataReady,
    OpenLoadingView = MainMenuModule.LoginCmd.GameReady,
}
