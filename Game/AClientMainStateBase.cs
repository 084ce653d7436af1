/*
 * Base class for the client's main states on the SteinGameCore state machine. It keeps the states
 * this state may change to in a list, and gives do-nothing defaults for app, resource, reset,
 * login and device events, which each concrete state overrides as needed.
 */
using System;
using System.Collections.Generic;

public abstract class AClientMainStateBase : SState<SteinGameCore>
{
    protected List<SState<SteinGameCore>> _canChangeToList = new List<SState<SteinGameCore>>();

    protected override SState<SteinGameCore>[] CanChangeToList
    {
        // ToArray builds a new array on each read, so callers can't change the list through it.
        get { return _canChangeToList.ToArray(); }
    }

    public override void AddCanChangeToState(SState<SteinGameCore> canChangeToState)
    {
        _canChangeToList.Add(canChangeToState);
    }
    
    protected override bool CanChangeToListContains(SState<SteinGameCore> state)
    {
        return _canChangeToList.Contains(state);
    }
    
    public virtual void OnAppDidBecomeActive() { }
    
    public virtual void OnResUpdateComplete() { }
    
    public virtual void OnGameReset(string uid, byte userType, string token, string username) { }

    public virtual void HandleGameLogin(string uid, byte userType, string token, string username) { }
    
    public virtual void OnDifferDeviceLogin() { }

    public virtual void OnReconnect()
    {
        // The default reconnect resends the join-game message with no callback.
        GameLogic.GetInstance().SendJoinGameMessage(null);
    }
}
