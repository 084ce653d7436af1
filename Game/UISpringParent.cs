/*
 * Keeps at most one open UISpring per pivot direction under this transform; opening a new panel on
 * an occupied direction closes the old one first.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISpringParent : MonoBehaviour
{
    /// <summary>
    /// 弹出速度
    /// </summary>
    public float duration = 0.2f;

    private Dictionary<UIWidget.Pivot, UISpring> openedList = new Dictionary<UIWidget.Pivot, UISpring>();

    public void Spring(UIWidget.Pivot dir, bool isOpen, UISpring subPanl)
    {
        UISpring tempPanel = null;
        openedList.TryGetValue(dir, out tempPanel);
        if (isOpen)
        {
            if (tempPanel != null)
            {
                tempPanel.Spring(false,duration);
                openedList[dir] = subPanl;
            }
            else
                openedList.Add(dir, subPanl);
            // The panel is mounted each time so it starts from InitPos.
            subPanl.Mount(transform);
            subPanl.Spring(true, duration);
        }
        else
        {
            // Closes the panel registered for dir regardless of subPanl; nothing happens if no
            // panel is registered.
            if (tempPanel != null)
            {
                tempPanel.Spring(false,duration);
                openedList.Remove(dir);
            }
        }

    }
}
