/*
 * Records a hero's quality and base properties before a quality upgrade, compares them with the
 * values after it, and shows the result in a popup. An UpgradeQuality must be built while the hero
 * still has its old quality, because the constructor snapshots the old quality and rounded base
 * properties. UpdateRightValue must then be called after the upgrade, so that the positive
 * property gains become display strings and the newly opened skill is found. HeroUpgradeQualityUI
 * receives that object through OnOpen. It fills the left and right hero icons, quality frames and
 * stars, shows the skill block and property list, and resizes its backgrounds to fit.
 */
using UnityEngine;

/// <summary>
/// 英雄进阶界面品质数据
/// </summary>
public class UpgradeQuality
{
    /// <summary>
    /// 英雄
    /// </summary>
    public GameHero Hero;

    /// <summary>
    /// 进阶前英雄品质
    /// </summary>
    public sbyte OldQuality;

    /// <summary>
    /// 进阶后英雄品质
    /// </summary>
    public sbyte NewQuality;

    /// <summary>
    /// 进阶后英雄新的技能
    /// </summary>
    public CharacterSkill NewSkill;
    /// <summary>
    /// 更新的属性
    /// </summary>
    public System.Collections.Generic.List<string> updatePropertys = new System.Collections.Generic.List<string>();

    /// <summary>
    /// Base property values captured before the upgrade, keyed by property id and rounded up.
    /// UpdateValue compares only the ids stored here.
    /// </summary>
    private System.Collections.Generic.Dictionary<sbyte, int> _propertys = new System.Collections.Generic.Dictionary<sbyte, int>();

    /// <summary>
    /// Must run before the hero's quality changes, since OldQuality and the baseline values are
    /// read from the hero at this moment.
    /// </summary>
    public UpgradeQuality(GameHero hero)
    {
        Hero = hero;
        CreateItemData(hero);
    }

    private void CreateItemData(GameHero hero)
    {
        OldQuality = hero.Quality;
        InitBaseValue(hero);
    }

    /// <summary>
    /// Meant for after the upgrade. It fills NewQuality, rebuilds updatePropertys from the stored
    /// baseline, then looks up the skill opened at the new quality.
    /// </summary>
    public void UpdateRightValue(GameHero hero)
    {
        NewQuality = hero.Quality;
        UpdateValue(hero);
        NewSkill = hero.skillList.FindOpendSkill(hero.Quality);
    }

    /// <summary>
    /// Empties only the two collections; the quality fields, Hero and NewSkill keep their values.
    /// </summary>
    public void ClearData()
    {
        updatePropertys.Clear();
        _propertys.Clear();
    }

    /// <summary>
    /// Rebuilds the baseline from the detail-view property ids. Negative ids are skipped, and ids
    /// outside 0 to 17 are stored as 0 because the switch has no default.
    /// </summary>
    private void InitBaseValue(GameHero hero)
    {
        _propertys.Clear();
        foreach (sbyte pId in HeroPropertyCommon.HERO_DETAILVIEW_MAP.Keys)
        {
            if (pId < 0)
            {
                continue;
            }
            int value = 0;
            switch (pId)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    // CeilToInt rounds fractional base values up, so 12.1 is stored as 13;
                    // UpdateValue rounds the same way, so the two are compared on equal terms.
                    value = Mathf.CeilToInt(hero.heroProperty.GetBaseProperty(pId));
                    break;
                case 16:
                case 17:
                    value = Mathf.CeilToInt(hero.heroProperty.GetBaseProperty(pId));
                    break;
            }
            _propertys.Add(pId, value);
        }
    }
    /// <summary>
    /// 更新值并计算
    /// </summary>
    /// <param name="hero">目标英雄</param>
    private void UpdateValue(GameHero hero)
    {
        // Cleared first so repeated calls do not pile up old lines.
        updatePropertys.Clear();
        foreach (sbyte pId in _propertys.Keys)
        {
            int oldValue = 0;
            int cur = 0;
            int diff = 0;
            switch (pId)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    cur = Mathf.CeilToInt(hero.heroProperty.GetBaseProperty(pId));
                    oldValue = _propertys[pId];
                    diff = cur - oldValue;
                    // Only gains are listed; an unchanged or lower value adds no line. For
                    // example, old 120 and current 135 give the line with the name followed by "
                    // :+15".
                    if (diff > 0)
                    {
                        var str = HeroPropertyCommon.HERO_DETAILVIEW_MAP[pId] + " :+" + diff;
                        updatePropertys.Add(str);
                    }
                    break;
                case 16:
                case 17:
                    cur = Mathf.CeilToInt(hero.heroProperty.GetBaseProperty(pId));
                    oldValue = _propertys[pId];
                    diff = cur - oldValue;
                    if (diff > 0)
                    {
                        // Ids 16 and 17 are shown as percentages by dividing the gain by 100, so a
                        // gain of 250 reads "+2.5%".
                        var str = HeroPropertyCommon.HERO_DETAILVIEW_MAP[pId] + " :+" + diff / 100f + "%";
                        updatePropertys.Add(str);
                    }
                    break;
            }
        }
    }
}


public class HeroUpgradeQualityUI : AStein2DUIBase
{
    /// <summary>
    /// Amount the background is shortened by when no new skill is shown.
    /// </summary>
    private const int OffersetHeight = 140;

    private UIIcon _leftHero;
    private UISprite _leftHeroQuality;
    private SUIFactoryContainer _leftheroStarContainer;

    private UIIcon _rightHero;
    private UISprite _rightHeroQuality;
    private SUIFactoryContainer _rightheroStarContainer;
    private SUIFactoryContainer _propertyContainer;

    private UIIcon _skillIcon;
    private UILabel _skillName;
    private UILabel _skillDes;
    private UISprite _skillNode;

    private UISprite _bgSprite;
    private UIWidget _detailBox;

    private UpgradeQuality _heroUpgradeQualityData;
    /// <summary>
    /// Background height taken from the layout when the sprite is assembled, so SetData always
    /// works from the full height and never shrinks an already shortened one.
    /// </summary>
    private int bgHeight;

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

    public override float Thickness
    {
        get { return 10.0f; }
    }

    /// <summary>
    /// _detailBox stays null if no "detailbg_box" child is found.
    /// </summary>
    protected override void ManualAssembleUI()
    {
        var detailInfoGo = GetGameObjectInChildren("detailbg_box", null);
        if (detailInfoGo != null)
        {
            _detailBox = detailInfoGo.GetComponent<UIWidget>();
        }
    }

    /// <summary>
    /// Binds widgets by object name; names not listed are ignored. The three containers also get
    /// their item prefabs here.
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
                    case "hero_icon_left":
                        _leftHero = sprite.sprite.gameObject.GetComponent<UIIcon>();
                        break;
                    case "upgrade_herohead_left":
                        _leftHeroQuality = sprite.sprite;
                        break;
                    case "hero_icon_right":
                        _rightHero = sprite.sprite.gameObject.GetComponent<UIIcon>();
                        break;
                    case "upgrade_herohead_right":
                        _rightHeroQuality = sprite.sprite;
                        break;
                    case "icon_skill_newskill":
                        _skillIcon = sprite.sprite.gameObject.GetComponent<UIIcon>();
                        break;
                    case "newskill":
                        _skillNode = sprite.sprite;
                        break;
                    case "upgrade_bg":
                        _bgSprite = sprite.sprite;
                        bgHeight = _bgSprite.height;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                var lable = widget as SUILableWidget;
                switch (lable.lable.name)
                {
                    case "skillname_newskill":
                        _skillName = lable.lable;
                        break;
                    case "skilldesc_newskill":
                        _skillDes = lable.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                var val = widget as SUIContainerWidget;
                switch (val.container.name)
                {
                    case "hero_star_container_left":
                        _leftheroStarContainer = val.container;
                        this.SetPrefab<ListItem_OneSprite>(_leftheroStarContainer, "hero_star_item_herolist", Module);
                        break;
                    case "hero_star_container_right":
                        _rightheroStarContainer = val.container;
                        this.SetPrefab<ListItem_OneSprite>(_rightheroStarContainer, "hero_star_item_herolist", Module);
                        break;
                    case "property_container":
                        _propertyContainer = val.container;
                        this.SetPrefab<ListItem_Text>(_propertyContainer, "listitem_upgrade_property_text", Module);
                        break;
                }
                break;
        }
    }

    protected override void InitUI()
    { }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // Any other kind of parameter leaves the view unfilled.
        if (param is UpgradeQuality)
        {
            _heroUpgradeQualityData = param as UpgradeQuality;
            SetData(_heroUpgradeQualityData);
        }
    }

    public void SetData(UpgradeQuality data)
    {
        //左英雄
        _leftHero.IconID = data.Hero.HeadId;
        // Both sides use the same head icon and star level; only the quality frame tells old from
        // new.
        _rightHero.IconID = data.Hero.HeadId;

        //品质
        _leftHeroQuality.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[data.OldQuality];
        _rightHeroQuality.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[data.NewQuality];

        SetHeroStarLv(_leftheroStarContainer, data.Hero.StarLevel);
        SetHeroStarLv(_rightheroStarContainer, data.Hero.StarLevel);

        //新增技能
        bool hasSkill = data.NewSkill != null;
        NGUITools.SetActive(_skillNode.gameObject, hasSkill);
        // With bgHeight 600, a popup without a skill is 460 high.
        _bgSprite.height = hasSkill ? bgHeight : bgHeight - OffersetHeight;
        if (hasSkill)
        {
            _skillIcon.IconID = data.NewSkill.SkillData.icon;
            _skillName.text = data.NewSkill.SkillData.name;
            _skillDes.text = data.NewSkill.SkillData.skillDes;
        }

        //新增加属性
        _propertyContainer.SetContents(data.updatePropertys.ToArray(), -1);
        // Reposition runs before Count and the grid are read for the detail box size.
        _propertyContainer.Reposition();
        int itemCount = _propertyContainer.Count;
        var grid = _propertyContainer.mGrid;
        // Items sit two to a row, rounding up: 5 properties give 3 rows, and the box is 3 times
        // the grid's cell height.
        int rowCount = (itemCount + 1) / 2;
        _detailBox.height = (int)(rowCount * grid.cellHeight);
    }

    private void SetHeroStarLv(SUIFactoryContainer container, int level)
    {
        // One entry per star, each of them true, so level 3 gives three items and level 0 an empty
        // container.
        var starData = new object[level];
        for (int i = 0; i < level; i++)
        {
            starData[i] = i < level;
        }
        container.SetContents(starData, -1);
        container.Reposition();
    }

    /// <summary>
    /// Closes the popup first, then opens DailyGoals with the module's UpGradeQualityBackStone data
    /// if there is any.
    /// </summary>
    void OnPressedMask()
    {
        Close(null);
        var backData = Module.UpGradeQualityBackStone;
        if (backData != null)
        {
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.DailyGoals, 1, backData, null));
        }
    }
}
