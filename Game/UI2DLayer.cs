using UnityEngine;
using System.Collections.Generic;

public class UI2DLayer : MonoBehaviour, IStein2DObject
{
	public float baseDepth;
	
	private bool _isDirty;
	private List<AStein2DUIBase> UIList = new List<AStein2DUIBase>();
	
	public void PlaceUI( ASteinUIBase toPlace )
	{
		toPlace.transform.parent = this.transform;
		toPlace.transform.localPosition = Vector3.zero;
		toPlace.transform.localScale = Vector3.one;
		toPlace.gameObject.SetActive( true );
		
		// Ensures each screen is listed only once; placing again still reparents it and marks the
		// layer dirty.
		if( !UIList.Contains( toPlace as AStein2DUIBase ) )
		{
			UIList.Add( toPlace as AStein2DUIBase );
		}
		
		_isDirty = true;
	}
	
	public void RemoveUI( ASteinUIBase toRemove )
	{
		if( UIList.Contains( toRemove as AStein2DUIBase ) )
		{
			toRemove.transform.parent = null;
			UIList.Remove( toRemove as AStein2DUIBase );
			_isDirty = true;
		}
	}
	
	public bool ContainsUI( ASteinUIBase ui )
	{
		return UIList.Contains( ui as AStein2DUIBase );
	}
	
	protected void UpdateObjects()
	{
		if( !_isDirty )
		{
			return;
		}
		
		// Depths are reassigned in list order only when the list has changed, so the screen placed
		// last is drawn on top.
		float curDepth = baseDepth;
		for( int i = 0; i < UIList.Count; i++ )
		{
			AStein2DUIBase ui = UIList[i];
			ui.Depth = curDepth;
			
			curDepth += ui.Thickness;
		}
		
		_isDirty = false;
	}
	
	public void FrameUpdate( float deltaTime )
	{
		UpdateObjects();
	}
	
	#region IStein2DObject
	/// <value>
	/// the base depth for the 1st ui in layer
	/// </value>
	public float Depth
	{
		get
		{
			return baseDepth;
		}
		set
		{
			baseDepth = value;
		}
	}
	
	public float Thickness
	{
		get
		{
			return 1000f;
		}
	}
	#endregion

    /// <returns>
    /// return true if there is a opened UI in the layer , 
    /// and it's index is enough to cover functionMenu, which need to hide main ui
    /// </returns>
	public bool IsHaveUI_HeightMain( SteinUILayer layer)
	{
		int matchIndex = 0;
		foreach(AStein2DUIBase ui in UIList)
		{
			
			// Excluded layers, FunctionMenu module screens and null entries never count as
			// covering the main UI.
			if(ui == null 
            || ui.ownerLayer == SteinUILayer.FrontMain
			|| ui.ownerLayer == SteinUILayer.Tip
            || ui.ownerLayer == SteinUILayer.Invalid  
            || ui.ownerLayer == SteinUILayer.Guide
			|| ui.Module.ModuleID == SteinModuleId.FunctionMenu)
			{
				continue;
			}
			
			if( !ui.IsOpening() ){
				continue;
			}
			
			if(ui.ownerLayer > layer)
			{
				matchIndex ++;
				break;
			}
			
			//if the current ui's layer less than functionMenu, fight is a exception
			if(layer <= SteinUILayer.FunctionMenu)
			{
				if(ui.Module.ModuleID == SteinModuleId.Fight || ui.Module.ModuleID == SteinModuleId.CombatResult)
				{
					matchIndex ++;
					break;
				}
			}
		}
		return matchIndex > 0;
	}
}
