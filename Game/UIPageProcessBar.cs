/*
 * Keeps one UIToggle per page under mGrid, with only the current page's toggle on. Init resizes
 * the toggle list to the page count by reusing existing toggles, destroying extras or cloning
 * Prefab. It then names the toggles so the grid's alphabetical sort follows page order, and
 * finally selects the current page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 控制UIPage进度
/// im = new UIPageProcessBar();
/// im.Init(1,5);
/// im.SetCurValue(3);
/// </summary>
public class UIPageProcessBar : UIWidgetContainer
{
    public UIToggle Prefab;
    public UIGrid mGrid;

    protected int Cur = 0;
    public int TotlePages = 1;

    private List<UIToggle> objs = new List<UIToggle>();

    protected void Start()
    {
        Init(Cur, TotlePages);
    }

    public void Init(int cur, int max)
    {
        InitObjs(max);
        SetCurValue(cur);
    }

    private void InitObjs(int max)
    {
        // Extra toggles are removed from the list and destroyed.
        if (objs.Count > max)
        {
            // i advances only when a toggle is kept, since RemoveAt shifts the next toggle into
            // index i.
            for (int i = 0; i < objs.Count;)
            {
                if (i < max)
                {
                    objs[i].value = false;
                    i++;
                }
                else
                {
                    Destroy(objs[i].gameObject);
                    objs.RemoveAt(i);
                }
            }
        }
        else
        {
            for (int i = 0; i < objs.Count; i++)
            {
                objs[i].value = false;
            }

            if (objs.Count < max)
            {
                for (int i = 0, imax = (max - objs.Count); i < imax; i++)
                {
                    GameObject g = NGUITools.AddChild(mGrid.gameObject, Prefab.gameObject);
                    UIToggle uiToggle = NGUITools.AddMissingComponent<UIToggle>(g);
                    uiToggle.value = false;
                    objs.Add(uiToggle);
                }
            }
        }

        TotlePages = max;
        var prefabName = Prefab.gameObject.name;
        InitPrefabName(prefabName);
        mGrid.sorting = UIGrid.Sorting.Alphabetic;
        mGrid.Reposition();
    }

    private void InitPrefabName(string prefabName)
    {
        int index = 0;
        foreach (var item in objs)
        {
            // D3 pads the index, so 7 becomes 007 and alphabetical order matches numeric order for
            // indices 0 to 999.
            item.gameObject.name = prefabName + index.ToString("D3");
            index++;
        }
    }

    /// <summary>
    /// A cur outside 0 to the toggle count minus 1, such as -1, leaves every toggle off.
    /// </summary>
    public void SetCurValue(int cur)
    {
        Cur = cur;
        for (int i = 0, imax = objs.Count; i < imax; i++)
        {
            objs[i].value = i == cur;
        }
    }
}
