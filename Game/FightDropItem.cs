/*
 * Shows one dropped item's icon and frame, flies it to a target transform, and raises
 * OnDropItemMoveComplete when the flight ends, leaving the listener to count and destroy it.
 * SetContentImpl reads the widgets found during assembly, so assembly must come before content is
 * set.
 */
using UnityEngine;

public delegate void FightDropItemDele(FightDropItem item);

public class FightDropItem : ASUIItemBase
{
    public event FightDropItemDele OnDropItemMoveComplete;

    protected UIIcon icon;
    protected UISprite frameSprite;

    /// <summary>
    /// Only sprite widgets named "goods_icon" and "goods_frame" are kept; every other widget is
    /// ignored, and the base handler is not called here.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                switch (spriteWidget.sprite.name)
                {
                    case "goods_icon":
                        icon = spriteWidget.sprite.GetComponent<UIIcon>();
                        break;
                    case "goods_frame":
                        frameSprite = spriteWidget.sprite;
                        break;
                }

                break;
            default:
                break;
        }
    }

    private ItemCell DropItemCell
    {
        get
        {
            return _content as ItemCell;
        }
    }


    public override void SetContentImpl(object content)
    {
        // The content must be an ItemCell, since DropItemCell casts with as and would otherwise be
        // null.
        icon.IconID = DropItemCell.Data.icon;
        RoleBagCommon.UpdateFrame(DropItemCell, frameSprite);
    }

    public void StartMove(Transform target)
    {
        // Flies to the target transform over one second; the completion event fires once the tween
        // finishes.
        TweenTransform move = TweenTransform.Begin(this.gameObject, 1.0f, target);
        move.AddOnFinished(OnItemTweenFinished);
    }

    protected void OnItemTweenFinished()
    {
        // With no listener the event is skipped, so nothing destroys the item.
        if (OnDropItemMoveComplete != null)
        {
            OnDropItemMoveComplete.Invoke(this);
        }
    }

    public void ResetDepth(int index)
    {
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();

        foreach (UIWidget widget in widgets)
        {
            // Lifts every child widget by 4 per index so overlapping items keep their internal
            // layering; index 0 leaves depths unchanged.
            widget.depth += 4 * index;
        }
    }
}
