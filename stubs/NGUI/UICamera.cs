// Replaces NGUI: UICamera, the user-interface event system: its touch state and the sending of events to objects.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>Camera of the event being handled.</summary>
    public static Camera currentCamera;
    /// <summary>-1 for the left mouse button, 0.. for touches.</summary>
    public static int currentTouchID = -1;
    /// <summary>Screen position of the last touch.</summary>
    public static Vector2 lastTouchPosition = Vector2.zero;

    /// <summary>
    /// Sends an event ("OnPress" with true/false, "OnClick", "OnSubmit", "OnDrag" with a Vector2 ...) to every
    /// component of an active object, as a touch on it would: the camera that draws the object's layer becomes
    /// currentCamera, the touch is the mouse, and the touch position is the object's screen position.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        Camera cam = NGUITools.FindCameraForLayer(go.layer);
        if (cam != null)
        {
            currentCamera = cam;
            Vector3 sp = cam.WorldToScreenPoint(go.transform.position);
            lastTouchPosition = new Vector2(sp.x, sp.y);
        }
        currentTouchID = -1;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}
