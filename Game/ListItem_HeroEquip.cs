/// <summary>
/// 装备
/// </summary>
public class ListItem_HeroEquip : ASUIItemBase
{
    /// <summary>
    /// 穿戴
    /// </summary>
    public const int Evt_Equip = 0;

    /// <summary>
    /// Public widget references are filled by OnAutoWidgetAssebled when the item's widgets are
    /// bound.
    /// </summary>
    public UIIcon EquipIcon;
    public UISprite AddGreen;
    public UISprite AddYellow;
    public UISprite itemMask;

    public UISprite IconQualityBorder;

    private UIToggle _isEquipToggle;
    private UILabel _equipText;
    private SUIFactoryContainer _enchantStarContainer;
    private HeroEquipCell _cellData;
    /// <summary>
    /// Number of star slots, set in SetEnchantStart before SetStarLv sizes its array from it.
    /// </summary>
    private int _maxLv;

    public HeroEquipCell CellData
    {
        get { return _cellData; }
    }

    /// <summary>
    /// Binds child widgets by object name; unknown names are ignored. The star container gets its
    /// own item prefab.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                var sprite = widget as SUISpriteWidget;
                switch (sprite.sprite.name)
                {
                    case "add_green":
                        AddGreen = sprite.sprite;
                        break;
                    case "add_yellow":
                        AddYellow = sprite.sprite;
                        break;
                    case "equipborder":
                        IconQualityBorder = sprite.sprite;
                        break;
                    case "icon_equip":
                        EquipIcon = sprite.sprite.gameObject.GetComponent<UIIcon>();
                        break;
                    case "itemmask":
                        itemMask = sprite.sprite;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Toggle:
                var tog = widget as SUIToggleWidget;
                switch (tog.toggle.name)
                {
                    case "toggle_icon":
                        _isEquipToggle = tog.toggle;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                var lable = widget as SUILableWidget;
                switch (lable.lable.name)
                {
                    case "equipText":
                        _equipText = lable.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                var val = widget as SUIContainerWidget;
                switch (val.container.name)
                {
                    case "star_container":
                        _enchantStarContainer = val.container;
                        this.SetPrefab<ListItem_Toggle>(_enchantStarContainer, "listitem_start_enchant_small", OwnerModule);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// A null cell or cell without data returns at once and leaves the previous visuals in place.
    /// Otherwise the steps are icon, border, enchant stars, then state flags.
    /// </summary>
    public override void SetContentImpl(object content)
    {
        _cellData = content as HeroEquipCell;
        if (_cellData == null || _cellData.Data == null)
        {
            return;
        }
        ItemData data = _cellData.Data;
        EquipIcon.IconID = data.icon;

        if (IconQualityBorder != null)
        {
            // The border is optional; it is checked for null here and in SetCellStateFlag.
            IconQualityBorder.spriteName = HeroQualityGeneral.GetQualitySpriteName(data.type, data.quality);
        }
        //设置装备可强化星级
        SetEnchantStart();
        //设置三种状态
        SetCellStateFlag(_cellData.State);
        // Removing before adding keeps one subscription even if the same cell is set again. Later
        // state changes on the cell rerun SetCellStateFlag.
        _cellData.OnEquipCellChange -= SetCellStateFlag;
        _cellData.OnEquipCellChange += SetCellStateFlag;
    }

    /// <summary>
    /// Detaching here and in OnRemove keeps a recycled item from reacting to a cell it no longer
    /// shows.
    /// </summary>
    public override void ClearContent()
    {
        base.ClearContent();
        if (_cellData != null)
        {
            _cellData.OnEquipCellChange -= SetCellStateFlag;
            _cellData = null;
        }
    }

    private void SetEnchantStart()
    {
        if (_enchantStarContainer != null)
        {
            _maxLv = _cellData.MaxEnchantLv;
            // Stars appear only when the equipment is worn and both the maximum and current
            // enchant levels are above zero.
            bool showState = _cellData.IsEquiped && _cellData.MaxEnchantLv > 0 && _cellData.CurEnchantLv > 0;
            NGUITools.SetActive(_enchantStarContainer.gameObject, showState);
            if (showState)
            {
                SetStarLv(_cellData.CurEnchantLv);
            }
        }
    }

    private void SetStarLv(int curLv)
    {
        object[] contents = new object[_maxLv];
        for (int i = contents.Length - 1; i >= 0; i--)
        {
            // Fills from the back: index i takes i < curLv, so with a max of 5 and a current
            // level of 2 the stars read off, off, off, lit, lit.
            contents[contents.Length - i - 1] = i < curLv;
        }
        // Old stars are cleared before the new contents are set.
        _enchantStarContainer.Clear();
        _enchantStarContainer.SetContents(contents, -1);
        _enchantStarContainer.Reposition();
    }
    /// <summary>
    /// Reports the click to the guide system as "equip_btn" before raising Evt_Equip to the owner.
    /// </summary>
    void OnEquip()
    {
        //英雄界面穿脱装备
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "equip_btn"));
        InvokeItemEvent(Evt_Equip);
    }

    /// <summary>
    /// Equiped and NoEquip hide the text and both markers. The four have or can-assemble states
    /// show the text, with the green marker for the CanEquip pair and the yellow marker for the
    /// CanNotEquip pair.
    /// </summary>
    private void SetCellStateFlag(EquipCellState state)
    {
        switch (state)
        {
            case EquipCellState.Equiped:
                SetEquipText(false, EquipCellState.NoEquip);
                NGUITools.SetActive(AddGreen.gameObject, false);
                NGUITools.SetActive(AddYellow.gameObject, false);
                break;
            case EquipCellState.HaveEquip_CanEquip:
            case EquipCellState.CanAssemble_CanEquip:
            case EquipCellState.HaveEquip_CanNotEquip:
            case EquipCellState.CanAssemble_CanNotEquip:
                SetEquipText(true, state);
                NGUITools.SetActive(AddGreen.gameObject, state == EquipCellState.HaveEquip_CanEquip || state == EquipCellState.CanAssemble_CanEquip);
                NGUITools.SetActive(AddYellow.gameObject, state == EquipCellState.CanAssemble_CanNotEquip || state == EquipCellState.HaveEquip_CanNotEquip);
                break;
            case EquipCellState.NoEquip:
                SetEquipText(false, EquipCellState.NoEquip);
                NGUITools.SetActive(AddGreen.gameObject, false);
                NGUITools.SetActive(AddYellow.gameObject, false);
                break;
        }

        // Every state but Equiped grays the icon and swaps the border to the quality sprite for
        // type 1, quality 0. The Equiped branch only whitens the icon; the item's own border
        // sprite is set in SetContentImpl.
        bool grayMask = state != EquipCellState.Equiped;
        if (grayMask)
        {
            ColorUtils.GraySprite(EquipIcon.UISprite);
            if (IconQualityBorder != null)
                IconQualityBorder.spriteName = HeroQualityGeneral.GetQualitySpriteName(1, 0);
        }
        else
        {
            ColorUtils.WhiteSprite(EquipIcon.UISprite);
        }
    }

    /// <summary>
    /// Returns without effect if the item has no label.
    /// </summary>
    private void SetEquipText(bool isShow, EquipCellState state = EquipCellState.NoEquip)
    {
        if (_equipText == null)
        {
            return;
        }
        NGUITools.SetActive(_equipText.gameObject, isShow);

        if (isShow)
        {
            var haveStringId = string.Empty;
            switch (state)
            {
                case EquipCellState.HaveEquip_CanEquip:
                    haveStringId = ManualLangCommon.GetString(8695);
                    break;
                case EquipCellState.CanAssemble_CanEquip:
                    haveStringId = ManualLangCommon.GetString(8697);
                    break;
                case EquipCellState.CanAssemble_CanNotEquip:
                    haveStringId = ManualLangCommon.GetString(8697);
                    break;
                case EquipCellState.HaveEquip_CanNotEquip:
                    haveStringId = ManualLangCommon.GetString(8696);
                    break;
            }
            // Wraps the text in NGUI color markup, with one color for HaveEquip_CanNotEquip and
            // another for the other states. Both CanAssemble states use the same string id.
            _equipText.text = "[" + (state == EquipCellState.HaveEquip_CanNotEquip ? "E7C236" : "8DF200") + "]" + haveStringId + "[-]";
        }
        else
        {
            _equipText.text = string.Empty;
        }
    }

    /// <summary>
    /// Detaches from the cell as ClearContent does, so a removed item stops receiving state
    /// changes.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        if (_cellData != null)
        {
            _cellData.OnEquipCellChange -= SetCellStateFlag;
            _cellData = null;
        }
    }
}
