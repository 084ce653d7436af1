/// <summary>
/// Commands sent to the fight module.
/// </summary>
public enum EFightCommand
{
    /// <summary>
    /// Custom command FightModule.FightCustomCommandId.Pause; sent on pause and on resume.
    /// </summary>
    EFC_Pause_Btn_On = FightModule.FightCustomCommandId.Pause,
    /// <summary>
    /// UI index of the guide battle's fight screen (BossFightUI, which SGameStateBattle opens for a guide battle),
    /// closed when a guide battle ends.
    /// </summary>
    EFC_Release_Fight_View = 2,
}
