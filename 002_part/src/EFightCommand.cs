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
    /// UI index of the fight screen, closed when a guide battle ends.
    /// </summary>
    EFC_Release_Fight_View = 0,
}
