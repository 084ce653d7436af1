/*
 * Base for 2D screens that sit in a layer of UI2DDisplayer and stack their NGUI panels by depth.
 * AssembleUI takes the root's UIPanel from EnsureComponent as the main panel, and that panel's
 * depth backs the Depth property that UI2DLayer sets when it restacks its UIs. OnOpen and OnClose
 * play a sound unless Mute is set, and OnOpen pushes the screen onto PopupUIStack when UseUIStack
 * is true.
 */
using UnityEngine;

public abstract class AStein2DUIBase : ASteinUIBase , IStein2DObject
{
	protected SteinUILayer _curLayer;
	public abstract SteinUILayer ownerLayer{ get; }
	protected bool _mute;

	public virtual bool UseUIStack
	{
		get
		{
			return false;
		}
	}

	public virtual bool HideStack
	{
		get
		{
			return true;
		}
	}

	public override SteinUIType UIType
	{
		get{
			return SteinUIType.Normal2D;
		}
	}

	public SteinUILayer curLayer
	{
		get
		{
			return _curLayer;
		}
	}
	
	protected virtual int OpenSound
	{
		get
		{
			return 1005;
		}
	}
	
	protected virtual int CloseSound
	{
		get
		{
			return 1007;
		}
	}
	
	// Is this UI Mute (do not play audio)
	public bool Mute
	{
		get
		{
			return _mute;
		}
		set
		{
			_mute = value;
		}
	}
	
	public UIPanel _uiMainPanel;
	
	public virtual float Depth
	{
		get
		{
			return _uiMainPanel.depth;
		}
		set
		{
			// AdjustDepth shifts the panels under this object by the difference, so child panels
			// keep their offsets from the main panel. For example, a main depth of 5 set to 20
			// shifts everything by 15. The int cast drops fractions, so 20.7 becomes 20.
			NGUITools.AdjustDepth(this.gameObject, (int)value - _uiMainPanel.depth);
		}
	}

	public abstract float Thickness{ get; }
	
	protected override void AssembleUI ()
	{
		base.AssembleUI ();
		
		_uiMainPanel = SteinGeneralUtils.EnsureComponent<UIPanel>( this.gameObject );
		
		UIPanel[] panels = this.gameObject.GetComponentsInChildren<UIPanel>();
		
		foreach( UIPanel panel in panels )
		{
			if( panel == _uiMainPanel ){
				continue;
			}
			
			float pdepth = panel.depth - _uiMainPanel.depth;
			
			if( pdepth >= 10f )
			{
				Debug.LogWarning( "panel[" + panel.name + "] have a large depth [" + pdepth + "]" );
			}
		}
	}
	
	protected override void PreAssemble ()
	{
	}
	
	/// <summary>
	/// UI2DDisplayer looks the UI up by curLayer on close and remove, so change it only while the
	/// UI is not placed.
	/// </summary>
	public virtual void ForceUILayer( SteinUILayer newLayer )
	{
		if( newLayer == SteinUILayer.Invalid )
		{
			_curLayer = this.ownerLayer;
		}
		else
		{
			_curLayer = newLayer;
		}
	}
	
	public override void OnOpen( object param )
	{
		base.OnOpen( param );
		
		if( !_mute )
		{
			AudioManager.GetInstance().UIFuncAudioManager.Play( OpenSound );
		}

		// PushUI ignores a UI that is already on top, so reopening the top screen does not restack
		// anything.
		if( this.UseUIStack )
		{
			PopupUIStack.GetInstance().PushUI( this );
		}
	}
	
	public override void OnClose( object param )
	{
		base.OnClose( param );
		
		if( !_mute )
		{
			AudioManager.GetInstance().UIFuncAudioManager.Play( CloseSound );
		}
	}
	
	public bool IsOpening()
	{
		ASteinUIBase ui = SteinModuleManager.GetInstance().GetOpeningUI( Module.ModuleID, UIIndex );
		return ui != null;
	}
}
