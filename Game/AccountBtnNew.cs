/*
 * A main-layer panel with no open or close sound. Its tap handler flips the owning
 * MainMenuModule's SDKBtnToggle, so each tap alternately opens and closes the registration UI
 * through that property's setter.
 */
using UnityEngine;

public class AccountBtnNew : AStein2DUIBase
{
    private MainMenuModule Module
    {
        get
        {
            return _module as MainMenuModule;
        }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.Main; }
    }

    public override float Thickness
    {
        get { return 10f; }
    }
    protected override int OpenSound { get { return -1; } }

    protected override int CloseSound { get { return -1; } }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Button:
                break;
        }
    }

    protected override void ManualAssembleUI()
    {
    }

    protected override void InitUI()
    {
    }

    public void OnBtnTap()
    {
        // Assigning the property rather than its backing field is what opens or closes the
        // RegistUI panel.
        Module.SDKBtnToggle = !Module.SDKBtnToggle;
    }
}
