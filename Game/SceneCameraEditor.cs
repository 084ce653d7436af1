/*
 * Picks the camera tool component that matches a SteinCameraType and gives lazy access to a
 * scene-wide SceneCameraEditor.
 */
using UnityEngine;

public class SteinCameraEditor:MonoBehaviour
{
	public SteinCameraType cameraType;

	public ASceneCameraToolBase CameraTool
	{
		get
		{
			// Evaluated on every read, so changing cameraType switches which tool later calls get.
			return GenerateSceneCamTool(cameraType);
		}
	}

	public ASceneCameraToolBase GenerateSceneCamTool(SteinCameraType camType)
	{
		ASceneCameraToolBase toolResult = null;
		switch(camType)
		{
		case SteinCameraType.FollowRole:
			toolResult = SteinGeneralUtils.EnsureComponent<FollowCameraTool>(gameObject);
			break;
		case SteinCameraType.FixTransform:
			toolResult = SteinGeneralUtils.EnsureComponent<FixTransformCameraTool>(gameObject);
			break;
		default:
			// Any type other than FollowRole and FixTransform falls back to NoneCameraTool.
			toolResult = SteinGeneralUtils.EnsureComponent<NoneCameraTool>(gameObject);
			break;
		}
		toolResult.camType = camType;
		return toolResult;
	}
}

public class SceneCameraEditor : SteinCameraEditor {

	private static SceneCameraEditor _instance;
	public static SceneCameraEditor GetInstance()
	{
		// If GetCameraEditor returns null, the lookup is tried again on the next call.
		if(_instance == null)
		{
			_instance = SceneFrameTool.GetCameraEditor();
		}
		return _instance;
	}
}
