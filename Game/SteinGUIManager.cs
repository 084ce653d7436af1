/*
 * Routes opening, closing, hiding and showing of screens to one of two UI2DDisplayer containers
 * chosen by UIType: Normal2D goes to front2DDisplayer and Guide to guideDisplayer. Awake runs
 * Startup, which registers layers on both displayers and assigns layer depths. Update passes the
 * frame time to both displayers so their layers restack UIs. TryOpenUI places a screen before
 * calling its OnOpen. TryCloseUI removes the screen, into the Close layer when cached, before
 * OnClose, then deactivates or destroys it.
 */
using UnityEngine;

public class SteinGUIManager : MonoBehaviour
{
	#region singleton
	private static SteinGUIManager _instance;
	public static SteinGUIManager GetInstance()
	{
		if( _instance == null )
		{
			// Reuses the first SteinGUIManager found in the scene and destroys the extra
			// components; if none exists, it creates a GameObject that carries one.
			UnityEngine.Object[] objs = FindObjectsOfType( typeof( SteinGUIManager ) );
			if( objs == null || objs.Length == 0 )
			{
				GameObject mgr = new GameObject( "SteinGUIManager", new System.Type[]{ typeof( SteinGUIManager ) } );
				_instance = mgr.GetComponent<SteinGUIManager>();
			}
			else // clear exists objs.
			{
				for( int i = 0; i < objs.Length; i++ )
				{
					if( i == 0 )
					{
						_instance = objs[i] as SteinGUIManager;
					}
					else
					{
						GameObject.Destroy( objs[i] );
					}
				}
			}
		}
		return _instance;
	}
	#endregion
	
	#region Displayer
	/// <summary>
	/// 2D Displayer Container for general UIs
	/// </summary>
	public UI2DDisplayer front2DDisplayer;
	
	/// <summary>
	/// 2D Displayer Container for guide UI
	/// </summary>
	public UI2DDisplayer guideDisplayer;
	#endregion
	
	#region public open and close
	protected enum UIPreOpenCheckResult
	{
		CanOpen = 0,
		Blocked = 1,
		Ignore = 2
	}
	
	public bool TryOpenUI( ASteinUIBase toOpen, object param = null, bool useUICache = true )
	{
		// PreOpenCheck returns CanOpen as shown, so this path opens the UI and returns true.
		UIPreOpenCheckResult result = PreOpenCheck( toOpen );
		if( result != UIPreOpenCheckResult.CanOpen )
		{
			return false;
		}
		
		OpenUI( toOpen, useUICache );
		toOpen.OnOpen( param );
		// toOpen should invoke OnOpenComplete after opening completed.
		return true;
	}
	
	public bool TryCloseUI( ASteinUIBase toClose, object param = null , bool useUICache = true )
	{
		// With useUICache the UI is parked in the Close layer and deactivated, so a later cached
		// TryOpenUI can take it back out. Without caching, the GameObject is destroyed.
		this.CloseUI( toClose, useUICache );
		toClose.OnClose( param );
		if( useUICache )
		{
			toClose.gameObject.SetActive( false );
		}
		else
		{
			GameObject.Destroy( toClose.gameObject );
		}
		
		return true;
	}
	
	public void HideUI( ASteinUIBase toHide )
	{
		if( toHide != null )
		{
			toHide.gameObject.SetActive( false );
			// The hook runs after deactivation, so OnUIStackHide sees an inactive object.
			toHide.OnUIStackHide();
		}
	}
	
	public void ShowUI( ASteinUIBase toShow )
	{
		if( toShow != null )
		{
			toShow.gameObject.SetActive( true );
			toShow.OnUIStackShow();
		}
	}
	
	/// <summary>
	/// If the UI can be open?
	/// </summary>
	/// <param name='toOpen'>
	/// UI to Open.
	/// </param>
	/// <returns></returns>
	protected UIPreOpenCheckResult PreOpenCheck( ASteinUIBase toOpen )
	{
		return UIPreOpenCheckResult.CanOpen;
	}
	
	protected void OpenUI( ASteinUIBase toOpen, bool useCache )
	{
		UI2DDisplayer displayer = GetUIDisplayer( toOpen );
		displayer.PlaceUI( toOpen, useCache );
	}
	
	public void CloseUI( ASteinUIBase toClose, bool useCache )
	{
		UI2DDisplayer displayer = GetUIDisplayer( toClose );
		displayer.CloseUI( toClose, useCache );
	}
	
	public void RemoveUI( ASteinUIBase toRemove )
	{
		UI2DDisplayer displayer = GetUIDisplayer( toRemove );
		displayer.RemoveUI( toRemove );
	}
	#endregion
	
	#region public
	public void Startup( object param = null )
	{
		// Every SteinUILayer value except Guide goes to the front displayer. SetLayer adds to a
		// dictionary and a repeated layer throws, so Startup must run only once. Close is
		// registered on both displayers, since each caches its own closed UIs.
		foreach( SteinUILayer l in System.Enum.GetValues(typeof( SteinUILayer ) ) )
		{
			if( l == SteinUILayer.Guide )
			{
				continue;
			}
			
			front2DDisplayer.SetLayer( l );
		}
		
		front2DDisplayer.PlaceLayers();
		
		guideDisplayer.SetLayer( SteinUILayer.Guide );
		guideDisplayer.SetLayer( SteinUILayer.Close );
		guideDisplayer.PlaceLayers();
	}
	
	/// <summary>
	/// Actually Empty.
	/// </summary>
	/// <param name="param"></param>
	public void Terminate( object param = null )
	{
		
	}
	#endregion
	
	#region MonoBehaviour
	void Awake()
	{
		this.Startup();
	}
	
	void Update()
	{
		front2DDisplayer.FrameUpdate   ( Time.deltaTime );
		guideDisplayer.FrameUpdate     ( Time.deltaTime );
	}
	#endregion
	
	public void HideMainLayer()
	{
		UI2DLayer layer = front2DDisplayer.GetLayer( SteinUILayer.Main );
		// Main and FrontMain are switched off together; ShowMainLayer turns both back on.
		NGUITools.SetActive( layer.gameObject, false );
		
		UI2DLayer layer1 = front2DDisplayer.GetLayer( SteinUILayer.FrontMain );
		NGUITools.SetActive( layer1.gameObject, false );
	}
	
	public void ShowMainLayer()
	{
		UI2DLayer layer = front2DDisplayer.GetLayer( SteinUILayer.Main );
		NGUITools.SetActive( layer.gameObject, true );
		
		UI2DLayer layer1 = front2DDisplayer.GetLayer( SteinUILayer.FrontMain );
		NGUITools.SetActive( layer1.gameObject, true );
	}
	
	UI2DDisplayer GetUIDisplayer( ASteinUIBase toOpen )
	{
		return GetUIDisplayer( toOpen.UIType );
	}
	public UI2DDisplayer GetUIDisplayer( SteinUIType uiType )
	{
		// Other UI types return null, and OpenUI, CloseUI and RemoveUI use the result directly, so
		// only Normal2D and Guide screens can go through them.
		switch( uiType )
		{
		case SteinUIType.Normal2D:
		{
			return front2DDisplayer;
		}
		
		case SteinUIType.Guide:
		{
			return guideDisplayer;
		}
		
		default:
		{
			return null;
		}
		}
	}
	
	public bool IsHaveUI_HeightMain( SteinUILayer layer )
	{
		// A missing front displayer counts as having no covering UI.
		if( front2DDisplayer == null )
		{
			return false;
		}
		
		return front2DDisplayer.IsHaveUI_HeightMain(layer);
	}
}
