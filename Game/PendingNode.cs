/// <summary>
/// Mirrors an IPending object's state on a sprite: alpha 1 while it has pending work and 0
/// otherwise, updated through its change event. SetSprite must come before SetPending, and Clear
/// detaches the handler.
/// </summary>
public class PendingNode
{
    protected UISprite _pendingNodeSprite;
    protected IPending _pendingObj;

    public void SetSprite(UISprite pendingSprite)
    {
        _pendingNodeSprite = pendingSprite;
    }

    public void SetPending(IPending pendingObj)
    {
        _pendingObj = pendingObj;
        _pendingNodeSprite.alpha = (_pendingObj.HavePending) ? 1 : 0;

        _pendingObj.OnPendingStateChange += HandleOnPendingStateChange;
    }

    public void Clear()
    {
        if (_pendingObj != null)
        {
            _pendingObj.OnPendingStateChange -= HandleOnPendingStateChange;
            _pendingObj = null;
        }
    }

    void HandleOnPendingStateChange(bool curValue)
    {
        _pendingNodeSprite.alpha = (curValue) ? 1 : 0;
    }
}
