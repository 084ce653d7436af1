// Replaces NGUI: NGUITools, helpers for objects of the user interface (children, activation, layers, depth, cameras).
using UnityEngine;

public static class NGUITools
{
    /// <summary>A copy of prefab under parent, at its origin with no rotation and unit scale, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>The component of type T on go, added when missing.</summary>
    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    /// <summary>
    /// Adds adjustment to the depth of every panel under go when go has a panel (returns 1), otherwise to every
    /// widget under go (returns 2); 0 when there was nothing to change.
    /// </summary>
    public static int AdjustDepth(GameObject go, int adjustment)
    {
        if (go == null) return 0;
        if (go.GetComponent<UIPanel>() != null)
        {
            UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
            for (int i = 0; i < panels.Length; ++i) panels[i].depth = panels[i].depth + adjustment;
            return 1;
        }
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        if (widgets.Length == 0) return 0;
        for (int i = 0; i < widgets.Length; ++i) widgets[i].depth = widgets[i].depth + adjustment;
        return 2;
    }

    /// <summary>The first enabled camera that draws the given layer, or null.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int layerMask = 1 << layer;
        Camera[] cameras = Camera.allCameras;
        for (int i = 0; i < cameras.Length; ++i)
        {
            Camera cam = cameras[i];
            if (cam != null && cam.enabled && (cam.cullingMask & layerMask) != 0) return cam;
        }
        return null;
    }

    /// <summary>The component of type T on go or the nearest of its parents that has one.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    /// <summary>Tells every widget under go that what it shows has changed.</summary>
    public static void MarkAsChanged(GameObject go)
    {
        if (go == null) return;
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < widgets.Length; ++i) widgets[i].MarkAsChanged();
    }

    /// <summary>Tells every widget and panel under go that it may have a new parent (after go was moved).</summary>
    public static void MarkParentAsChanged(GameObject go)
    {
        if (go == null) return;
        UIRect[] rects = go.GetComponentsInChildren<UIRect>(true);
        for (int i = 0; i < rects.Length; ++i) rects[i].ParentHasChanged();
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    /// <summary>Puts go and all its children on the layer.</summary>
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null) return;
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0, imax = t.childCount; i < imax; ++i)
            SetLayer(t.GetChild(i).gameObject, layer);
    }
}
