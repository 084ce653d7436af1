/// <summary>
/// A merchant building that is there only while its shop function is known to the server. It is
/// time-limited until the shop function or the VIP function that keeps the merchant is unlocked.
/// </summary>
public class BuildingTimeLimitStateFunction : BuildingFunctionStateFunction
{
    /// <summary>
    /// The VIP function that keeps the merchant (FunctionID.SummonMerchant_*).
    /// </summary>
    protected int _vipFunctionId;

    public BuildingTimeLimitStateFunction(int vipFunctionId, int functionId, SteinModuleId module, int uiIndex, UIControlCommand.UICommand command, GameFunctionState state)
        : base(functionId, module, uiIndex, command, state)
    {
        _vipFunctionId = vipFunctionId;
        UpdateFromFunctionState();
    }

    protected override GameFunctionState GetStateFromFunction()
    {
        FunctionState vipFun = FunctionStateManager.GetInstance().Find(_vipFunctionId);
        FunctionState fun = FunctionStateManager.GetInstance().Find(_functionId);
        if ((vipFun != null && vipFun.IsUnLockUse) || (fun != null && fun.IsUnLockUse))
        {
            return GameFunctionState.Unlock;
        }
        if (fun == null || fun.State == FunctionState.None)
        {
            return GameFunctionState.None;
        }
        return GameFunctionState.TimeLimit;
    }

    protected override bool IsStateSource(int funId)
    {
        return funId == _functionId || funId == _vipFunctionId;
    }
}
