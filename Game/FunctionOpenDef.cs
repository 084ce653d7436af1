/// <summary>
/// FunctionState.State values of an openable function.
/// </summary>
public enum FunctionOpenDef
{
    FunctionOpen_Lock = FunctionState.Lock,
    FunctionOpen_Unlock = FunctionState.UnLockUse,
}
