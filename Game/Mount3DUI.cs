/*
 * While isDrty is set, fits a 3D camera's viewport to the screen area of an NGUI widget, then
 * clears the flag.
 */
using UnityEngine;

public class Mount3DUI : MonoBehaviour
{
	public Camera fromCamera3D;
	public Camera toCamera2D;
	public UIWidget to2DRect;
	public bool isDrty = true;
	
	void LateUpdate()
	{
		if( isDrty && fromCamera3D != null && toCamera2D != null && to2DRect != null )
		{
			isDrty = false;
			Vector3[] wc = to2DRect.worldCorners;
			
			Vector3 wsp1 = toCamera2D.WorldToScreenPoint( wc[1] );
			Vector3 wsp3= toCamera2D.WorldToScreenPoint( wc[3] );
			
			// worldCorners run bottom-left, top-left, top-right, bottom-right. On a 1000x500
			// screen, corners at (100,400) and (300,100) give a rect of (0.1, 0.2, 0.2, 0.6).
			Rect r = new Rect( 
				wsp1.x / Screen.width, 
				wsp3.y / Screen.height,
	            (wsp3.x - wsp1.x) / Screen.width,
				(wsp1.y - wsp3.y) / Screen.height);
			
			fromCamera3D.rect = r;
		}
	}
}
