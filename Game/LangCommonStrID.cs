/// <summary>
/// Text ids of the UI language table.
/// </summary>
public class LangCommonStrID
{
    public const int ST8667_HeroBaseInfoUI_OnShowAllBtnPressed = 8667;
    public const int ST8668_HeroBaseInfoUI_OnShowFrontBtnPressed = 8668;
    public const int ST8669_HeroBaseInfoUI_OnShowMiddleBtnPressed = 8669;
    public const int ST8670_HeroBaseInfoUI_OnShowBehindBtnPressed = 8670;
    public const int ST8682_Hero_Has_Been_Summoned = 8682;
}
