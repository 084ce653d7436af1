/*
 * Places a perspective GUI camera so that one world unit on the local z = 0 plane spans one screen
 * pixel vertically.
 */
using UnityEngine;

public class Stein3DGUIBasicSurface : MonoBehaviour
{
	public Camera TDGUICamera;
	
	protected float CalcuCameraDistance( float screenHeight, float camFov )
	{
		// The distance is d = (h/2) / tan(fov/2), so h = 1080 with fov = 90 degrees gives 540.
		return ( screenHeight / 2.0F ) / Mathf.Tan( camFov * Mathf.Deg2Rad / 2f );	
	}
	
	public void UpdateGUICamraPos()
	{
		TDGUICamera.transform.localPosition = new Vector3(
			0.0F, 
			0.0F, 
			-CalcuCameraDistance( Screen.height, TDGUICamera.fieldOfView ) );
	}
	
	void Awake()
	{
		UpdateGUICamraPos();
	}
}
