/// <summary>
/// Text ids of the popup texts over a character (ManualLangCommon.MISS and on).
/// </summary>
public enum ManualTextName
{
    /// <summary>
    /// Each member takes its number from the matching ManualLangCommon id, so casting a member to
    /// int gives the text id to look up.
    /// </summary>
    Popup_Miss = ManualLangCommon.MISS,
    Popup_Silence = ManualLangCommon.SILENCE,
    /// <summary>
    /// Immunity has three kinds, general, magic and physical, and each one shows its own text.
    /// </summary>
    Popup_Immune = ManualLangCommon.IMMUNE,
    Popup_MagicImmune = ManualLangCommon.MAGICIMMUNE,
    Popup_PhysicalImmune = ManualLangCommon.PHYSICALIMMUNE,
    /// <summary>
    /// Speed, armor and attack changes each have one id for the rise and one for the fall.
    /// </summary>
    Popup_SlowDown = ManualLangCommon.SLOWDOWN,
    Popup_SpeedUp = ManualLangCommon.SPEEDUP,
    Popup_ArmorUpgrade = ManualLangCommon.ARMORUPGRADE,
    Popup_ArmorReduced = ManualLangCommon.ARMORREDUCED,
    Popup_AttackUpgrade = ManualLangCommon.ATTACKUPGRADE,
    Popup_AttackReduced = ManualLangCommon.ATTACKREDUCED,
    Popup_MultipleCasting = ManualLangCommon.MULTIPLECASTING,
    Popup_KillReward = ManualLangCommon.KILLREWARD,
}
