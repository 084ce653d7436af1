/*
 * Popup on the front alert layer that shows, inside a scroll view, the extension description of a
 * VIP level passed to OnOpen.
 */
using UnityEngine;

public class VIPLevelUpUI: AStein2DUIBase
{
    private UILabel _lab_itemInfo;
    private UIScrollView _txtScrollView;

    private VIPModule Module
    {
        get { return _module as VIPModule; }
    }

    #region AStein2DUIBase

    public override float Thickness
    {
        get { return 10f; }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.FrontAlert; }
    }

    protected override void ManualAssembleUI()
    {
    }

    protected override void InitUI()
    {
    
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget labelWidget = widget as SUILableWidget;
                switch (labelWidget.lable.name)
                {
                    case "lab_detail":
                        _lab_itemInfo = labelWidget.lable;
                        // The scroll view is the nearest UIScrollView above the detail label.
                        _txtScrollView =
                            NGUITools.FindInParents<UIScrollView>(_lab_itemInfo.gameObject);
                        break;
                }
        
                break;
        }
    }



    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // Any other param type, including null, leaves the label as it was.
        if (param is GameUserVipData)
        {
            UpdateItemData(param as GameUserVipData);
        }
        
    }

   
    #endregion

    private void UpdateItemData(GameUserVipData vipData)
    {
        if (vipData == null) return;

        // NGUI colour markup: the text is wrapped in an opening tag built from colour 1003 and the
        // [-] closing tag.
        string txt = "[" + ColorUtils.GetColorStr(1003) + "]" + vipData.extensionDes + "[-]";

        _lab_itemInfo.text = txt;

        // Returns the scroll view to its start so new text is not shown at the previous scroll
        // offset.
        _txtScrollView.ResetPosition();
    }
}
