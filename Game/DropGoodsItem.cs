/*
 * Displays one reward slot of a drop list as a frame, an icon and a count, filled from an
 * ExtraInfo, and shows an item tip while it is pressed. OnAutoWidgetAssebled first binds the child
 * widgets by name. SetContentImpl then stores the content, draws it through UpdateExtraGoods and
 * registers the press listener on the bound button. Pressing opens the shared tip at a screen
 * point from GetShowPos, and releasing sends the Tip module's command to close the current tip.
 */
using UnityEngine;

public class DropGoodsItem : ASUIItemBase
{

    /// <summary>
    /// The ItemData inside the current ExtraInfo; OnMaskSelect passes it to the tip when the slot
    /// is pressed.
    /// </summary>
    public ItemData itemData;

    private UISprite itemFrame;
    private UIIcon itemIcon;
    private UILabel itemCount;
    private UILabel itemResult;
    private UIButton itemBtn;
    public ExtraInfo _extraInfo;
    public enum GoodsClick
    {
        goodsClick,
        goodsPress,
    }

    #region
    public override void SetContentImpl(object content)
    {
        if (null == content)
        {
            return;
        }

        // Content of any other type is ignored, so whatever was drawn before stays on screen.
        if (content is ExtraInfo)
        {
            _extraInfo = content as ExtraInfo;
            itemData = _extraInfo.extraInfo;
            UpdateExtraGoods(_extraInfo);
            // itemBtn is set only by OnAutoWidgetAssebled, so widget assembly must come before the
            // content.
            AddTipEventListner(itemBtn.gameObject);
        }
    }

    private void UpdateExtraGoods(ExtraInfo extraInfo)
    {
        // An empty reward hides all three widgets and returns before any text, icon or quality is
        // set.
        if (extraInfo.isEmptyReward)
        {
            NGUITools.SetActive(itemFrame.gameObject, false);
            NGUITools.SetActive(itemIcon.gameObject, false);
            NGUITools.SetActive(itemCount.gameObject, false);
            return;
        }

        // Count text, icon and item-style quality are applied to every non-empty reward before the
        // type switch. The switch then sets visibility and, for some types, restyles the frame.
        itemCount.text = extraInfo.num.ToString();
        itemIcon.IconID = extraInfo.extraInfo.icon;
        RoleBagCommon.UpdateItemQuality(itemFrame, extraInfo.extraInfo.quality);
        NGUITools.SetActive(itemCount.gameObject, true);

        switch (extraInfo.extraInfo.type)
        {
            case 0:
                NGUITools.SetActive(itemFrame.gameObject, true);
                NGUITools.SetActive(itemIcon.gameObject, true);
                // A count of exactly 1 hides the number so a single item shows only its icon; num
                // 3 leaves the label visible showing "3".
                if (extraInfo.num == 1)
                {
                    NGUITools.SetActive(itemCount.gameObject, false);
                }
                else
                {
                    NGUITools.SetActive(itemCount.gameObject, true);
                }
                break;
            case 1:
                NGUITools.SetActive(itemFrame.gameObject, true);
                NGUITools.SetActive(itemIcon.gameObject, true);
                if (extraInfo.num == 1)
                {
                    NGUITools.SetActive(itemCount.gameObject, false);
                }
                else
                {
                    NGUITools.SetActive(itemCount.gameObject, true);
                }
                break;
            case 2:
                //quality
                NGUITools.SetActive(itemFrame.gameObject, true);
                NGUITools.SetActive(itemIcon.gameObject, true);
                if (extraInfo.num == 1)
                {
                    NGUITools.SetActive(itemCount.gameObject, false);
                }
                else
                {
                    NGUITools.SetActive(itemCount.gameObject, true);
                }
                RoleBagCommon.UpdateItemQuality(itemFrame, extraInfo.extraInfo.quality);
                break;
            case 3:
                NGUITools.SetActive(itemFrame.gameObject, true);
                NGUITools.SetActive(itemIcon.gameObject, true);
                if (extraInfo.num == 1)
                {
                    NGUITools.SetActive(itemCount.gameObject, false);
                }
                else
                {
                    NGUITools.SetActive(itemCount.gameObject, true);
                }

                // Type 3 redraws the frame in the soul stone quality style, replacing the item
                // style applied above.
                RoleBagCommon.UpdateSoulStoneQuality(itemFrame, extraInfo.extraInfo.quality);
                break;
            case 4:
                NGUITools.SetActive(itemFrame.gameObject, true);
                NGUITools.SetActive(itemIcon.gameObject, true);
                if (extraInfo.num == 1)
                {
                    NGUITools.SetActive(itemCount.gameObject, false);
                }
                else
                {
                    NGUITools.SetActive(itemCount.gameObject, true);
                }

                // Type 4 redraws the frame in the piece quality style, replacing the item style
                // applied above.
                RoleBagCommon.UpdatePieceQuality(itemFrame, extraInfo.extraInfo.quality);
                break;
            // Unlisted types hide the count whatever num is, and set the icon from itemData, which
            // holds the same ItemData as extraInfo.extraInfo.
            default:
                NGUITools.SetActive(itemFrame.gameObject, true);
                NGUITools.SetActive(itemIcon.gameObject, true);
                NGUITools.SetActive(itemCount.gameObject, false);
                UpdateDropGoods(itemData);
                break;
        }
    }

    private void UpdateDropGoods(ItemData itemda)
    {
        itemIcon.IconID = itemda.icon;
    } 
    #endregion

    #region
    /// <summary>
    /// Binds child widgets by their object names and ignores unknown names; the drawing code reads
    /// these fields, so this must run before SetContentImpl.
    /// </summary>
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
                switch (lableWidget.lable.name)
                {
                    case "sweep_background_null":
                        itemResult = lableWidget.lable;
                        break;
                    case "goods_count":
                        itemCount = lableWidget.lable;
                        break;
                }

                break;
            case DynamicUIControlData.WidgetType.Button:
                var btnWidget = widget as SUIButtonWidget;
                // Any button widget is bound without a name check, so with several buttons the
                // last one assembled is kept.
                itemBtn = btnWidget.button;
                break;
        }
    }
    #endregion

    /// <summary>
    /// 按下时显示提示，松开时关闭提示
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isPressed"></param>
    private void OnMaskSelect(GameObject go, bool isPressed)
    {
        // A press opens the tip for this slot's item; a release closes whichever tip is current,
        // not only this one.
        if (isPressed)
        {
            ShowDropGoodsTip(itemData);
        }
        else
        {
            SteinModuleManager.GetInstance().CallModule(
                  new CustomModuleCommand(SteinModuleId.Tip,
                      TipModule.TipCmd.CloseCurTip, null));
        }
    }

    public void AddTipEventListner(GameObject go)
    {
        TipModule.AddTipEventListner(go, OnMaskSelect);
    }

    private void ShowDropGoodsTip(ItemData itemData)
    {
        // Fills the tip data from TipModel.CurItemTipData with the item, an anchor and a bottom
        // pivot so the tip's bottom edge sits on the anchor, then sends it with the Open command.
        var td = TipModel.CurItemTipData;
        td.Data = itemData;
        td.AnchorPos = GetShowPos();
        td.pivot = UIWidget.Pivot.Bottom;

        SteinModuleManager.GetInstance().CallModule(
               new CustomModuleCommand(SteinModuleId.Tip,
                   TipModule.TipCmd.Open, td));
    }

    private Vector3 GetShowPos()
    {
        //这里相对于此物品滚动视图的偏移
        var offset = new Vector3(37, 85, 0);
        // The local point (37, 85, 0) is moved to world space by this transform and then to screen
        // pixels by the camera that renders this layer, so the anchor follows the slot wherever
        // the scroll view moves it.
        var pos = Vector3.zero + offset;
        var worldPos = this.transform.TransformPoint(pos);
        var cam = NGUITools.FindCameraForLayer(gameObject.layer);
        var screenPos = cam.WorldToScreenPoint(worldPos);
        return screenPos;
    }
}
