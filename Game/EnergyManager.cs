/// <summary>
/// Energy recovery figures shown to the player.
/// </summary>
public class EnergyManager
{
    /// <summary>
    /// Minutes per recovered energy point.
    /// </summary>
    public const int ENERGY_RECOVER_TIME = SteinPlayerCommon.DEFAULT_ENERGY_RECOVERY_INTERVAL / 60000;
}
