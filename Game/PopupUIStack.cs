/*
 * Keeps an ordered list of popup screens, with the last entry as the top. PushUI moves a screen to
 * the top and, if it has HideStack set, hides the screens below it. PopUI closes the top screen
 * through its module. It then shows screens from the new top downward, stopping after the first
 * one with HideStack. PopWithoutOpen, Clear and RemoveTopUI close screens through SteinGUIManager
 * without showing the rest. Changes raise OnStackChange with the new count.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupUIStack
{
	protected static PopupUIStack _instance;
	public List<AStein2DUIBase> uiList = new List<AStein2DUIBase>();
	
	protected PopupUIStack()
	{
	}
	
	public static PopupUIStack GetInstance()
	{
		if( _instance == null )
		{
			_instance = new PopupUIStack();
		}
		
		return _instance;
	}
	
	public event IntChangeDele OnStackChange;
	void InvokeStackChangeEvt()
	{
		if( OnStackChange != null )
		{
			OnStackChange( this.Count );
		}
	}
	
	public int Count
	{
		get
		{
			return uiList.Count;
		}
	}
	
	protected AStein2DUIBase Peek()
	{
		if( uiList.Count < 1 )
		{
			return null;
		}
		
		return uiList[ uiList.Count - 1 ];
	}
	
	protected void Push( AStein2DUIBase ui )
	{
		// A screen already in the list is taken out of its place and reshown if it was hidden, so
		// it appears only once and ends on top.
		if( uiList.Contains( ui ) )
		{
			uiList.Remove( ui );
			if (false == ui.gameObject.activeSelf)
			{
				ui.gameObject.SetActive(true);
				ui.OnUIStackShow();
			}
		}
		
		// if the new ui wants to hide previous ui, just hide them.
		if( ui.HideStack )
		{
			foreach( AStein2DUIBase otherUI in uiList )
			{
				SteinGUIManager.GetInstance().HideUI(otherUI);
			}
		}
		
		uiList.Add( ui );
	}
	
	protected AStein2DUIBase Pop()
	{
		AStein2DUIBase ui = this.Peek();
		
		if( ui == null )
		{
			return null;
		}
		
		uiList.Remove( ui );
		return ui;
	}
	
	public void PushUI( AStein2DUIBase ui )
	{
		AStein2DUIBase topUI = null;
		if( this.Count > 0 )
		{
			topUI = this.Peek();
			if( ui == topUI )
			{
				return;
			}
		}
		
		this.Push( ui );
		
		InvokeStackChangeEvt();
	}
	
	public void PopUI()
	{
		AStein2DUIBase ui = this.Pop();
		if( ui != null )
		{
			ui.Module.CloseUI( ui, null );
		}
		
		
		if( this.Count > 0 )
		{
			// For a stack of A (HideStack), B (no HideStack) and C, popping C shows B, then A, and
			// stops at A.
			for( int i = this.Count - 1; i >= 0 ;i-- )
			{
				SteinGUIManager.GetInstance().ShowUI( uiList[i] );
				if( uiList[i].HideStack )
				{
					break;
				}
			}
		}
		
		InvokeStackChangeEvt();
	}
	
	public void PopWithoutOpen()
	{
		AStein2DUIBase ui = this.Pop();
		if( ui != null )
		{
			// Mute is set only around the close, so no close sound plays.
			ui.Mute = true;
			SteinGUIManager.GetInstance().TryCloseUI( ui, null, true );
			ui.Mute = false;
			
			InvokeStackChangeEvt();
		}
	}
	
	public void Clear()
	{
		// Each pass removes the top entry.
		while( this.Count > 0 )
		{
			this.PopWithoutOpen();
		}
	}
	
	public void RemoveTopUI( AStein2DUIBase toRemove )
	{
		// Does nothing unless the given screen is on top.
		if( toRemove == this.Peek() )
		{
			AStein2DUIBase ui = this.Pop();
			if( ui != null )
			{
				SteinGUIManager.GetInstance().TryCloseUI( ui, null, true );
				
				InvokeStackChangeEvt();
			}
		}
	}
	
	/// <summary>
	/// Checks whether every UI in the stack belongs to a menu layer.
	/// </summary>
	/// <returns>
	/// true if no UI above the menu layers is in the stack
	/// </returns>
	private bool UpdateMenuLayerData()
	{
		int noMenuLayerCount = 0;
		foreach( AStein2DUIBase ui in uiList )
		{
			// The loop stops at the first UI above FunctionMenu, so the count is only ever 0 or 1.
			if( ui != null && ui.ownerLayer > SteinUILayer.FunctionMenu )
			{
				noMenuLayerCount++;
				break;
			}
		}
		return noMenuLayerCount <= 0;
	}
}
