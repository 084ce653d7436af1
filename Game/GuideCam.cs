/*
 * Scene singleton that toggles the guide mask and a copy of the game's 3D camera. SynCam sets the
 * mask alpha (0.8 when black, 0.1 otherwise) and shows or hides the mask. While the 3D camera is
 * on, it copies the target camera's rotation, scale, projection and clip planes.
 */
using UnityEngine;

public class GuideCam : MonoBehaviour
{
	static GuideCam _instance;
	
	public GameObject Mask;
    public UISprite MaskSprite;
    public Camera myCam_3D;
	public Camera targetCam_3D;

	public static GuideCam GetInstance()
	{
		if (_instance == null)
		{
			// Found in the scene and cached; while none exists it returns null and searches again
			// on the next call.
			_instance = GameObject.FindObjectOfType<GuideCam>();
		}
		return _instance;
	}

    public void SynCam(bool use3DCam, bool usMask, bool isBlackMask)
	{
        MaskSprite.alpha = isBlackMask ? 0.8f : 0.1f;
		NGUITools.SetActive(Mask, usMask);
		SynPos_3D(use3DCam, usMask);
	}

	void SynPos_3D(bool use3DCam, bool useMask)
	{
		NGUITools.SetActive(myCam_3D.gameObject, use3DCam);

		if(use3DCam)
		{
			myCam_3D.transform.rotation = targetCam_3D.transform.rotation;
			myCam_3D.transform.localScale = targetCam_3D.transform.localScale;
			myCam_3D.orthographic = targetCam_3D.orthographic;
			myCam_3D.orthographicSize = targetCam_3D.orthographicSize;
			myCam_3D.fieldOfView = targetCam_3D.fieldOfView;
			myCam_3D.farClipPlane = targetCam_3D.farClipPlane;
			myCam_3D.nearClipPlane = targetCam_3D.nearClipPlane;
			myCam_3D.rect = ResolutionHelper.SceneCamViewPort;
		}
	}
}
