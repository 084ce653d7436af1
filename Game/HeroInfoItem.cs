/*
 * Drives one list item showing a hero: name, level, head icon, attribute type sprite, quality
 * frames and stars. It also shows either the equipment slots for a summoned hero or soul stone
 * progress for one not yet summoned. SetContentImpl moves the model-event subscription from the
 * previous hero to the new one and calls UpdateHeroBaseInfo. After that, the hero's quality and
 * star events and the item manager's count events keep parts of the item current. Widgets are
 * bound by name in OnAutoWidgetAssebled, and the update methods use those fields without null
 * checks, so assembly must come before content. OnRemove unsubscribes both handlers.
 */
using UnityEngine;

public class HeroInfoItem : ASUIItemBase
{
    /// <summary>
    /// Widget names matched during assembly. Type and HeroQualityType are the same string and both
    /// bind _propertyType.
    /// </summary>
    public static class ComponentName
    {
        public const string Level = "hero_level";
        public const string Name = "hero_name";
        public const string Icon = "hero_icon";
        public const string IconMask = "hero_icon_mask";     //可召唤状态下 底图需要变灰（改不了色 换个图）
        public const string Type = "hero_type";
        public const string HeroStarContainer = "hero_star_container";
        public const string EquipmentContainer = "equipment_container";
        public const string SoulStoneText = "soul_stone_text";

        public const string HeadIconFrame = "hero_head_sprite_bg";
        public const string NameFrameSprite = "hero_quality_sprite";
        public const string HeroQualityType = "hero_type";
        public const string PendingNode = "pending_node";
    }

    /// <summary>
    /// Chosen by UpdateHeroPropertyType for the values 0, 1 and 2.
    /// </summary>
    public static class SpriteName
    {
        public const string Power = "hero_type_str";
        public const string Agility = "hero_type_agi";
        public const string Intelligence = "hero_type_int";
    }

    /// <summary>
    /// Sent to listeners as its int value by ItemClickHanle.
    /// </summary>
    public enum HeroInfoItemEvent
    {
        ClickItem,
    }

    #region UI组件
    private UILabel _name;             //英雄名字
    private UILabel _level;            //英雄等级
    private UISprite _levelBg;
    private UIIcon _icon;            //英雄图标
    private UISprite _iconSprite;
    private GameObject _iconMask;
    private SUIFactoryContainer _heroStarContainer;       //英雄星级容器
    private SUIFactoryContainer _equipmentContainer;      //装备容器
    private UIProgressBar _soulStoneProgressBar;          //灵魂石进度条
    private UILabel _soulStoneText;                       //灵魂石数量
    #endregion

    /// <summary>
    /// Cached hero. The heroBaseData getter refills it from _content when it is null.
    /// </summary>
    private RoleHero _hero;
    private PendingNode _pendingNode;

    private UISprite _propertyType;

    private UISprite _headIconFrame;
    private UISprite _nameFrameSprite;

    public RoleHero heroBaseData
    {
        get
        {
            if (_hero == null)
            {
                _hero = _content as RoleHero;
            }
            return _hero;
        }
    }

    public override void SetContentImpl(System.Object content)
    {
        // Unsubscribes from the previous hero first, so a reused item stops reacting to that
        // hero's events.
        if (_hero != null) { _hero.OnSteinCharacterModelEvent -= this.HandleOnSteinCharacterModelEvent; }
        _hero = null;
        // Null content leaves _hero null and changes nothing on screen.
        if (content == null) { return; }
        _hero = _content as RoleHero;
        if (heroBaseData != null)
        {
            // Removing before adding keeps the handler attached only once if the same hero is set
            // twice.
            heroBaseData.OnSteinCharacterModelEvent -= this.HandleOnSteinCharacterModelEvent;
            heroBaseData.OnSteinCharacterModelEvent += this.HandleOnSteinCharacterModelEvent;
            UpdateHeroBaseInfo(heroBaseData);
        }
    }

    /// <summary>
    /// Only quality and star changes are handled, and other event types are ignored. The values
    /// come from the model passed with the event.
    /// </summary>
    private void HandleOnSteinCharacterModelEvent(SteinCharacterModelEventType eventType, GameHero model, System.Object param = null)
    {
        switch (eventType)
        {
            case SteinCharacterModelEventType.QualityUpdate:
                UpdateHeroQuality(model.Quality);
                break;
            case SteinCharacterModelEventType.StarLevelUp:
                UpdateHeroStar(model.StarLevel);
                break;
        }
    }

    /// <summary>
    /// Expects content to have been set, since heroBaseData is dereferenced without a check.
    /// Removing an item handler that was never added has no effect on a C# event.
    /// </summary>
    public override void OnRemove()
    {
        GameRolePlayer.GetInstance().itemManager.OnItemNumChange -= this.HandleOnItemNumChange;
        heroBaseData.OnSteinCharacterModelEvent -= this.HandleOnSteinCharacterModelEvent;

        base.OnRemove();
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                {
                    var labelWidget = widget as SUILableWidget;
                    switch (labelWidget.lable.name)
                    {
                        case ComponentName.Level:
                            _level = labelWidget.lable;
                            break;
                        case ComponentName.Name:
                            _name = labelWidget.lable;
                            break;
                        case ComponentName.SoulStoneText:
                            _soulStoneText = labelWidget.lable;
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    var spriteWidget = widget as SUISpriteWidget;
                    switch (spriteWidget.sprite.name)
                    {
                        // 英雄武力 敏捷 智力 类型
                        case "hero_type":
                            _propertyType = spriteWidget.sprite;
                            break;
                        //三合一新增图片
                        case ComponentName.NameFrameSprite:
                            _nameFrameSprite = spriteWidget.sprite;
                            break;
                        case ComponentName.HeadIconFrame:
                            _headIconFrame = spriteWidget.sprite;
                            break;

                        case ComponentName.Icon:
                            _iconSprite = spriteWidget.sprite;
                            _icon = spriteWidget.sprite.gameObject.GetComponent<UIIcon>();
                            break;
                        case ComponentName.IconMask:
                            _iconMask = spriteWidget.sprite.gameObject;
                            break;
                        case "hero_level_bg":
                            _levelBg = spriteWidget.sprite;
                            break;
                        case ComponentName.PendingNode:
                            _pendingNode = new PendingNode();
                            _pendingNode.SetSprite(spriteWidget.sprite);
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                {
                    var containerWidget = widget as SUIContainerWidget;
                    // Matched by the item container's name, while the field stores the widget's
                    // container.
                    switch (containerWidget.itemContainer.name)
                    {
                        case ComponentName.HeroStarContainer:
                            _heroStarContainer = containerWidget.container;
                            SetPrefab<ListItem_OneSprite>(_heroStarContainer, "hero_star_item_herolist", OwnerModule);
                            break;
                        case ComponentName.EquipmentContainer:
                            _equipmentContainer = containerWidget.container;
                            SetPrefab<ListItem_HeroEquip>(_equipmentContainer, "listitem_item_heroequip_small", OwnerModule);
                            break;
                    }
                }
                break;
            // Any progress bar widget binds here regardless of its name; a later one replaces an
            // earlier one.
            case DynamicUIControlData.WidgetType.ProgressBar:
                {
                    var progressBarWidget = widget as SUIProgressBarWidget;
                    _soulStoneProgressBar = progressBarWidget.progressbar;
                }
                break;

        }
    }

    /// <summary>
    /// Visibility is set before the summoned or unsummoned data is filled in. _pendingNode must
    /// have been created during assembly, because it is used here without a check.
    /// </summary>
    private void UpdateHeroBaseInfo(RoleHero gameHero)
    {
        _name.text = gameHero.GetViewName();
        _level.text = gameHero.Level.ToString();
        _icon.IconID = gameHero.HeadId;
        UpdateHeroPropertyType(gameHero.propertyType);

        UpdateHeroQuality(gameHero.Quality);
        UpdateHeroStar(gameHero.StarLevel);

        this.ShowOrHide(gameHero);

        if (gameHero.IsSummoned)
        {
            UpdateEquipmentData();
        }
        else
        {
            // Only unsummoned heroes watch item counts. The handler is never removed here, so it
            // stays on the item manager after the hero is summoned, until the item is removed.
            InitSoulStoneCell();
            UpdateProgressBar(SoulStoneNum);
        }

        _pendingNode.SetPending(gameHero);
    }

    #region 灵魂石进度显示
    /// <summary>
    /// Looked up again on every access. SoulStoneNum reads it twice.
    /// </summary>
    private ItemCell SoulStoneCell
    {
        get
        {
            return GameRolePlayer.GetInstance().itemManager.GetCell(heroBaseData.SoulStoneId);
        }
    }
    private int SoulStoneId
    {
        get
        {
            return heroBaseData.SoulStoneId;
        }
    }
    /// <summary>
    /// Returns 0 when the player has no cell for this soul stone.
    /// </summary>
    private int SoulStoneNum
    {
        get
        {
            if (SoulStoneCell != null)
            {
                return SoulStoneCell.ItemNum;
            }
            else
            {
                return 0;
            }
        }
    }

    public void InitSoulStoneCell()
    {
        GameRolePlayer.GetInstance().itemManager.OnItemNumChange -= this.HandleOnItemNumChange;
        GameRolePlayer.GetInstance().itemManager.OnItemNumChange += this.HandleOnItemNumChange;
    }

    /// <summary>
    /// Ignores count changes for other items and uses the new count from the event directly.
    /// </summary>
    private void HandleOnItemNumChange(int itemId, int num)
    {
        if (itemId == SoulStoneId)
        {
            UpdateProgressBar(num);
        }
    }

    private void UpdateProgressBar(int num)
    {
        // For example, 3 stones against a requirement of 10 gives a bar value of 0.3 and the text
        // "3/10".
        _soulStoneProgressBar.value = (float)num / (float)heroBaseData.SummonHeroSoulRequirement;
        _soulStoneText.text = num + "/" + heroBaseData.SummonHeroSoulRequirement;
    }
    #endregion
    #region 佩戴装备显示
    //刷新装备 可能需要重复刷新
    private void UpdateEquipmentData()
    {
        // The hero's equip state is refreshed before EquipmentArr is read. The old contents are
        // cleared before the new ones are set.
        if (heroBaseData.IsSummoned)
        {
            heroBaseData.UpdateEquipState();
            _equipmentContainer.ClearContents();
            _equipmentContainer.SetContents(heroBaseData.EquipmentArr);
            _equipmentContainer.Reposition();

        }
    }
    #endregion

    /// <summary>
    /// Summoned heroes show level and equipment and hide the soul stone bar; unsummoned heroes get
    /// the reverse. The icon mask is always hidden, and the icon is grayed only in the CanNotSummon
    /// state.
    /// </summary>
    private void ShowOrHide(RoleHero gameHero)
    {
        if (gameHero.IsSummoned)
        {
            NGUITools.SetActive(_soulStoneProgressBar.gameObject, false);
            NGUITools.SetActive(_equipmentContainer.gameObject, true);
            NGUITools.SetActive(_level.gameObject, true);
            NGUITools.SetActive(_levelBg.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(_soulStoneProgressBar.gameObject, true);
            NGUITools.SetActive(_equipmentContainer.gameObject, false);
            NGUITools.SetActive(_level.gameObject, false);
            NGUITools.SetActive(_levelBg.gameObject, false);
        }
        NGUITools.SetActive(_iconMask, false);
        ColorUtils.GraySprite((UIWidget)_iconSprite, gameHero.State == RoleHero.RoleHeroState.CanNotSummon);
    }

    /// <summary>
    /// Reports the click to the guide system before raising the item's own click event.
    /// </summary>
    private void ItemClickHanle()
    {
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "hero_base_info_bg"));

        this.InvokeItemEvent((int)HeroInfoItemEvent.ClickItem);
    }

    #region 人物类型
    //武 敏 智
    private void UpdateHeroPropertyType(int type)
    {
        //更新类型图标
        switch (type)
        {
            //武
            case 0:
                _propertyType.spriteName = SpriteName.Power;
                break;
            //敏
            case 1:
                _propertyType.spriteName = SpriteName.Agility;
                break;
            //智
            case 2:
                _propertyType.spriteName = SpriteName.Intelligence;
                break;
        }
    }
    #endregion

    /// <summary>
    /// Indexes both frame maps with the quality value, so it must be a key in each. The name is
    /// re-read from _hero, not from the event model.
    /// </summary>
    private void UpdateHeroQuality(sbyte level)
    {
        _nameFrameSprite.spriteName = HeroQualityGeneral.QUALITY_HERO_NAME_FRAME_MAP[level];
        _headIconFrame.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[level];
        _name.text = _hero.GetViewName();
    }
    /// <summary>
    /// Creates one true entry per star, so a level of 0 gives an empty list. The container is not
    /// cleared before new contents are set.
    /// </summary>
    private void UpdateHeroStar(int level)
    {
        object[] objArr = new object[level];
        for (int index = 0; index < level; index++)
        {
            objArr[index] = index < level;
        }
        _heroStarContainer.SetContents(objArr);
        _heroStarContainer.Reposition();
    }
}
