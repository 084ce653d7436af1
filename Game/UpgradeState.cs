/// <summary>
/// FunctionState.State of a function bought open: still locked, or open.
/// </summary>
public enum UpgradeState
{
    UpgradeAvailable = FunctionState.Lock,
    Upgraded = FunctionState.UnLockUse,
}
