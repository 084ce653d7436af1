/*
 * Holds one UI2DLayer child object per registered SteinUILayer, kept in a sorted dictionary so
 * iteration follows enum order. Screens are placed into the layer named by their curLayer. Closing
 * with caching moves a screen into the Close layer, and placing with caching pulls it out of that
 * layer first. PlaceLayers gives each layer a base depth by summing the thicknesses of the layers
 * before it. FrameUpdate lets each layer restack its own UIs.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI2DDisplayer : MonoBehaviour, IUpdateListener
{
	public Camera UICamera;
	
	protected SortedDictionary<SteinUILayer, UI2DLayer > _layers = new SortedDictionary<SteinUILayer, UI2DLayer>();
	
	public void PlaceUI( ASteinUIBase toPlace, bool useCache )
	{
		AStein2DUIBase ui = toPlace as AStein2DUIBase;
		
		// the ui may be closed recently, so remove it there first.
		if( useCache )
		{
			UI2DLayer cacheLayer = this.GetLayer( SteinUILayer.Close );
			cacheLayer.RemoveUI( toPlace );
		}
		
		// toPlace must be an AStein2DUIBase whose curLayer is registered; otherwise the cast or
		// GetLayer yields null.
		UI2DLayer layer = this.GetLayer( ui.curLayer );
		layer.PlaceUI( toPlace );
	}
	
	public void CloseUI( ASteinUIBase toRemove, bool useCache )
	{
		AStein2DUIBase ui = toRemove as AStein2DUIBase;
		
		UI2DLayer layer = this.GetLayer( ui.curLayer );
		bool containsRemove = layer.ContainsUI( toRemove );
		layer.RemoveUI( toRemove );
		
		// Only a UI that was actually in its layer is cached, so closing one that was never placed
		// leaves the Close layer unchanged.
		if( useCache && containsRemove )
		{
			UI2DLayer cacheLayer = this.GetLayer( SteinUILayer.Close );
			cacheLayer.PlaceUI( toRemove );
		}
	}
	
	public void RemoveUI( ASteinUIBase toRemove )
	{
		AStein2DUIBase ui = toRemove as AStein2DUIBase;
		UI2DLayer layer = this.GetLayer( ui.curLayer );
		layer.RemoveUI( toRemove );
		
		// Removing from both the current layer and the cache leaves the UI in neither.
		layer = this.GetLayer( SteinUILayer.Close );
		layer.RemoveUI( toRemove );
	}
	
	public UI2DLayer GetLayer( SteinUILayer layer )
	{
		// Returns null for an unregistered layer.
		if( _layers.ContainsKey( layer ) )
		{
			return _layers[ layer ];
		}
		
		return null;
	}

	public void PlaceLayers()
	{
		// Each UI2DLayer reports a thickness of 1000, so layers get depths of 0, 1000, 2000 and so
		// on, in enum order.
		float depth = 0f;
		foreach( UI2DLayer layer in _layers.Values )
		{
			layer.Depth = depth;
			depth += layer.Thickness;
		}
	}
	
	public void SetLayers( params SteinUILayer[] layerIds )
	{
		foreach( SteinUILayer layerId in layerIds )
		{
			GameObject go = new GameObject( layerId.ToString() );
			go.transform.parent = this.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			
			// Add throws on a duplicate layer id.
			_layers.Add( layerId, SteinGeneralUtils.EnsureComponent<UI2DLayer>( go ) );
		}
		
		this.PlaceLayers();
	}
	
	public void SetLayer( SteinUILayer layerId )
	{
		GameObject go = new GameObject( layerId.ToString() );
		go.transform.parent = this.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		// Depths are not recomputed here; PlaceLayers must follow the last SetLayer call, as it
		// does in Startup.
		_layers.Add( layerId, SteinGeneralUtils.EnsureComponent<UI2DLayer>( go ) );
	}
	
	public void FrameUpdate( float deltaTime )
	{
		foreach( UI2DLayer layer in _layers.Values )
		{
			layer.FrameUpdate(deltaTime);
		}
	}

    // is have ui which will cover the main ui
	public bool IsHaveUI_HeightMain( SteinUILayer layer)
	{
		UI2DLayer result; 		
		// Returns true as soon as any layer reports a covering UI.
		foreach(SteinUILayer layerType in _layers.Keys)
		{
			result = GetLayer(layerType);
			bool have = result.IsHaveUI_HeightMain(layer);
			if(have)
			{
				return true;
			}
		}
		return false;
	}
}
