/*
 * Shows the activate objects and hides the deactivate objects when value is true, and does the
 * reverse when it is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISwitch : MonoBehaviour
{
    bool _value = false;

    /// <summary>
    /// 要激活的窗口
    /// </summary>
    public List<GameObject> activate;
    /// <summary>
    /// 要隐藏的窗口
    /// </summary>
    public List<GameObject> deactivate;

    /// <summary>
    /// 切换为打开状态
    /// </summary>
    public bool value
    {
        get { return _value; }
        set
        {
            Switch(value);
        }
    }

    [HideInInspector, SerializeField]
    GameObject target;
    [HideInInspector, SerializeField]
    bool inverse;

    void Awake()
    {
        if (target != null)
        {
            // Moves target into a list only when both lists are empty, honoring inverse; otherwise
            // target is cleared.
            if (activate.Count == 0 && deactivate.Count == 0)
            {
                if (inverse) deactivate.Add(target);
                else activate.Add(target);
            }
            else target = null;
        }
    }

    void Switch(bool isOpen)
    {
        _value = isOpen;
        // _value is stored even while the component is disabled, but objects change only when it
        // is enabled.
        if (enabled)
        {
            for (int i = 0; i < activate.Count; ++i) Set(activate[i], _value);
            for (int i = 0; i < deactivate.Count; ++i) Set(deactivate[i], !_value);
        }
    }

    /// <summary>
    /// 控制display
    /// </summary>
    void Set(GameObject go, bool state)
    {
        // Null list entries are skipped.
        if (go != null)
        {
            NGUITools.SetActive(go, state);
        }
    }
}
