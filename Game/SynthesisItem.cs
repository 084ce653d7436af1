/*
 * List item that shows an icon and a name for an ItemData, HeroSimpleData or PlotData, and raises
 * item event 0 when selected. OnAutoWidgetAssebled binds the widgets, and SetContentImpl picks the
 * UpdateDetail overload from the content's runtime type.
 */
using UnityEngine;

/// <summary>
/// 物品名字+掉落场景
/// </summary>
public class SynthesisItem : ASUIItemBase
{

    private UIIcon itemIcon;
    private UISprite itemFrame;
    private UILabel itemName;

    private ItemData itemInfo;

    #region AStein2DUIBase
    public override void SetContentImpl(object content)
    {
        if (null == content)
        {
            return;
        }
 
        // The checks are separate and other types are ignored. Only ItemData is stored and styles
        // the frame by quality, so for heroes and plots the frame keeps whatever it showed before.
        if (content is ItemData)
        {
            itemInfo = content as ItemData;
            UpdateDetail(itemInfo);
        }
        if (content is HeroSimpleData)
        {
            UpdateDetail(content as HeroSimpleData);
        }
        if (content is PlotData)
        {
            UpdateDetail(content as PlotData);
        }
    } 
    #endregion

    #region Widget
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {

            case DynamicUIControlData.WidgetType.Sprite:
                var spireWidget = widget as SUISpriteWidget;
                switch (spireWidget.sprite.name)
                {
                    case "goods_frame":
                        itemFrame = spireWidget.sprite;
                        break;
                    case "goods_icon":
                        itemIcon = spireWidget.sprite.GetComponent<UIIcon>();
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                var lableWidget = widget as SUILableWidget;
                // Every label widget is bound without a name check, so the last one assembled
                // shows the name.
                itemName = lableWidget.lable;
                break;
         
        }
    } 
    #endregion


    #region 将icon id转化为具体的表现
    /// <summary>
    /// 准备使得该item能接收的数据格式：
    /// 物品的状态
    /// </summary>
    private void UpdateDetail(ItemData itemInfo)
    {
   
        itemIcon.IconID = itemInfo.icon;
        itemName.text = itemInfo.goodsName;
        RoleBagCommon.UpdateItemQuality(itemFrame, itemInfo.quality);

    }

    private void UpdateDetail(HeroSimpleData simpleHero)
    {
        // Icon and name come from the hero data table looked up by heroId, not from simpleHero
        // itself.
        HeroData pHeroData = GameHeroDataForm.GetInstance().GetData(simpleHero.heroId);
        itemIcon.IconID = pHeroData.heroHeadId;
        itemName.text = pHeroData.heroName;
    }

    private void UpdateDetail(PlotData plot)
    {
        itemIcon.IconID = plot.iconResId;
        itemName.text = plot.PlotName;
    }

    #endregion

    #region 点击动画

    private void OnSelected()
    {
        // Sends event 0 to the container's OnItemEvent subscribers, which decide what a selection
        // does.
        this.InvokeItemEvent(0);
    }
    #endregion
}
