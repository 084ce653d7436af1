/*
 * Contract for objects with a pending flag, read through HavePending and announced by an event
 * when it changes.
 */
using UnityEngine;

public interface IPending
{
    event SteinBoolChangeDele OnPendingStateChange;


    bool HavePending { get;}
}
