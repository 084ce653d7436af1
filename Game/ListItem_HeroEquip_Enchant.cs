/*
 * Builds the list of equipment that can be enchanted, with one wrapper per entry holding the equip
 * cell and its selected flag. The wrapper looks up the enchant table only for gear with a nonzero
 * maximum enchant level, then caches it. The list item draws the icon, a dimming mask for
 * unselected entries and a quality border grayed when the gear is not equipped. Equipped gear also
 * shows stars sized to the maximum enchant level. The item subscribes to the cell's enchant point
 * event, which redraws the stars from the cell's current level.
 */
using UnityEngine;

/// <summary>
/// 要进阶的装备列表中的item数据
/// </summary>
public class EnchantEquipCellData
{
    /// <summary>
    /// Whether this entry is the chosen enchant target; the mask shows while it is false.
    /// </summary>
    public bool IsSelected = false;
    public HeroEquipCell CellData;

    private OutFitEnchantData _enchantData = null;

    public EnchantEquipCellData(HeroEquipCell cell, bool selected)
    {
        CellData = cell;
        this.IsSelected = selected;
    }

    /// <summary>
    /// The lookup runs only when the cell can be enchanted and has item data; a null result is not
    /// cached, so the lookup is tried again on the next read.
    /// </summary>
    public OutFitEnchantData EnchantData
    {
        get
        {
            if(_enchantData == null && CellData.MaxEnchantLv > 0 && CellData.Data != null)
            {
                int goodsId = CellData.GoodsId;
                _enchantData = OutFitEnchantForm.GetInstance().GetData(goodsId);
            }
            return _enchantData;
        }
    }
}

public class ListItem_HeroEquip_Enchant : ASUIItemBase
{
    /// <summary>
    /// Item event raised when this equipment is chosen for enchanting.
    /// </summary>
    public const int Evt_Equip = 0;             ///选中装备

    #region UI SUIComponent
    public UIIcon EquipIcon;                          ///装备icon
    public UISprite IconQualityBorder;              ///装备icon的品质图
        
    public UISprite _selectedMask;          ///未选中的遮罩
    private UIToggle _isEquipToggle;          ///是否装备上的选择框
    public SUIFactoryContainer _enchantStarContainer;
    #endregion

    private UIButton mBtn;

    /// <summary>
    /// The wrapper drawn last; the enchant point handler reads its cell.
    /// </summary>
    public EnchantEquipCellData mainData;

    /// <summary>
    /// 最大继任等级
    /// </summary>
    private int _maxLv;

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
                    case "mask_noselected":
                        this._selectedMask = sprite_widget.sprite;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Toggle:
                SUIToggleWidget toggle_widget = widget as SUIToggleWidget;
                switch(toggle_widget.toggle.name)
                {
                    case "toggle_icon":
                        this._isEquipToggle = toggle_widget.toggle;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget container_widget = widget as SUIContainerWidget;
                switch(container_widget.container.name)
                {
                    case "star_container":
                        this._enchantStarContainer = container_widget.container;
                        this.SetPrefab<ListItem_Toggle>(_enchantStarContainer, "listitem_start_enchant_small", OwnerModule);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// 要展示的内容 EnchantEquipCellData
    /// </summary>
    public override void SetContentImpl(object content)
    {
        ///cell可能会被复用，好愚蠢的逻辑
        if(mBtn == null)
        {
            // The button is fetched once and kept across reuses of this item.
            mBtn = gameObject.GetComponent<UIButton>();
        }
        this.mainData = content as EnchantEquipCellData;
        HeroEquipCell cell = mainData.CellData;

        ///装备数据为空或未发现 直接返回
        if (cell == null || cell.Data == null)
        {
            // A missing cell or item data returns before any widget is updated, so a reused item
            // keeps its old look.
            return;
        }
        ItemData item = cell.Data;

        this.EquipIcon.IconID = item.icon;

        ///是否显示是蒙蒙层 未被选中就显示蒙蒙层
        NGUITools.SetActive(this._selectedMask.gameObject, !(this.mainData.IsSelected));
        

        if (IconQualityBorder != null)
        {
            // Unequipped gear uses the quality-0 border and is also grayed.
            bool notEquiped = !(cell.State == EquipCellState.Equiped);

            sbyte quality = notEquiped ? (sbyte)0 : item.quality;

            IconQualityBorder.spriteName = HeroQualityGeneral.GetQualitySpriteName(item.type, quality);

            ///未装备就灰色品质
            ColorUtils.GraySprite(IconQualityBorder, notEquiped);
            
        }

        ///暂时用于区分装备和未装备的效果
        this._isEquipToggle.value = cell.IsEquiped;

        // Must be set before SetStarLv, which sizes the star row from it.
        this._maxLv = cell.MaxEnchantLv;

        ///装备上需要显示星级
        NGUITools.SetActive(_enchantStarContainer.gameObject, cell.IsEquiped);

        if (cell.IsEquiped)
        {
            // Unequipped gear keeps its old star contents, but the container is hidden.
            this.SetStarLv(cell.CurEnchantLv);
        }

        // Removing first means a reused item holds one subscription per cell.
        cell.OnEnchantPointChange -= this.OnEnchantPointHandler;
        cell.OnEnchantPointChange += this.OnEnchantPointHandler;

    }

    /// <summary>
    /// Lit stars fill the end of the row: _maxLv 5 and curLv 2 give false, false, false, true,
    /// true.
    /// </summary>
    private void SetStarLv(int curLv)
    {
        var starArray = new object[_maxLv];
        for (int i = starArray.Length - 1; i >= 0; i--)
        {
            starArray[starArray.Length - i - 1] = i < curLv;
        }
        // Clears old entries so a smaller maximum level drops leftover stars.
        _enchantStarContainer.Clear();
        _enchantStarContainer.SetContents(starArray);
        _enchantStarContainer.Reposition();
    }

    /// <summary>
    /// 选择了装备准备进阶
    /// </summary>
    private void OnSelectedToEnchant()
    {
        this.InvokeItemEvent(Evt_Equip);
    }

    /// <summary>
    /// Both arguments are ignored; stars are redrawn from the cell's current level and the _maxLv
    /// stored when the content was last set.
    /// </summary>
    private void OnEnchantPointHandler(int itemId, int num)
    {
        int curLv = mainData.CellData.CurEnchantLv;
        this.SetStarLv(curLv);
    }
}
