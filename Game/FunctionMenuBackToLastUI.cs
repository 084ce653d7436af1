/*
 * Shows a back button on the front main layer whenever the popup stack holds any entries, and
 * reacts each time the stack size changes. Opening subscribes UpdateIconState to the stack's
 * change event and first calls it with the current count; closing unsubscribes. When the count
 * reaches zero, it sends a Show event for the main function menu through the FunctionMenu module
 * and reports to the guide system. Pressing the button pops the top popup.
 */
using System;
using UnityEngine;

public class FunctionMenuBackToLastUI : AStein2DUIBase
{
    /// <summary>
    /// Filled by OnAutoWidgetAssebled from the button named back_to_last_ui. UpdateIconState
    /// dereferences it, so that widget must be assembled before OnOpen runs.
    /// </summary>
    private UIButton _backToLastUIBtn;

    public FunctionMenuBackToLastUI()
    {
    }

    private FunctionMenuModule Module
    {
        get
        {
            return this._module as FunctionMenuModule;
        }
    }

    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.FrontMain;
        }
    }

    public override float Thickness
    {
        get
        {
            return 10f;
        }
    }

    protected override int OpenSound
    {
        get
        {
            return -1;
        }
    }

    protected override int CloseSound
    {
        get
        {
            return -1;
        }
    }

    protected override void ManualAssembleUI()
    {
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        if (widgetType == DynamicUIControlData.WidgetType.Button)
        {
            SUIButtonWidget buttonWidget = widget as SUIButtonWidget;
            string name = buttonWidget.button.name;
            if (name != null)
            {
                switch (name)
                {
                    case "back_to_last_ui":
                        this._backToLastUIBtn = buttonWidget.button;
                        break;
                }
            }
        }
    }

    protected override void InitUI()
    {
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        this.InitData();
        this.UpdateIconState(PopupUIStack.GetInstance().Count);
        // Subscribed after the first manual update, so the current state is applied once before
        // any changes arrive. OnClose removes it, and a new delegate over the same target and
        // method is enough for removal.
        PopupUIStack.GetInstance().OnStackChange += new IntChangeDele(this.UpdateIconState);
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
        PopupUIStack.GetInstance().OnStackChange -= new IntChangeDele(this.UpdateIconState);
    }

    public void InitData()
    {
    }

    public void UpdateIconState(int num)
    {
        this.SetEnterMenuData();
        // Example: a count of 2 shows the button; a count of 0 hides it and asks the module to
        // show the main function menu UI.
        if (num > 0)
        {
            this._backToLastUIBtn.gameObject.SetActive(true);
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.FunctionMenuState, GuideSystem.EnterMenuData);
        }
        else
        {
            // Event id 1 is UIEventData_Menu.Show, and UIID 0 is the main function menu. Operation
            // 3 of FunctionMenuModule forwards the event to that UI only if it is open.
            UIEventData_Menu eventData = new UIEventData_Menu(1, SteinModuleId.FunctionMenu, 0);
            SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.FunctionMenu, 3, eventData));
            this._backToLastUIBtn.gameObject.SetActive(false);
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.EnterFunctionMenu, GuideSystem.EnterMenuData);
        }
    }

    public void BackToLastUI()
    {
        UserFootprintHelper.SetFootprint(UserFootprintType.FirstPressPopUI);
        this.SetEnterMenuData();
        // The widget name reported here matches the button name captured in OnAutoWidgetAssebled.
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "back_to_last_ui"));
        if (GuideSystem.GetInstance().IsOpenGuide(18) || GuideSystem.GetInstance().IsOpenGuide(21))
        {
            // Only moves Flag_Equip from 3 to 4; any other value is left unchanged.
            if (GuideSystem.GetInstance().Flag_Equip == 3)
            {
                GuideSystem.GetInstance().Flag_Equip = 4;
            }
        }
        PopupUIStack.GetInstance().PopUI();
    }

    private void SetEnterMenuData()
    {
        // Only the first caller is recorded; later calls keep the existing source.
        if (GuideSystem.EnterMenuData.Sourece_BackToLast == null)
        {
            GuideSystem.EnterMenuData.Sourece_BackToLast = this;
        }
    }
}
