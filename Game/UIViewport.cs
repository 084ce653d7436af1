using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	/// <summary>
	/// Cache the camera.
	/// </summary>

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Update the camera's viewport rectangle and orthographic size.
	/// </summary>

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			// Calculate the screen position for the top left and bottom right corners
			Vector3 worldPos = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 worldPos2 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Calculate the viewport rect
			Rect rect = new Rect(worldPos.x / Screen.width, worldPos2.y / Screen.height,
				(worldPos2.x - worldPos.x) / Screen.width, (worldPos.y - worldPos2.y) / Screen.height);

			// Screen y grows upward, so bottomRight gives the rect's bottom edge, and the height
			// is topLeft.y minus bottomRight.y. Orthographic size scales with that height:
			// fullSize 2 over half the screen gives 1.
			float val = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != val) mCam.orthographicSize = val;
		}
	}
}
