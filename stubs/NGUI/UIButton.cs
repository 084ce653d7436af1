// Replaces NGUI: UIButton, a clickable object that runs its onClick delegates and greys its widget when disabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIWidgetContainer
{
    /// <summary>The button whose onClick delegates are running.</summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color disabledColor = Color.grey;

    bool mInitDone;
    Color mDefaultColor = Color.white;

    void InitColor()
    {
        if (mInitDone) return;
        mInitDone = true;
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) mDefaultColor = w.color;
    }

    /// <summary>Colour of the button's widget while enabled; taken from the widget the first time it is needed.</summary>
    public Color defaultColor
    {
        get
        {
            InitColor();
            return mDefaultColor;
        }
        set
        {
            InitColor();
            mDefaultColor = value;
            UpdateColor();
        }
    }

    /// <summary>Clickable: the component is enabled and its collider, if any, too. Setting it switches the collider.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            InitColor();
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
            UpdateColor();
        }
    }

    void UpdateColor()
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = isEnabled ? mDefaultColor : disabledColor;
    }

    /// <summary>A press or release brings the widget back to the default colour.</summary>
    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        InitColor();
        UpdateColor();
    }

    protected virtual void OnDragOut()
    {
        if (!isEnabled) return;
        InitColor();
        UpdateColor();
    }

    protected virtual void OnClick()
    {
        if (!isEnabled) return;
        UIButton before = current;
        current = this;
        EventDelegate.Execute(onClick);
        current = before;
    }
}
