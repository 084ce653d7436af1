/*
 * Tip-layer panel for a hero soul stone with two tabs: hero details, and the places the stone can
 * be obtained. OnAutoWidgetAssebled binds labels, icons, the skill and obtain-route containers,
 * and the hero tab toggle by name. OnOpen accepts a GoodSItem from the bag or a bare ItemData and
 * records the owned count. UpdateHeroInfo then fills name, icons, attribute, position, skills,
 * soul progress text and the obtain-route list from the hero the stone belongs to. OnOpen always
 * ends on the hero tab, and picking an obtain route closes the panel and forwards the event to
 * RoleBagModule.
 */
using System;
using UnityEngine;


public class SoulStoneUI : AStein2DUIBase
{
    #region 所用界面组件
    private UISprite heroProperty;
    private UILabel heroName;
    private UILabel heroPos;

    private UILabel itemName;
    private UIIcon itemICon;

    private UIIcon heroIcon;
    private SUIFactoryContainer skillContainer;

    private GameHero _gameHero;
    private UIButton btnHero;
    private UIToggle heroToggle;

    private UILabel itemCount;

    private UILabel plotNotSurpport;
    private SUIFactoryContainer plotListContainer;
    private UIScrollView scrollView;
    #endregion


    /// <summary>
    /// The position values are int constants so they can be case labels in the byte switch of
    /// UpdateHeroPositonType; 0, 1 and 2 all fit in a byte.
    /// </summary>
    public static class SpriteName
    {
        public const string Power = "hero_type_str";
        public const string Agility = "hero_type_agi";
        public const string Intelligence = "hero_type_int";

        public const int frontPos = 0;
        public const int middlePos = 1;
        public const int backPos = 2;
    }

    #region AStein2DUIBase
    protected override void InitUI()
    {

    }
    #endregion

    private RoleBagModule Module { get { return _module as RoleBagModule; } }

    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.Tip;
        }
    }

    public override float Thickness
    {
        get
        {
            return 10;
        }
    }

    protected override void ManualAssembleUI()
    {
    }

    /// <summary>
    /// Stack count set in OnOpen: the bag entry's ItemNum, or 0 when the player holds none.
    /// </summary>
    private int _count = 0;

    #region widget

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                var lableWidget = widget as SUILableWidget;
                switch (lableWidget.lable.name)
                {
                    case "hero_name":
                        heroName = lableWidget.lable;
                        break;
                    case "hero_position":
                        heroPos = lableWidget.lable;
                        break;
                    case "item_name":
                        itemName = lableWidget.lable;
                        break;
                    case "item_count":
                        itemCount = lableWidget.lable;
                        break;
                    case "item_notsurpport":
                        plotNotSurpport = lableWidget.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                var spriteWidget = widget as SUISpriteWidget;
                switch (spriteWidget.sprite.name)
                {
                    case "hero_property":
                        heroProperty = spriteWidget.sprite;
                        break;
                    case "item_icon":
                        heroIcon = spriteWidget.sprite.GetComponent<UIIcon>();
                        break;
                    case "item_icon_dropfrom":
                        itemICon = spriteWidget.sprite.GetComponent<UIIcon>();
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                var containerWidget = widget as SUIContainerWidget;
                switch (containerWidget.container.name)
                {
                    case "skillContainer":
                        skillContainer = containerWidget.container;
                        skillContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<SkillDescItem>(base.LoadGameObject("skill_des_item")));
                        break;
                    case "plotlist_continer":
                        plotListContainer = containerWidget.container;
                        // Each route item gets the module as its context, and item events from the
                        // list go to HandleOnItemEvent_WayToGet.
                        this.SetPrefab<ListItem_SummonPlot>(plotListContainer, "listitem_summon_plot", Module);
                        plotListContainer.OnItemEvent += HandleOnItemEvent_WayToGet;

                        // The scroll view is looked up only once, from the parents of the first
                        // plot container assembled.
                        if (null == scrollView)
                        {
                            scrollView = NGUITools.FindInParents<UIScrollView>(plotListContainer.gameObject);
                        }
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Button:
                var btnWidget = widget as SUIButtonWidget;
                switch (btnWidget.button.name)
                {
                    case "btn_hero":
                        btnHero = btnWidget.button;
                        // The toggle on the hero button decides which tab is selected; OnOpen
                        // switches it on each time.
                        heroToggle = btnHero.GetComponent<UIToggle>();
                        break;
                }
                break;
        }
    }
    #endregion

    private void HandleOnItemEvent_WayToGet(int eventOp, ASUIItemBase item)
    {
        // Only event 0 acts on the list: this panel closes first, then the module receives the
        // event with this UI's index.
        if (0 == eventOp)
        {
            this.Close(null);
            Module.HandleOnItemEvent_WayToGet(uiIndex, eventOp, item);
        }
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);

        if (null != param)
        {
            // The two type checks are independent; if param matches neither, the count and hero
            // info keep their previous values while the tab still resets.
            if (param is GoodSItem)
            {
                GoodSItem goodsItem = param as GoodSItem;
                _count = goodsItem.itemInfo.ItemNum;
                SoulStoneData itemData = goodsItem.itemInfo.Data as SoulStoneData;
                UpdateHeroInfo(itemData);
            }

            if (param is ItemData)
            {
                ItemData itemData = param as ItemData;

                // A bare ItemData carries no count, so it is read from the bag, and a missing cell
                // gives 0.
                ItemCell itemCell = GameRolePlayer.GetInstance().itemManager.GetCell(itemData.goodsId);
                if (null == itemCell)
                {
                    _count = 0;
                }
                else
                {
                    _count = itemCell.ItemNum;
                }

                SoulStoneData sItem = itemData as SoulStoneData;
                UpdateHeroInfo(sItem);
            }
        }

        heroToggle.value = true;
        OnShowHero();
    }

    private void UpdateHeroInfo(SoulStoneData soulData)
    {
        // The hero is looked up by the stone's heroId. The progress text and the stone lookup read
        // RoleHero members, so the hero must be a RoleHero.
        GameHero pItem = GameRolePlayer.GetInstance().heroManager.GetHero(soulData.heroId);
        RoleHero temphItem = pItem as RoleHero;
        itemCount.text = this.GetScoreValue(temphItem);

        _gameHero = pItem;

        heroIcon.IconID = pItem.HeadId;
        itemICon.IconID = pItem.HeadId;
        itemName.text = pItem.heroName;
        this.UpdateHeroPropertyType(pItem.propertyType);

        heroName.text = pItem.heroName;
        byte positionType = pItem.PositionType;
        UpdateHeroPositonType(positionType);

        CharacterSkill[] skills = pItem.GetSkillList(false);
        skillContainer.SetContents(skills, -1);

        ItemData itemData = ItemDataForm.GetInstance().GetData(temphItem.SoulStoneId);
        // The "not supported" label is shown only when the stone's item data lists no drop
        // sources, for example a Count of 0.
        NGUITools.SetActive(plotNotSurpport.gameObject, itemData.dropFromList.Count <= 0);

        // The module fills the route list first, and then the scroll view is refreshed to match
        // the new content.
        Module.UpdateGetWayList(plotListContainer, itemData);
        RoleBagCommon.UpdateScrollView(scrollView);
	}

    /// <summary>
    /// A summoned hero at full star gives an empty string. A summoned hero holding 12 of 30 souls
    /// gives "12/30". An unsummoned hero holding 5 of the 10 needed to summon gives "5/10".
    /// </summary>
    private string GetScoreValue(RoleHero hero)
    {
        string value = string.Empty;
        if (hero.IsSummoned)
        {
            if (hero.IsFullStarLevel)
            {
                value = string.Empty;
            }
            else
            {
                value = hero.SoulNum_InPlayerBag + "/" + hero.StarLevelUpgradeSoulRequirement;
            }
        }
        else
        {
            value = hero.SoulNum_InPlayerBag + "/" + hero.SummonHeroSoulRequirement;
        }

        return value;
    }

    private void UpdateHeroPropertyType(int type)
    {
        // Values 0, 1 and 2 pick the strength, agility and intelligence sprites; any other value
        // leaves the previous sprite in place.
        switch (type)
        {
            case 0:
                heroProperty.spriteName = SpriteName.Power;
                break;
            case 1:
                heroProperty.spriteName = SpriteName.Agility;
                break;
            case 2:
                heroProperty.spriteName = SpriteName.Intelligence;
                break;
        }
    }

    private void UpdateHeroPositonType(byte heroPostion)
    {
        // Each position picks a localized string by ID; any other value leaves the previous text
        // in place.
        switch (heroPostion)
        {
            case SpriteName.frontPos:
                heroPos.text = ManualLangCommon.GetString(8668);
                break;
            case SpriteName.middlePos:
                heroPos.text = ManualLangCommon.GetString(8669);
                break;
            case SpriteName.backPos:
                heroPos.text = ManualLangCommon.GetString(8670);
                break;
        }
    }

    #region self Func
    /// <summary>
    /// OnBtnQuit and OnShowBack both close UI index 6 through the module.
    /// </summary>
    private void OnBtnQuit()
    {
        ((ASteinUIModuleBase)Module).CloseUI(6, null);
    }

    private void OnShowBack()
    {
        ((ASteinUIModuleBase)Module).CloseUI(6, null);
    }

    /// <summary>
    /// Switches tabs by toggling the two child panels found by name; OnShowHero does the reverse.
    /// </summary>
    private void OnShowDropFrom()
    {
        GameObject showDropFrom = GetGameObjectInChildren("OnShowDropFrom");
        GameObject showHero = GetGameObjectInChildren("OnShowHero");

        NGUITools.SetActive(showDropFrom, true);
        NGUITools.SetActive(showHero, false);
    }

    private void OnShowHero()
    {
        GameObject showHero = GetGameObjectInChildren("OnShowHero");
        GameObject showDropFrom = GetGameObjectInChildren("OnShowDropFrom");
        NGUITools.SetActive(showDropFrom, false);
        NGUITools.SetActive(showHero, true);
    }

    #endregion

}
