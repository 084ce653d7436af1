// Replaces NGUI: UITable, lays its children out in rows and columns sized by each child's widgets.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public delegate void OnReposition();

    /// <summary>Children on a row before the next row starts; 0 keeps every child on one row.</summary>
    public int columns = 0;
    public Vector2 padding = Vector2.zero;
    public bool hideInactive = true;
    public OnReposition onReposition;

    void Start()
    {
        Reposition();
    }

    /// <summary>Places the children left to right and rows downwards, each by the bounds of its widgets, then calls onReposition.</summary>
    public void Reposition()
    {
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (t == null || t.gameObject == null) continue;
            if (hideInactive && !t.gameObject.activeSelf) continue;
            list.Add(t);
        }

        float x = 0f, y = 0f, rowHeight = 0f;
        int col = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, t);
            Vector3 scale = t.localScale;
            Vector3 min = Vector3.Scale(b.min, scale);
            Vector3 max = Vector3.Scale(b.max, scale);
            Vector3 pos = t.localPosition;
            pos.x = x + padding.x - min.x;
            pos.y = -(y + padding.y) - max.y;
            t.localPosition = pos;

            x += (max.x - min.x) + padding.x * 2f;
            rowHeight = Mathf.Max(rowHeight, (max.y - min.y) + padding.y * 2f);
            if (columns > 0 && ++col >= columns)
            {
                col = 0;
                x = 0f;
                y += rowHeight;
                rowHeight = 0f;
            }
        }
        if (onReposition != null) onReposition();
    }
}
