using UnityEngine;

/// <summary>
/// Lets the player drag the function menu scene's camera sideways across the scene. The position
/// is a value from -1 (left end of the scene) through 0 (middle) to 1 (right end); the ends are
/// the outermost objects under rootForBounds.
/// </summary>
public class SceneUIDraggableCam : MonoBehaviour
{
    public Transform rootForBounds;

    /// <summary>
    /// World units moved per pixel dragged.
    /// </summary>
    public float dragScale = 0.01f;

    /// <summary>
    /// Share of the remaining way a smooth move covers per second.
    /// </summary>
    public float smoothSpeed = 8f;

    private float _posValue;
    private float _targetValue;
    private bool _moving;

    public float GetPosValue()
    {
        return _posValue;
    }

    /// <summary>
    /// Moves to the value at once, or smoothly over the next frames when instant is false.
    /// </summary>
    public void SetPos(float pos, bool instant)
    {
        _targetValue = Mathf.Clamp(pos, -1f, 1f);
        if (instant)
        {
            _moving = false;
            _posValue = _targetValue;
            ApplyPos();
        }
        else
        {
            _moving = true;
        }
    }

    /// <summary>
    /// A press stops a smooth move, so the camera stays under the finger.
    /// </summary>
    public void Press(bool isPressed)
    {
        if (isPressed)
        {
            _moving = false;
            _targetValue = _posValue;
        }
    }

    /// <summary>
    /// Dragging to the right pulls the scene along and so moves the camera to the left.
    /// </summary>
    public void Drag(Vector2 delta)
    {
        float halfWidth = GetHalfWidth();
        if (halfWidth <= 0f)
        {
            return;
        }
        SetPos(_posValue - delta.x * dragScale / halfWidth, true);
    }

    void Update()
    {
        if (!_moving)
        {
            return;
        }
        _posValue = Mathf.Lerp(_posValue, _targetValue, Mathf.Clamp01(smoothSpeed * Time.deltaTime));
        if (Mathf.Abs(_posValue - _targetValue) < 0.001f)
        {
            _posValue = _targetValue;
            _moving = false;
        }
        ApplyPos();
    }

    private void ApplyPos()
    {
        Bounds bounds;
        if (!GetBounds(out bounds))
        {
            return;
        }
        Vector3 pos = transform.position;
        pos.x = bounds.center.x + _posValue * bounds.extents.x;
        transform.position = pos;
    }

    private float GetHalfWidth()
    {
        Bounds bounds;
        return GetBounds(out bounds) ? bounds.extents.x : 0f;
    }

    private bool GetBounds(out Bounds bounds)
    {
        bounds = new Bounds();
        if (rootForBounds == null)
        {
            return false;
        }
        Transform[] children = rootForBounds.GetComponentsInChildren<Transform>();
        bounds = new Bounds(rootForBounds.position, Vector3.zero);
        foreach (Transform child in children)
        {
            bounds.Encapsulate(child.position);
        }
        return true;
    }
}
