/*
 * Toggle(true) shows the activate objects and hides the deactivate ones; Toggle(false) does the
 * reverse, and a disabled component ignores both.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIToggledSwitch : MonoBehaviour
{
    /// <summary>
    /// 要激活的窗口
    /// </summary>
    public List<GameObject> activate;
    /// <summary>
    /// 要隐藏的窗口
    /// </summary>
    public List<GameObject> deactivate;

    [HideInInspector, SerializeField]
    GameObject target;
    [HideInInspector, SerializeField]
    bool inverse;

    void Awake()
    {
        if (target != null)
        {
            // target joins a list only when both lists are empty, going to deactivate when inverse
            // is set; otherwise it is discarded.
            if (activate.Count == 0 && deactivate.Count == 0)
            {
                if (inverse) deactivate.Add(target);
                else activate.Add(target);
            }
            else target = null;
        }
    }

    public void Toggle(bool isToggle)
    {
        if (enabled)
        {
            for (int i = 0; i < activate.Count; ++i) Set(activate[i], isToggle);
            for (int i = 0; i < deactivate.Count; ++i) Set(deactivate[i], !isToggle);
        }
    }

    /// <summary>
    /// 控制display
    /// </summary>
    void Set(GameObject go, bool state)
    {
        // Null entries are skipped.
        if (go != null)
        {
            NGUITools.SetActive(go, state);
        }
    }
}
