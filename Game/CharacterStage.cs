/*
 * Shows a background object for a stage camera, loaded as a doodad resource. SetupLoader fetches
 * the resource and passes ApplyDoodad as the callback that builds the background. Scale drives
 * both the orthographic camera size and the background's uniform scale. Release destroys the
 * background and releases the resource.
 */
using UnityEngine;

public class CharacterStage : MonoBehaviour
{
	public Camera stageCam;
	public GameObject stageBg;
	
	protected float _scale;
	public float Scale
	{
		get
		{
			return _scale;
		}
		set
		{
			_scale = value;
			stageCam.orthographicSize = _scale;
			if( stageBg != null )
			{
				stageBg.transform.localScale = new Vector3( _scale,_scale, _scale );	
			}
		}
	}
	
	protected DoodadResource _resource;
	
	public void SetupLoader( int prefabId )
	{
		_resource = SteinResourceManager.GetInstance().GetResource( SteinResType.Doodad, prefabId ) as DoodadResource;
		_resource.ApplyResource( ApplyDoodad );
	}
	
	public void Release()
	{
		if( stageBg != null )
		{
			GameObject.Destroy( stageBg );
			stageBg = null;
		}
		
		if( _resource != null )
		{
			_resource.Release();
			_resource = null;
		}
	}
	
	void ApplyDoodad( SteinResType resType, int id )
	{
		try
		{
			if( stageBg != null )
			{
				// Any earlier background is destroyed first, so only one instance stays under this
				// object.
				GameObject.Destroy( stageBg );
			}
			stageBg = GameObject.Instantiate( _resource.MainRes as UnityEngine.Object ) as GameObject;
			stageBg.transform.parent = this.transform;
			// The new background sits 2 units along local z, turned 180 degrees about y, scaled by
			// the current Scale and on this object's layer.
			stageBg.transform.localPosition = new Vector3( 0f, 0f, 2f );
			stageBg.transform.localRotation = Quaternion.Euler(0f,180f,0f);
			stageBg.transform.localScale = new Vector3( _scale, _scale, _scale );
			stageBg.layer = this.gameObject.layer;
			
			stageBg.renderer.castShadows = false;
            stageBg.renderer.receiveShadows = false;
		}
		catch( System.Exception e )
		{
			// Failures while building are logged rather than rethrown out of the loader callback.
			Debug.LogError( e.ToString() );
		}
	}
}
