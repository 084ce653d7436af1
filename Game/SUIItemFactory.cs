/*
 * Creates and recycles pooled copies of one item prefab. InstantiateItem clones the prefab through
 * ObjectPoolManager and calls OnCreate on the new item. Recycle returns an item to the pool only
 * when its runtime type equals the prefab's. After Release clears the prefab's module and drops
 * it, InstantiateItem logs an error and returns null.
 */
using UnityEngine;

public class SUIItemFactory
{
	protected ASUIItemBase prefab;
	
	public SUIItemFactory( ASUIItemBase prefab )
	{
		this.prefab = prefab;
	}
	
	public ASUIItemBase InstantiateItem()
	{
		if( this.CheckPrefab() )
		{
			ASUIItemBase result = ObjectPoolManager.CreatePooled(
				prefab.gameObject, Vector3.zero, Quaternion.identity).GetComponent< ASUIItemBase >();
			
			if( result != null )
			{
				result.OnCreate();
			}
			
			return result;
		}
		
		return null;
	}
	
	public void Recycle( ASUIItemBase toDestroy )
	{
		if( toDestroy == null )
		{
			return;
		}
		
		// Items of another type are logged and left alone.
		if( toDestroy.GetType() == prefab.GetType() )
		{
			ObjectPoolManager.DestroyPooled( toDestroy.gameObject );
		}
		else
		{
			Debug.LogWarning( "Try to Recycle invalid Item[" +
				toDestroy.name + "]of type[" + toDestroy.GetType() + "]" );
		}
	}
	
	protected bool CheckPrefab()
	{
		if( prefab == null )
		{
			Debug.LogError( "Item Factory Prefab is NULL" );
			return false;
		}
		
		return true;
	}
	
	public void Release()
	{
		if( prefab != null )
		{
			prefab.ClearModule();
			prefab = null;
		}
	}
}
