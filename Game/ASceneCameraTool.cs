/*
 * Captures a scene camera's placement and writes it as camera data onto a SteinSceneResData or
 * SteinCombatZoneData object. Callers use SetCamaraDataTo or SetCameraDataTo. These first strip
 * every SceneCameraData component from the target's GameObject, then call the subclass's
 * CollectData to read the camera, then its SetCameraData to store the captured fields. The follow
 * tool records distance, offset and look-at rotation toward a target, the fixed tool records
 * position and rotation, and the none tool writes nothing.
 */
using UnityEngine;

public abstract class ASceneCameraToolBase:MonoBehaviour
{
	public SteinCameraType camType;
	public Camera sceneCam;
	public abstract void CollectData();
	/// <summary>
	/// Old components are removed with DestroyImmediate, so they are gone at once rather than at
	/// the end of the frame, before CollectData refreshes the fields and SetCameraData writes them.
	/// </summary>
	public void SetCamaraDataTo(SteinSceneResData ssrd)
	{
		SceneCameraData[] scds = ssrd.GetComponents<SceneCameraData>();
		for(int i = 0; i < scds.Length; i++)
		{
			GameObject.DestroyImmediate(scds[i]);
		}
		CollectData();
		SetCameraData(ssrd);
	}

	/// <summary>
	/// Same three steps as SetCamaraDataTo, aimed at a combat zone;
	/// CombatZoneTool.SetupSteinCombatZoneData reaches it through SteinCameraEditor.CameraTool.
	/// </summary>
	public void SetCameraDataTo(SteinCombatZoneData sczd)
	{
		SceneCameraData[] scds = sczd.GetComponents<SceneCameraData>();
		for(int i = 0; i < scds.Length; i++)
		{
			GameObject.DestroyImmediate(scds[i]);
		}
		CollectData();
		SetCameraData(sczd);
	}

	public abstract void SetCameraData(SteinSceneResData ssrd);
	
	public abstract void SetCameraData(SteinCombatZoneData sczd);
}



public class FollowCameraTool:ASceneCameraToolBase
{
	public GameObject target;
	public float distance = 0.0f;
	public Quaternion rotation;
	public Vector3 offset;
	/// <summary>
	/// Only runs when both the camera and the target are set; otherwise the previous field values
	/// stay. LookAt turns the scene camera itself toward the target before its rotation is read.
	/// Example: target at (0,0,0) and camera at (0,3,4) give distance 5 and offset (0,3,4), so
	/// distance equals the offset's length.
	/// </summary>
	public override void CollectData ()
	{
		if(sceneCam != null && target != null)
		{
			distance = Vector3.Distance(target.transform.position,sceneCam.transform.position);
			sceneCam.transform.LookAt(target.transform.position);
			offset = sceneCam.transform.position - target.transform.position;
			rotation = sceneCam.transform.rotation;
		}
	}

	public override void SetCameraData (SteinSceneResData ssrd)
	{
		FollowCameraData scd = SteinGeneralUtils.EnsureComponent<FollowCameraData>(ssrd.gameObject);
		scd.camType = SteinCameraType.FollowRole;
		scd.distance = distance;
		scd.rotation = rotation;
		scd.offset = offset;
		scd.CollectSetting(sceneCam);
	}

	public override void SetCameraData (SteinCombatZoneData sczd)
	{
		FollowCameraData scd = SteinGeneralUtils.EnsureComponent<FollowCameraData>(sczd.gameObject);
		scd.camType = SteinCameraType.FollowRole;
		scd.distance = distance;
		scd.rotation = rotation;
		scd.offset = offset;
		scd.CollectSetting(sceneCam);
	}
}


public class FixTransformCameraTool:ASceneCameraToolBase
{
	public Vector3 positon = new Vector3();
	public Quaternion rotation = new Quaternion();
	
	/// <summary>
	/// Snapshot of the camera transform; with no camera assigned the earlier values are kept.
	/// </summary>
	public override void CollectData ()
	{
		if(sceneCam != null)
		{
			rotation = sceneCam.transform.rotation;
			positon = sceneCam.transform.position;
		}
	}

	public override void SetCameraData (SteinSceneResData ssrd)
	{
		FixTransformCameraData scd = SteinGeneralUtils.EnsureComponent<FixTransformCameraData>(ssrd.gameObject);
		scd.camType = SteinCameraType.FixTransform;
		scd.position = positon;
		scd.rotation = rotation;
		scd.CollectSetting(sceneCam);
	}

	public override void SetCameraData (SteinCombatZoneData sczd)
	{
		FixTransformCameraData scd = SteinGeneralUtils.EnsureComponent<FixTransformCameraData>(sczd.gameObject);
		scd.camType = SteinCameraType.FixTransform;
		scd.position = positon;
		scd.rotation = rotation;
		scd.CollectSetting(sceneCam);
	}
}

/// <summary>
/// Used for camera types without a dedicated tool. Collecting only logs a warning and both
/// SetCameraData overloads write nothing, so SetCamaraDataTo through this tool just removes the old
/// SceneCameraData components.
/// </summary>
public class NoneCameraTool:ASceneCameraToolBase
{
	public override void CollectData ()
	{
		Debug.LogWarning("Try to collect data from NoneCameraTool");
	}

	public override void SetCameraData (SteinSceneResData ssrd)
	{

	}

	public override void SetCameraData (SteinCombatZoneData sczd)
	{

	}
}
