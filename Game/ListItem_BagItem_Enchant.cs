/*
 * Shows one bag item in the enchant material list: its icon, quality border, a count label and a
 * remove button. SetContentImpl takes an EnchantBagItemCellData, draws it and subscribes to
 * EnchantManager's cell update event. The handler redraws the label only when the event's cell
 * matches this item's ID. The press handlers send add or remove item events with the two public
 * codes.
 */
using UnityEngine;

public class ListItem_BagItem_Enchant : ASUIItemBase
{
    /// <summary>
    /// Event codes passed to InvokeItemEvent for the add and remove presses.
    /// </summary>
    public const int Evt_ProcessAdd = 0;
    public const int Evt_ProcessRemove = 1;

    #region UI SUIComponent
    public UIIcon EquipIcon;
    public UISprite IconQualityBorder;

    public UILabel processLab;
    public UIButton removeBtn;
    #endregion

    private EnchantBagItemCellData _mainData;

    /// <summary>
    /// World position of the quality border, read by callers outside this item.
    /// </summary>
    public Vector3 CentPos
    {
        get
        {
            return IconQualityBorder.transform.position;
        }
    }

    /// <summary>
    /// Binds child widgets by name; any widget whose name is not listed here stays null.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget sprite_widget = widget as SUISpriteWidget;
                switch(sprite_widget.sprite.name)
                {
                    case "equipborder":
                        IconQualityBorder = sprite_widget.sprite;
                        break;
                    case "icon_equip":
                        this.EquipIcon = sprite_widget.sprite.gameObject.GetComponent<UIIcon>();
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget label_widget = widget as SUILableWidget;
                switch(label_widget.lable.name)
                {
                    case "lab_process":
                        this.processLab = label_widget.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Button:
                SUIButtonWidget btn_widget = widget as SUIButtonWidget;
                switch(btn_widget.button.name)
                {
                    case "btn_remove":
                        this.removeBtn = btn_widget.button;
                        break;

                }
                break;
        }

    }

    public override void SetContentImpl(object content)
    {
        // Content must be an EnchantBagItemCellData; the item stays blank when its cell or item
        // data is missing.
        _mainData = content as EnchantBagItemCellData;
        ItemCell cell = _mainData.CellData;
        if(cell == null || cell.Data == null)
        {
            return;
        }

        ItemData item = cell.Data;
        EquipIcon.IconID = item.icon;

        if(IconQualityBorder != null)
        {
            IconQualityBorder.spriteName = HeroQualityGeneral.GetQualitySpriteName(item.type, item.quality);
        }

        UpdateProcessLab(_mainData.MaxNum, _mainData.SelectedNum);

        // Removing before adding keeps a reused item subscribed only once.
        EnchantManager.GetInstance().OnUpdateCellData -= OnUpdateCellDataHandler;
        EnchantManager.GetInstance().OnUpdateCellData += OnUpdateCellDataHandler;
    }

    /// <summary>
    /// With max 10: num 3 shows "3/10", num 0 shows "10" and hides the remove button.
    /// </summary>
    private void UpdateProcessLab(int max, int num)
    {
        ///显示这个数量，显示进度
        if (num > 0)
        {
            processLab.text = num + "/" + max;
        }
        else
        {
            processLab.text = max.ToString();
        }
        ///显示删除按钮，选择了才显示
        if (removeBtn != null)
        {
            NGUITools.SetActive(removeBtn.gameObject, num > 0);
        }
    }

    private void OnPressedAdd()
    {
        InvokeItemEvent(ListItem_BagItem_Enchant.Evt_ProcessAdd);
    }

    private void OnPressedRemove()
    {
        InvokeItemEvent(ListItem_BagItem_Enchant.Evt_ProcessRemove);
    }


    protected void OnUpdateCellDataHandler(int eventOp, EnchantBagItemCellData data)
    {
        // Only operations 2 and 3 refresh the label; other operation codes are ignored.
        if(eventOp == 2 
            || eventOp == 3)
        {
            if(data != null && data.ID == _mainData.ID)
            {
                UpdateProcessLab(data.MaxNum, data.SelectedNum);
            }
        }
    }
}
