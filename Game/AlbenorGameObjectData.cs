/*
 * Captures a GameObject hierarchy's static flag, tag, layer, transform and renderer settings into
 * serializable objects, and can copy renderer settings back onto a live Renderer.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base for stored component settings that can be written back onto a matching component.
/// </summary>
public abstract class AlbenorComponentDataBase
{
	public abstract void ApplyTo(Component targetComponent);
}

[System.Serializable]
public class AlbenorGameObjectData
{
	public bool isStatic;
	public string tag;
	public int layer;
	public SteinTransformData transform;
	public AlbenorRendererData renderer;
	[SerializeField]
	public AlbenorGameObjectData[] childrenGameObjects;

	/// <summary>
	/// Recurses through every child in transform order; a null GameObject yields an object with
	/// default fields and a null children array.
	/// </summary>
	public static AlbenorGameObjectData GetGameObjectData(GameObject original)
	{
		AlbenorGameObjectData retValue = new AlbenorGameObjectData();
		if(original != null)
		{
			retValue.isStatic = original.isStatic;
			retValue.tag = original.tag;
			retValue.layer = original.layer;
			retValue.transform = SteinTransformData.GetTransformData(original.transform);
			// Null when the object has no renderer.
			retValue.renderer = AlbenorRendererData.GetRendererData(original.renderer);
			List<AlbenorGameObjectData> childList = new List<AlbenorGameObjectData>();
			foreach(Transform childT in original.transform)
			{
				childList.Add(GetGameObjectData(childT.gameObject));
			}
			retValue.childrenGameObjects = childList.ToArray();
		}
		return retValue;
	}
}

[System.Serializable]
public class AlbenorRendererData : AlbenorComponentDataBase
{
	public bool castShadows;
	public bool receiveShadows;
	public int lightmapIndex;
	public Vector4 lightmapTilingOffset;
	
	public static AlbenorRendererData GetRendererData(Renderer originalRenderer)
	{
		if(originalRenderer == null)
		{
			return null;
		}

		return new AlbenorRendererData()
		{
			castShadows = originalRenderer.castShadows,
			receiveShadows = originalRenderer.receiveShadows,
			lightmapIndex = originalRenderer.lightmapIndex,
			lightmapTilingOffset = originalRenderer.lightmapTilingOffset,
		};
	}

	public override void ApplyTo(Component targetComponent)
	{
		// Any component that is not a Renderer is left unchanged.
		Renderer otherRenderer = targetComponent as Renderer;
		if(otherRenderer == null)
		{
			return;
		}
		otherRenderer.castShadows = castShadows;
		otherRenderer.receiveShadows = receiveShadows;
		otherRenderer.lightmapIndex = lightmapIndex;
		otherRenderer.lightmapTilingOffset = lightmapTilingOffset;
	}
}
