// Replaces NGUI: UIForwardEvents, passes the click, press and drag events of its object on to a target object.
using UnityEngine;

public class UIForwardEvents : MonoBehaviour
{
    public GameObject target;

    void OnClick()
    {
        if (target != null) target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    void OnPress(bool isPressed)
    {
        if (target != null) target.SendMessage("OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
    }

    void OnDrag(Vector2 delta)
    {
        if (target != null) target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
    }
}
