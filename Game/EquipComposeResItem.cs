/*
 * Fills one ingredient cell of an equipment combine list from the cell's content, read as an
 * EquipComposeUI.ComposeResData. SetContentImpl looks the item up by itemId through ItemDataForm
 * to set the icon and quality frame. It then asks the player's item manager for the owned count
 * and writes the needed and owned counts. The widget fields it uses are bound by node name in
 * OnAutoWidgetAssebled, so assembly has to happen before content is set. A tap raises item event 0
 * for the owner of the list.
 */
using UnityEngine;

/// <summary>
/// List cell for one ingredient of an equipment combine: icon, quality frame, and the needed and
/// owned counts.
/// </summary>
public class EquipComposeResItem : ASUIItemBase
{
    UILabel needNumLable;
    UILabel haveNumLable;
    UISprite itemFrame;
    UISprite canBeComposed;
    UIIcon itemIcon;

    /// <summary>
    /// Only the listed node names are kept, so a node renamed in the layout leaves its field null.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case  DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                switch (spriteWidget.sprite.name)
                {
                    case "item_frame":
                        itemFrame = spriteWidget.sprite;
                        break;
                    case "can_compose":
                        canBeComposed = spriteWidget.sprite;
                        break;
                    case "item_icon":
                        // The icon is the UIIcon component on the sprite's game object, not the
                        // sprite itself.
                        itemIcon = spriteWidget.sprite.gameObject.GetComponent<UIIcon>();
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                switch (lableWidget.lable.name)
                {
                    case "item_have":
                        haveNumLable = lableWidget.lable;
                        break;
                    case "item_need":
                        needNumLable = lableWidget.lable;
                        break;
                }
                break;
        }
    }

    private EquipComposeUI.ComposeResData ComposeResData
    {
        get
        {
            // Content of any other type gives null here, and every later read of itemId or needNum
            // then dereferences that null.
            return _content as EquipComposeUI.ComposeResData;
        }
    }

    private ItemData ComposeResItem
    {
        get
        {
            return ItemDataForm.GetInstance().GetData(ComposeResData.itemId);
        }
    }

    private LODItemManager ItemManager
    {
        get
        {
            return GameRolePlayer.GetInstance().itemManager;
        }
    }

    public override void SetContentImpl(object content)
    {
        // The item is fetched again on each access, through ComposeResData.itemId.
        itemIcon.IconID = ComposeResItem.icon;
        itemFrame.spriteName = HeroQualityGeneral.GetQualitySpriteName(ComposeResItem.type, ComposeResItem.quality);
        // For example, with needNum 3, an owned count of 2 is drawn yellow and an owned count of 3
        // is drawn white.
        int itemNum = ItemManager.HaveItem(ComposeResData.itemId);

        needNumLable.text = ComposeResData.needNum.ToString();
        haveNumLable.text = itemNum.ToString();
        // The owned count is drawn in the warning colour when it is below the needed count. Being
        // equal counts as enough.
        if (itemNum < ComposeResData.needNum)
        {
            haveNumLable.color = ColorUtils.UIColor_MAP[(short)ColorUtils.ColorID_Yellow_Desc];
        }
        else
        {
            haveNumLable.color = ColorUtils.UIColor_MAP[(short)ColorUtils.ColorID_White];
        }

        //预览时，只可合成一次
        if (itemNum <= 0 && ItemManager.CanAssemble(ComposeResData.itemId))
        {
            // The combine marker shows only when none is owned and CanAssemble accepts the item,
            // so owning even one hides it.
            NGUITools.SetActive(canBeComposed.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(canBeComposed.gameObject, false);
        }
    }

    /// <summary>
    /// 点击用于合成的物品
    /// </summary>
    void OnTap()
    {
        // Event 0 means an ingredient was tapped.
        InvokeItemEvent(0);
    }
}
