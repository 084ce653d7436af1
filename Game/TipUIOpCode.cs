/// <summary>
/// Tip module operations: the tip screens to open and the command that closes the open tip.
/// </summary>
public enum TipUIOpCode
{
    OpenItemTip = TipModule.UIID_Tip.UIItemTip,
    OpenHeroTip = TipModule.UIID_Tip.UIHeroTip,
    CloseTip = TipModule.TipCmd.CloseCurTip,
}
