/*
 * Forwards NGUI press and drag events on this object to a SceneUIDraggableCam. This happens only
 * while the component is enabled, the object is active and a camera is assigned. Masked blocks
 * drags, but presses still pass.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DragSceneUICamera : MonoBehaviour
{
    public SceneUIDraggableCam draggableCamera;
    public bool Masked = false;

    /// <summary>
    /// Event OnPress传到SceneUIDraggableCam可能需要
    /// </summary>
    /// <param name="isPressed"></param>
    void OnPress(bool isPressed)
    {
        if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
        {
            draggableCamera.Press(isPressed);
        }

    }

    void OnDrag(Vector2 delta)
    {
        if (Masked)
        {
            return;
        }
        if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
        {
            draggableCamera.Drag(delta);
        }
    }
}
