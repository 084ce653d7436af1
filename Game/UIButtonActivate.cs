/*
 * On click, sets target active or inactive according to state; a missing target is ignored.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;

    void OnClick()
    {
        if (target != null)
        {
            NGUITools.SetActive(target, state);
        }
    }
}
