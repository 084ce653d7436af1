/*
 * Drives an owner object through registered states, each keyed by its runtime type. States are
 * registered first, then the transitions between them. ChangeState moves to another state only if
 * the current state lists it as a target and the target's PreEnterCheck accepts the parameter.
 * Each switch calls OnExit on the old state and OnEnter on the new one, then raises
 * StateChangeEvent. Integer events dispatched by any state are forwarded to the machine's
 * StateEvent, and Startup and Terminate add and remove the machine as an update listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StateMachineException : Exception
{
    public StateMachineException() : base() { } 
}


/// <summary>
/// Thrown by RegistTransition when either state's type has not been registered.
/// </summary>
public class UnregistStateException : StateMachineException
{
	public UnregistStateException() : base() { } 
}


public abstract class SState<T> 
{
	public event SStateMachine<T>.StateEventDele StateEvent;

	protected T _owner = default(T);
	protected SStateMachine<T> _fsm = null;

	public abstract bool PreEnterCheck(object param);
	public abstract void OnEnter(object param);
	public abstract void Update(float deltaTime);
	public abstract void OnExit(object param);

	protected abstract SState<T>[] CanChangeToList { get; }
	protected abstract bool CanChangeToListContains(SState<T> state);

	public abstract void AddCanChangeToState(SState<T> canChangeToState);

	protected SState() { 
   	}      

	/// <summary>
	/// On refusal, logs each allowed target as a warning, then logs the refused one as an error.
	/// </summary>
	public bool CanChangeTo(SState<T> state)
	{
        if (CanChangeToListContains(state))
        { return true; }
		foreach(SState<T> s in CanChangeToList)
		{
            Debug.LogWarning("State[" + this.GetType() + "] Can change to [" + s.GetType() + "]");
		}
        Debug.LogError("State[" + this.GetType() + "] Can not change to [" + state.GetType() + "]");
		return false;
	}
    
	public void Setup(T owner, SStateMachine<T> fsm)
	{
		_owner = owner;
		_fsm = fsm;
	}

	/// <summary>
	/// The machine subscribes to this event in RegistState, so these indices reach listeners of the
	/// machine's StateEvent.
	/// </summary>
	protected void DispatchEvent(int eventIndex)
	{
        if(StateEvent != null)
            StateEvent(eventIndex);
    }
}


public class SStateMachine<T> : IUpdateListener
{
    public delegate void StateChangeDele(SState<T> oldState, SState<T> newState, T owner);
    public event StateChangeDele StateChangeEvent;
    public delegate void StateEventDele(int eventIndex);
    public event StateEventDele StateEvent;

	private SState<T> _currentState;
	private SState<T> _previousState;
	protected T _owner;
	protected Dictionary<Type, SState<T>> _stateDic = new Dictionary<Type,SState<T>>();

	public SStateMachine(T owner)
	{
		_owner = owner;
		_currentState = null;
		_previousState = null;
	}

    protected void InvokeStateChangeEvent(SState<T> oldState, SState<T> newState)
    {
        if (StateChangeEvent != null)
            StateChangeEvent(oldState, newState, _owner);
    }

    private void InvokeStateEvent(int eventIndex)
    {
        if (StateEvent != null)
            StateEvent(eventIndex);
	}
   
	public SState<T> currentState
	{
		get { return _currentState; }
	}

	public SState<T> previousState
	{
		get { return _previousState; }
	}
    
	public virtual void Startup(object param = null)
	{
		SDevidedUpdater.AddUpdateListener(this);
	}

	public virtual void Terminate(object param = null)
	{
		SDevidedUpdater.RemoveUpdateListener(this);
	}

	public void FrameUpdate(float deltaTime)
	{
		if (_currentState != null)
			_currentState.Update(deltaTime);
	}

	/// <summary>
	/// A second state of the same type replaces the first in the lookup, so ChangeState then
	/// reaches only the newer instance.
	/// </summary>
	public void RegistState(SState<T> state)
	{
        state.StateEvent += new StateEventDele(InvokeStateEvent);

		state.Setup(_owner, this);
		if(_stateDic.ContainsKey(state.GetType()))
		{
			_stateDic[state.GetType()] = state;
		}
		else
		{
			_stateDic.Add(state.GetType(), state);
		}
	}

	/// <summary>
	/// Registration is checked by type only; the given instances themselves receive the allowed
	/// targets.
	/// </summary>
	public void RegistTransition(SState<T> source, SState<T> dest, bool isTwoWay = false)
	{
		if (!_stateDic.ContainsKey(source.GetType()))
			throw new UnregistStateException();
		if (!_stateDic.ContainsKey(dest.GetType()))
			throw new UnregistStateException();
        source.AddCanChangeToState(dest);
        if(isTwoWay)
		    dest.AddCanChangeToState(source);
	}

	/// <summary>
	/// False when the type is unregistered or no state is current.
	/// </summary>
	public bool IsInState(Type stateType)
	{
		SState<T> idleState = null;
		if (_stateDic.TryGetValue(stateType, out idleState))
		{
			if (currentState != null && currentState.GetType() == idleState.GetType())
			{
                return true;
			}
        }
        return false;
	}

	public void ChangeState(Type stateType, object param = null)
    {
        // Exceptions from the checks or from OnExit and OnEnter are logged here and not passed to
        // the caller.
        try 
	    {	        
            SState<T> state = null;
		    if (_stateDic.TryGetValue(stateType, out state))
            {
                if (_currentState != null)
                {

                    if (_currentState.CanChangeTo(state) && state.PreEnterCheck(param))
                    {
                        Internal_ChangeState(state,param);
                    }
                    else
                    {
                    }
                    
                }
                else
                {
                    // With no current state, only PreEnterCheck applies, so the first state can be
                    // any registered one.
                    if(state.PreEnterCheck(param))
                        Internal_ChangeState(state,param);
                }
                return;
            }
            Debug.LogError("Try to change to unregisted state [" + stateType + "]");
            return;
        }
        catch (Exception ex)
        {        		
            Debug.LogError(ex.ToString());
        }        
    }

    protected void Internal_ChangeState(SState<T> newState, object param)
    {
        // Both fields are updated before OnExit runs, so the exiting state already sees the new
        // state as current.
        _previousState = _currentState;
        _currentState = newState;
        if (_previousState != null)
        {
            _previousState.OnExit(param);
        }
        if (_currentState != null)
        {
            _currentState.OnEnter(param);
        }
        //  触发状态切换事件
        InvokeStateChangeEvent(_previousState, _currentState);
    }

	/// <summary>
	/// Skips CanChangeTo and PreEnterCheck, and passes a null parameter to OnExit and, when a
	/// previous state exists, to OnEnter.
	/// </summary>
	public void revertToPreviousState()
	{
        Internal_ChangeState(_previousState, null);
	}

	/// <summary>
	/// Leaves the machine without a current state and raises no StateChangeEvent; a later
	/// ChangeState then only needs PreEnterCheck.
	/// </summary>
	public void ResetState()
	{
		_previousState = _currentState;
		_currentState = null;
		if (_previousState != null)
		{
			_previousState.OnExit(null);
		}
	}
}
