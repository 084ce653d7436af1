/// <summary>
/// The two function menu screens opened on entering the menu and closed on leaving it: the menu
/// itself and the back button bar.
/// </summary>
public enum UIControlCoommandFunctionMenu
{
    OpenChat = FunctionMenuModule.UIID.FUNC_MENU_MAIN,
    OpenFocus = 1,
}
