/*
 * A list item showing one step of an equipment compose chain. It binds its icon, quality frame,
 * next arrow and selection frame by sprite name. SetContentImpl then fills them from the
 * ComposeTargetData held in _content. The last entry shows the selection frame in place of the
 * arrow, and tapping any other entry raises item event 1.
 */
using UnityEngine;


public class EquipComposeTargetItem : ASUIItemBase
{
    UIIcon itemIcon;
    UISprite itemFrame;
    UISprite nextArrow;
    UISprite curFrame;

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                switch (spriteWidget.sprite.name)
                {
                    case "item_frame":
                        itemFrame = spriteWidget.sprite;
                        break;
                    case "item_icon":
                        // The icon is the UIIcon component on the item_icon sprite's object, not
                        // the sprite itself.
                        itemIcon = spriteWidget.sprite.gameObject.GetComponent<UIIcon>();
                        break;
                    case "next_arrow":
                        nextArrow = spriteWidget.sprite;
                        break;
                    case "selection_bg":

                        curFrame = spriteWidget.sprite;
                        break;
                }
                break;
        }
    }

    private ComposeTargetData ComposeTargetData
    {
        get
        {
            return _content as ComposeTargetData;
        }
    }

    private ItemData ComposeTargetItem
    {
        get
        {
            return this.ComposeTargetData.target;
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
        // Reads the data through _content, not through the content argument.
        itemIcon.IconID = ComposeTargetItem.icon;
        itemFrame.spriteName = HeroQualityGeneral.GetQualitySpriteName(ComposeTargetItem.type, ComposeTargetItem.quality);

        NGUITools.SetActive(curFrame.gameObject, this.ComposeTargetData.isLast);
        NGUITools.SetActive(nextArrow.gameObject, !this.ComposeTargetData.isLast);        
    }

    /// <summary>
    /// 点击目标物品
    /// </summary>
    void OnTap()
    {
        if (!this.ComposeTargetData.isLast)
        {
            InvokeItemEvent(1);
        }
    }
}

public class ComposeTargetData
{
    public ItemData target;
    /// <summary>
    /// False unless set after construction; it chooses the selection frame over the arrow and
    /// blocks the tap event.
    /// </summary>
    public bool isLast = false;

    public ComposeTargetData(ItemData target)
    {
        this.target = target;
    }
}
