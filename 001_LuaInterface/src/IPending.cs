using UnityEngine;

public interface IPending
{
    /// <summary>
    /// Handlers receive the new state as a bool.
    /// </summary>
    event AlbenorBoolChangeDele OnPendingStateChange;


    bool HavePending { get;}
}
