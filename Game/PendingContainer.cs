/*
 * Combines child IPending objects into one flag that is true when any child is pending. Children
 * can be registered quietly and hooked up later by InitPending, which subscribes to each child's
 * change event and recomputes. AddPending and RemovePending change the list and recompute at once.
 * Every recompute raises OnPendingStateChange with the new value, even when it is unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class PendingContainer : IPending
{
    #region Fields

    List<IPending> _childPendingList = new List<IPending>();
    bool _pendingState;

    #endregion

    #region Properties

    public event SteinBoolChangeDele OnPendingStateChange;

    public bool HavePending
    {
        get { return _pendingState; }
    }

    #endregion

    #region Methods

    public void RegistChildPending(IPending pending)
    {
        // Adds without subscribing or recomputing; InitPending must run afterwards for the child
        // to be watched.
        _childPendingList.Add(pending);
    }

    public void AddPending(IPending pending)
    {
        // The child is counted immediately, but its change event is subscribed to only if
        // InitPending runs later.
        _childPendingList.Add(pending);
        RefreshPending();
    }

    public void RemovePending(IPending pending)
    {
        _childPendingList.Remove(pending);
        RefreshPending();
    }

    public void InitPending()
    {
        //add pending event
        foreach (var childPending in _childPendingList)
        {
            // Removing first keeps a repeated InitPending from subscribing the same handler twice.
            childPending.OnPendingStateChange -= HandleOnPendingStateChange;
            childPending.OnPendingStateChange += HandleOnPendingStateChange;
        }
        RefreshPending();
    }

    public void Clear()
    {
        foreach (var childPending in _childPendingList)
        {
            childPending.OnPendingStateChange -= HandleOnPendingStateChange;
        }
        _childPendingList.Clear();
    }
    private void RefreshPending()
    {
        bool newState = false;
        foreach (var childPending in _childPendingList)
        {
            // OR over all children, so an empty list gives false.
            newState |= childPending.HavePending;
        }
        _pendingState = newState;

        InvokePendingStateChangeEvent(_pendingState);
    }
    /// <summary>
    /// Handles the on pending state change.
    /// </summary>
    /// <param name="curValue">Current value.</param>
    void HandleOnPendingStateChange(bool curValue)
    {
        // The reported value is ignored; the state is recomputed from all children.
        RefreshPending();
    }
    #endregion
    protected void InvokePendingStateChangeEvent(bool newState)
    {
        if (OnPendingStateChange != null)
        {
            OnPendingStateChange(newState);
        }
    }
}
