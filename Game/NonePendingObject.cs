/*
 * IPending that always reports no pending state; its change event is declared but never raised
 * here.
 */
using UnityEngine;

public class NonePendingObject : IPending
{
    public NonePendingObject()
    {
    }

    #region IPending Members

    public event SteinBoolChangeDele OnPendingStateChange;

    public bool HavePending
    {
        get { return false; }
    }

    #endregion
}
