/*
 * Shows a popup with the details of one hero equipment slot and runs that slot's action button.
 * HeroEquipDetailUI gets a HeroEquipDetailData in OnOpen and keeps it. SetData then fills the
 * icon, quality frame, name, level limit, description, owned count, property lines and button text
 * from the cell's ItemData, and runs again each time the UI stack re-shows the popup. Widget
 * fields are bound by name in OnAutoWidgetAssebled, and SetData writes to them directly, so that
 * binding has to happen first. OnAction branches on the cell's EquipCellState to send an equip
 * request, open another HeroInfo view, or pop the popup. HeroInfoLang holds fixed display strings.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Pairs the hero with the equipment cell being shown. It is the popup's open parameter and is
/// passed on unchanged when OnAction opens other HeroInfo views.
/// </summary>
public class HeroEquipDetailData
{
    public RoleHero Hero;
    public HeroEquipCell ItemCell;

    public HeroEquipDetailData(RoleHero hero, HeroEquipCell itemCell)
    {
        Hero = hero;
        ItemCell = itemCell;
    }
}

/// <summary>
/// Popup on the ThirdPopup layer. It takes part in the UI stack but does not hide the UIs beneath
/// it.
/// </summary>
public class HeroEquipDetailUI : AStein2DUIBase
{
    #region 界面控件
    private UIIcon _equipIcon;              //装备图标
    private UISprite _equipQuality;         //装备品质
    private UISprite _btnImage;
    private UILabel _btnName;               //按钮文本
    private UILabel _equipName;             //装备名
    private UILabel _equipLevel;            //装备等级
    private UILabel _equipNum;              //装备数量
    private UILabel _equipDetail;           //装备描述
    private UILabel _equipproperty;         // 装备属性
    /// <summary>
    /// Stays null if the assembled prefab has no "starenchant_container", and SetEnchantStart
    /// checks for that.
    /// </summary>
    private SUIFactoryContainer _enchantStarContainer;
    #endregion
    /// <summary>
    /// Kept from OnOpen so that OnUIStackShow and OnAction can reuse the same hero and cell later.
    /// </summary>
    private HeroEquipDetailData _heroEquipData;
    /// <summary>
    /// Written by SetEnchantStart just before SetStarLv uses it as the number of star entries.
    /// </summary>
    private int _maxLv;
    #region 重写ui基类方法
    /// <summary>
    /// Null whenever _module is not a HeroInfoModule.
    /// </summary>
    private HeroInfoModule Module
    {
        get { return _module as HeroInfoModule; }
    }

    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.ThirdPopup;
        }
    }

    public override bool UseUIStack
    {
        get
        {
            return true;
        }
    }

    public override bool HideStack
    {
        get { return false; }
    }

    public override float Thickness
    {
        get { return 10f; }
    }

    protected override void ManualAssembleUI()
    {
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
            {
                var spriteWidget = widget as SUISpriteWidget;
                // "btn_name" is matched both here and in the label branch. Each branch only sees
                // widgets of its own type, so the sprite becomes the button image and the label
                // becomes the button text.
                switch (spriteWidget.sprite.name)
                {
                    case "item_icon":
                        {
                            UISprite sprite = spriteWidget.sprite;
                            _equipIcon = sprite.gameObject.GetComponent<UIIcon>();
                        }
                        break;

                    case "item_Frame":
                        _equipQuality = spriteWidget.sprite;
                        break;

                    case "btn_name":
                        _btnImage = spriteWidget.sprite;
                        break;
                }
            }
            break;

            case DynamicUIControlData.WidgetType.Lable:
            {
                var labelWidget = widget as SUILableWidget;
                switch (labelWidget.lable.name)
                {
                    case "btn_name":
                        _btnName = labelWidget.lable;
                        break;

                    case "item_name":
                        _equipName = labelWidget.lable;
                        break;

                    case "item_level":
                        _equipLevel = labelWidget.lable;
                        break;

                    case "item_count":
                        _equipNum = labelWidget.lable;
                        break;

                    case "equip_detail":
                        _equipDetail = labelWidget.lable;
                        break;

                    case "property_info":
                        _equipproperty = labelWidget.lable;
                        break;
                }
            }
            break;
            case DynamicUIControlData.WidgetType.Container:
            {
                var containerWidget = widget as SUIContainerWidget;
                switch (containerWidget.container.name)
                {
                    case "starenchant_container":
                        {
                            _enchantStarContainer = containerWidget.container;
                            // Registers the toggle item prefab for this container. SetStarLv later
                            // feeds it one boolean per enchant level.
                            SetPrefab<ListItem_Toggle>(_enchantStarContainer, "listitem_start_enchant_small", Module);
                        }
                        break;
                }
            }
            break;
        }
    }

    protected override void InitUI()
    {
    }

    public override void OnOpen(System.Object param)
    {
        base.OnOpen(param);
        // Any other parameter type leaves the previous data and display unchanged.
        if (param is HeroEquipDetailData)
        {
            _heroEquipData = param as HeroEquipDetailData;
            SetData(_heroEquipData);
        }
    }

    public override void OnUIStackShow()
    {
        base.OnUIStackShow();
        // Refreshes when the popup comes back to the top of the stack, so values such as the owned
        // count are read again.
        SetData(_heroEquipData);

        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(this, SteinModuleId.HeroInfo, 5));
    }

    public override void OnOpenComplete(System.Object param)
    {
        base.OnOpenComplete(param);
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(this, SteinModuleId.HeroInfo, 5));
    }
    #endregion

    /// <summary>
    /// 点击关闭
    /// </summary>
    private void OnPressedMask()
    {
        PopupUIStack.GetInstance().PopUI();
    }

    /// <summary>
    /// 设置UI数据
    /// </summary>
    /// <param name="data"></param>
    private void SetData(HeroEquipDetailData data)
    {
        // A null argument leaves whatever is already on screen.
        if (data == null)
        {
            return;
        }

        HeroEquipCell itemCell = data.ItemCell;
        ItemData itemData = itemCell.Data;
        // Expects a non-null cell and already bound widgets; neither is checked.
        _equipIcon.IconID = itemData.icon;

        // SetEnchantStart reads _heroEquipData rather than the argument. Both callers pass that
        // same field, so the two agree.
        SetEnchantStart();

        _equipQuality.spriteName = HeroQualityGeneral.GetQualitySpriteName(itemData.type, itemData.quality);

        _equipName.text = itemData.goodsName;
        // This state comes only from CanEquip and is used just to color the level label. OnAction
        // switches on itemCell.State instead.
        EquipCellState state = itemCell.CanEquip() ? EquipCellState.HaveEquip_CanEquip : EquipCellState.HaveEquip_CanNotEquip;
        _equipLevel.text = itemData.levelLimit.ToString();
        if (state == EquipCellState.HaveEquip_CanEquip)//装备等级符合要求
        {
            _equipLevel.color = ColorUtils.GetColor(255, 244, 206, 255);
        }
        else  //装备等级不符合要求
        {
            _equipLevel.color = ColorUtils.GetColor(244, 0, 0, 255);
        }
        _equipDetail.text = itemData.desc;

        // Owned count is the item manager's quantity for the cell's goods id.
        _equipNum.text = GameRolePlayer.GetInstance().itemManager.HaveItem(itemCell.GoodsId).ToString();

        _equipproperty.text = GetEquipDetail(itemCell);

        _btnName.text = GetBtnName(itemCell);
    }


    /// <summary>
    /// 点击按钮方法
    /// </summary>
    private void OnAction()
    {
        // With no data, hero or cell, the button simply closes the popup.
        if (_heroEquipData == null || _heroEquipData.Hero == null || _heroEquipData.ItemCell == null)
        {
            Close();
            return;
        }

        var itemCell = _heroEquipData.ItemCell;
        RoleHero hero = _heroEquipData.Hero;
        // Each branch here matches the button text that GetBtnName chose for the same state.
        switch (itemCell.State)
        {
            //已经拥有装备 同时英雄等级达到限制
            case EquipCellState.HaveEquip_CanEquip:        //可以装备
                {
                    // Both HaveEquip states check CanEquip again at click time. The popup is
                    // popped before the equip message is sent.
                    if (itemCell.CanEquip())
                    {
                        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "btn_action"));
                        GuideSystem.GetInstance().IsPressedEquipBtn = true;
                        GuideSystem.GetInstance().Flag_Equip = 3;
                        PopupUIStack.GetInstance().PopUI();
                        // The grid id is narrowed to a signed byte for the message.
                        Module.SendHeroOutFitEquipMessage(hero, (SByte)itemCell.GridId);
                    }
                    else  //未达到限制 提示不可装备
                    {
                        // The level-limit alert text takes the required level as its only format
                        // argument.
                        AlertHelper.ShowTextAlert(string.Format(ManualLangCommon.GetString(8679), itemCell.Data.levelLimit), 2);
                    }
                }
                break;

            //拥有装备但未装备
            case EquipCellState.HaveEquip_CanNotEquip:
                {
                    if (itemCell.CanEquip())
                    {
                        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "btn_action"));
                        GuideSystem.GetInstance().IsPressedEquipBtn = true;
                        GuideSystem.GetInstance().Flag_Equip = 3;
                        PopupUIStack.GetInstance().PopUI();
                        Module.SendHeroOutFitEquipMessage(hero, (SByte)itemCell.GridId);
                    }
                    else //未达到限制 提示不可装备
                    {
                        AlertHelper.ShowTextAlert(string.Format(ManualLangCommon.GetString(8679), itemCell.Data.levelLimit), 2);
                    }
                }
                break;

            //可合成  达到限制
            case EquipCellState.CanAssemble_CanEquip:
                {
                    // Both assemble states open HeroInfo view 4 with the same data object.
                    SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.HeroInfo,
                                                        4, _heroEquipData));
                }
                break;

            //可合成 未达到装备等级
            case EquipCellState.CanAssemble_CanNotEquip:
                {
                    SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.HeroInfo,
                                                        4, _heroEquipData));
                }
                break;

            //未装备 不可合成 可以装备 此处不会出现
            //未装备 不可合成 装备等级未达到要求 此处不会出现
            case EquipCellState.NoEquip:
                {
                    // Without assemble info this opens view 6, after a guide click and
                    // Flag_WayToGet. Otherwise it opens view 4. GetBtnName picks string 8677 or
                    // 8676 along the same split.
                    if (itemCell.Data.GetAssembleInfo() == null)
                    {
                        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "btn_action"));
                        GuideSystem.GetInstance().Flag_WayToGet = 3;
                        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.HeroInfo,
                                                            6, _heroEquipData));
                    }
                    else
                    {
                        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.HeroInfo,
                                                            4, _heroEquipData));
                    }
                }
                break;
            //已装备
            case EquipCellState.Equiped:
                {
                    // An already equipped slot has nothing to do, so the button just closes.
                    PopupUIStack.GetInstance().PopUI();
                }
                break;
        }

    }

    /// <summary>
    /// Maps the cell state to a button label key: 208 for equipped, 8675 for owned, 8676 for
    /// assemble. For NoEquip it uses 8677 or 8676 depending on assemble info. Unlisted states fall
    /// back to 208.
    /// </summary>
    private string GetBtnName(HeroEquipCell cell)
    {
        switch (cell.State)
        {
            //已装备
            case EquipCellState.Equiped:
                return ManualLangCommon.GetString(208);

            //已经拥有装备
            case EquipCellState.HaveEquip_CanEquip:
            case EquipCellState.HaveEquip_CanNotEquip:
                return ManualLangCommon.GetString(8675);

            //可合成
            case EquipCellState.CanAssemble_CanEquip:
            case EquipCellState.CanAssemble_CanNotEquip:
                return ManualLangCommon.GetString(8676);

            //未装备
            case EquipCellState.NoEquip:
                if (cell.Data.GetAssembleInfo() == null)
                {
                    return ManualLangCommon.GetString(8677);
                }
                else
                {
                    return ManualLangCommon.GetString(8676);
                }

            default:
                return ManualLangCommon.GetString(208);
        }
    }

    /// <summary>
    /// 获取装备属性加成信息
    /// </summary>
    /// <param name="itemCell"></param>
    /// <returns></returns>
    private string GetEquipDetail(HeroEquipCell itemCell)
    {
        // Only OutfitData items produce property lines; anything else gets an empty string.
        ItemData item = itemCell.Data;
        if (item is OutfitData)
        {
            // Built once and reused for every property's enchant lookup.
            EnchantEquipCellData enchantData = new EnchantEquipCellData(itemCell, false);

            OutfitData outfit = item as OutfitData;
            StringBuilder sb = new StringBuilder();
            // Lines appear in the key order of HERO_DETAILVIEW_MAP. Keys below zero are skipped.
            foreach (SByte property in HeroPropertyCommon.HERO_DETAILVIEW_MAP.Keys)
            {
                if (property < 0)
                {
                    continue;
                }
                String str = null;
                if (property == -127)
                {
                    str = String.Empty;
                }
                else
                {
                    String value = outfit.GetPeroPertyShowText(property);
                    if (!String.IsNullOrEmpty(value))
                    {
                        // For example, a property shown as "50" gives "<map name> :50".
                        str = HeroPropertyCommon.HERO_DETAILVIEW_MAP[property] + " :" + value;
                    }

                    //附魔的话才有显示的值
                    if (itemCell.CurEnchantLv > 0)
                    {
                        string str2 = EnchantManager.GetInstance().GetEnchantValue(property, enchantData);
                        if (!String.IsNullOrEmpty(str2))
                        {
                            str += "[00FF00]+[-]" + str2;
                        }
                    }
                }

                // Properties with neither a base value nor an enchant bonus add no line. Every
                // added line ends with a line break, including the last one.
                if (str != null)
                {
                    sb.Append(str);
                    sb.AppendLine();
                }
            }
            return sb.ToString();
        }
        else
        {
            return String.Empty;
        }
    }

    /// <summary>
    /// Does nothing when the container was not bound.
    /// </summary>
    private void SetEnchantStart()
    {
        if (_enchantStarContainer != null)
        {
            HeroEquipCell cell = _heroEquipData.ItemCell;
            _maxLv = cell.MaxEnchantLv;
            // Stars are shown only for an equipped cell whose maximum and current enchant levels
            // are both above zero. Otherwise the container is hidden.
            bool active = cell.IsEquiped && cell.MaxEnchantLv > 0 && cell.CurEnchantLv > 0;
            NGUITools.SetActive(_enchantStarContainer.gameObject, active);
            if (active)
            {
                SetStarLv(cell.CurEnchantLv);
            }
        }
    }

    /// <summary>
    /// Fills the star container with _maxLv booleans. The loop writes slot Length-1-index, so slot
    /// j holds (Length-1-j) &lt; curLv.
    /// </summary>
    private void SetStarLv(int curLv)
    {
        object[] objArr = new object[_maxLv];
        for (int index = objArr.Length - 1; index >= 0; --index)
        {
            // For example, with _maxLv 5 and curLv 2 the array is [false, false, false, true,
            // true], so the lit stars sit at the end.
            objArr[objArr.Length - index - 1] = index < curLv;
        }
        // The container is cleared first so items from an earlier level count do not remain.
        _enchantStarContainer.Clear();
        _enchantStarContainer.SetContents(objArr);
        _enchantStarContainer.Reposition();
    }

}

/// <summary>
/// Display text constants. The ones with placeholders are meant for string.Format.
/// </summary>
public class HeroInfoLang
{
    public const string All = "ALL";
    public const string Front = "FRONT";
    public const string Middle = "MID";
    public const string Behind = "BACK";

    public const string Skill = "Skill";
    public const string Detail = "Details";
    public const string Upgrade = "Upgrade";
    public const string Advance = "Advance";

    public const string CanEquipText = "Equip";
    public const string BtnName_Equip = "装备";
    public const string BtnName_Assemble = "合成公式";
    public const string BtnName_GetAdress = "获得途径";
    public const string BtnName_OK = "确定";
    public const string Alert_CantEquip_LevelLimit = "英雄等级需要达到{0}级";

    public const string FightPowerName = "战斗力";

    #region Summon
    /// <summary>
    /// Takes four arguments. Argument 0 sits in NGUI color markup closed by [-] around arguments 1
    /// and 2, and argument 3 is the gold amount.
    /// </summary>
    public const string Alert_SummonHero = "召唤英雄需要[{0}]{1}X{2}[-], {3}金币";
    public const string Alert_SummonFail_IsHaved = "你已有此英雄，不可重复召唤。";
    public const string Alert_SouleNotEnough = "灵魂石不足";
    public const string Alert_SummonSucessed = "英雄召唤成功";
    #endregion

    #region Quality
    //"进阶英雄需要「灵魂石」X5, 100000金币";
    public const string Alert_UpgradeHero = "进阶英雄需要[{0}]{1}X{2}[-], {3}金币";
    //"英雄已达最高品质";
    public const string Alert_FullQuality = "英雄已达最高品质";
    //"英雄还有装备没有齐全。";
    public const string Alert_NotFullEquip = "英雄还有装备没有齐全。";
    //"英雄已达最高星级"
    public const string Alert_FullStarLevel = "英雄已达最高星级";
    //"进阶到\n三星后解锁"
    public const string Alert_UnLockLevel = "进阶到\n{0}后解锁";
    #endregion

    #region SkillUpgrade
    //"Max"
    public const string Alert_MaxSkillLevel = "Max";
    //技能升级成功
    public const string Alert_SkillUpGradeSucessed = "技能升级成功。";
    //该英雄还没有学会此技能，无法升级
    public const string Alert_SkillUpGrade_NoOpen = "该英雄还没有学会此技能，无法升级。";
    //金钱不足无法升级
    public const string Alert_SkillUpGrade_NoMoney = "金钱不足无法升级。";
    //技能点不足无法升级
    public const string Alert_SkillUpGrade_NoPoint = "技能点不足无法升级。";
    //技能已达满级，无法升级
    public const string Alert_SkillUpGrade_IsFull = "技能已达满级，无法升级。";
    #endregion

    #region EquipDetail
    /// <summary>
    /// The two CanAssemble entries hold identical text.
    /// </summary>
    public const string HaveEquip_CanEquip = "可装备";
    public const string HaveEquip_CanNotEquip = "未装备";
    public const string CanAssemble_CanEquip = "可合成";
    public const string CanAssemble_CanNotEquip = "可合成";
    #endregion

    #region Assemble
    public const string Alert_AssembleSucessed = "合成成功";
    #endregion

    #region WayToGet
    public const string Alert_WayToGet_NotOpen = "关卡尚未开启";
    #endregion
}
