/// <summary>
/// Handlers receive the function's new state.
/// </summary>
public delegate void GameFunctionStateChangeDele(GameFunctionState newState);

/// <summary>
/// One function of the town (a building or a menu entry): its state and what using it does.
/// A function with a function id follows that id's FunctionState in FunctionStateManager.
/// </summary>
public abstract class GameFunction
{
    public GameFunctionType functionType;

    public event GameFunctionStateChangeDele OnGameFunctionStateChange;

    /// <summary>
    /// FunctionStateManager id the state follows; -1 for a function whose state never changes.
    /// </summary>
    protected int _functionId;

    private GameFunctionState _state;

    protected GameFunction(int functionId, GameFunctionState state)
    {
        _functionId = functionId;
        _state = state;
        if (_functionId >= 0)
        {
            FunctionStateManager.GetInstance().OnFunctionStateUpdate += HandleOnFunctionStateUpdate;
        }
    }

    public GameFunctionState State
    {
        get { return _state; }
    }

    /// <summary>
    /// Only unlocked and time-limited functions can be used.
    /// </summary>
    public bool active
    {
        get { return _state == GameFunctionState.Unlock || _state == GameFunctionState.TimeLimit; }
    }

    public void SetState(GameFunctionState state)
    {
        if (_state == state)
        {
            return;
        }
        _state = state;
        if (OnGameFunctionStateChange != null)
        {
            OnGameFunctionStateChange(state);
        }
    }

    public abstract void Exectute();

    public virtual void Release()
    {
        if (_functionId >= 0)
        {
            FunctionStateManager.GetInstance().OnFunctionStateUpdate -= HandleOnFunctionStateUpdate;
        }
        OnGameFunctionStateChange = null;
    }

    protected void UpdateFromFunctionState()
    {
        SetState(GetStateFromFunction());
    }

    /// <summary>
    /// Unlocked once the function may be used, locked before; an unknown function keeps the
    /// current state.
    /// </summary>
    protected virtual GameFunctionState GetStateFromFunction()
    {
        FunctionState fun = FunctionStateManager.GetInstance().Find(_functionId);
        if (fun == null || fun.State == FunctionState.None)
        {
            return _state;
        }
        return fun.IsUnLockUse ? GameFunctionState.Unlock : GameFunctionState.Lock;
    }

    protected virtual bool IsStateSource(int funId)
    {
        return funId == _functionId;
    }

    private void HandleOnFunctionStateUpdate(FunctionStateEvt evt, FunctionState fun)
    {
        if (evt == FunctionStateEvt.UpdateState && IsStateSource(fun.ID))
        {
            UpdateFromFunctionState();
        }
    }
}
