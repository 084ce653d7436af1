/*
 * UpgradeStar records a hero's star level, three growth rates and three base values before a star
 * upgrade. After the upgrade, calling UpdateRightValue on the same hero adds the new rates and the
 * gain text. HeroUpgradeStarUI receives that object in OnOpen and binds its widgets by name in
 * OnAutoWidgetAssebled. SetData then shows the head icons, quality frames, old and new star counts
 * and one row per property. UpdateRightValue has to run before the panel opens. Otherwise
 * NewStarLv stays 0 and the right-hand values are never filled in.
 */
using UnityEngine;

public class UpgradeStar
{
    /// <summary>
    /// 英雄
    /// </summary>
    public GameHero Hero;

    /// <summary>
    /// 升星前英雄星级
    /// </summary>
    public sbyte OldStarLv;

    /// <summary>
    /// 升星后英雄星级
    /// </summary>
    public sbyte NewStarLv;

    /// <summary>
    /// 升星后的属性
    /// </summary>
    public UpgradeStarItemData[] upgradePropertys;

    /// <summary>
    /// Build this before the star upgrade is applied, because OldStarLv and each row's BaseValue
    /// are read at this moment.
    /// </summary>
    public UpgradeStar(GameHero hero)
    {
        Hero = hero;
        CreateItemData(hero);
    }

    private void CreateItemData(GameHero hero)
    {
        OldStarLv = hero.StarLevel;
        // Always three rows, for strength, agility and intelligence, matching base property ids 0,
        // 1 and 2.
        upgradePropertys = new UpgradeStarItemData[3];
        upgradePropertys[0] = new UpgradeStarItemData();
        // All three rows use itemIndex 0, so the rows are told apart only by their typeId and
        // their position in the array.
        upgradePropertys[0].itemIndex = 0;
        upgradePropertys[0].typeId = -3;
        // Growth rates are rounded to two decimals for display, e.g. 1.236 shows as 1.24.
        upgradePropertys[0].leftValue_Rate = (float)System.Math.Round(hero.StrengthGrowthRate, 2);
        // Base value before the star upgrade; UpdateRightValue measures the gain from it.
        upgradePropertys[0].BaseValue = hero.heroProperty.GetBaseProperty(0);
        
        upgradePropertys[1] = new UpgradeStarItemData();
        upgradePropertys[1].itemIndex = 0;
        upgradePropertys[1].typeId = -2;
        upgradePropertys[1].leftValue_Rate = (float)System.Math.Round(hero.AgilityGrowthRate, 2);
        upgradePropertys[1].BaseValue = hero.heroProperty.GetBaseProperty(1);
        
        upgradePropertys[2] = new UpgradeStarItemData();
        upgradePropertys[2].itemIndex = 0;
        upgradePropertys[2].typeId = -1;
        upgradePropertys[2].leftValue_Rate = (float)System.Math.Round(hero.IntelligenceGrowthRate, 2);
        upgradePropertys[2].BaseValue = hero.heroProperty.GetBaseProperty(2);
    }

    /// <summary>
    /// Call after the star upgrade on the same hero whose values were captured by the constructor.
    /// </summary>
    public void UpdateRightValue(GameHero hero)
    {
        // Read again from the hero, so the result depends on the upgrade having already been
        // applied to this same object.
        NewStarLv = hero.StarLevel;
        float cur = 0;
        int diff = 0;

        // Rounded to two decimals, the same way as leftValue_Rate, so the two columns compare like
        // for like; for example, 1.236 before and 1.281 after show as 1.24 and 1.28.
        upgradePropertys[0].rightValue_Rate = (float)System.Math.Round(hero.StrengthGrowthRate, 2);
        cur = hero.heroProperty.GetBaseProperty(0);
        // Truncated toward zero, so a gain of 3.7 shows as +3; a loss would show as "+-N".
        diff = (int)(cur - upgradePropertys[0].BaseValue);
        upgradePropertys[0].AddValueStr = HeroPropertyCommon.HERO_DETAILVIEW_MAP[0] + "+" + diff;

        upgradePropertys[1].rightValue_Rate = (float)System.Math.Round(hero.AgilityGrowthRate, 2);
        cur = hero.heroProperty.GetBaseProperty(1);
        diff = (int)(cur - upgradePropertys[1].BaseValue);
        upgradePropertys[1].AddValueStr = HeroPropertyCommon.HERO_DETAILVIEW_MAP[1] + "+" + diff;

        upgradePropertys[2].rightValue_Rate = (float)System.Math.Round(hero.IntelligenceGrowthRate, 2);
        cur = hero.heroProperty.GetBaseProperty(2);
        diff = (int)(cur - upgradePropertys[2].BaseValue);
        upgradePropertys[2].AddValueStr = HeroPropertyCommon.HERO_DETAILVIEW_MAP[2] + "+" + diff;
    }
}

/// <summary>
/// Popup shown on the ThirdPopup layer after a star upgrade. Its widget fields stay null until
/// OnAutoWidgetAssebled has matched each one by name.
/// </summary>
public class HeroUpgradeStarUI : AStein2DUIBase
{
    private UIIcon _leftHero;
    private UISprite _leftHeroQuality;
    private SUIFactoryContainer _leftStarContainer;

    private UIIcon _rightHero;
    private UISprite _rightHeroQuality;
    private SUIFactoryContainer _rightStarContainer;
    private SUIFactoryContainer _propertyContainer;
    private UpgradeStar _heroUpgradeData;

    /// <summary>
    /// The cast gives null when the owning module is not a HeroInfoModule; that value is still
    /// passed to SetPrefab for the containers.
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

    public override float Thickness
    {
        get { return 10.0f; }
    }
    protected override void ManualAssembleUI()
    { }

    /// <summary>
    /// Each container gets its item prefab here, which is why the star and property lists can be
    /// filled later in SetData.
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
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                var lable = widget as SUILableWidget;
                switch (lable.lable.name)
                {

                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                var val = widget as SUIContainerWidget;
                switch (val.container.name)
                {
                    case "startproperty_container":
                        _propertyContainer = val.container;
                        this.SetPrefab<ListItem_UpgradeStar>(_propertyContainer, "listitem_upgrade_start", Module);
                        break;
                    case "hero_star_container_left":
                        _leftStarContainer = val.container;
                        this.SetPrefab<ListItem_OneSprite>(_leftStarContainer, "hero_star_item_herolist", Module);
                        break;
                    case "hero_star_container_right":
                        _rightStarContainer = val.container;
                        this.SetPrefab<ListItem_OneSprite>(_rightStarContainer, "hero_star_item_herolist", Module);
                        break;
                }
                break;
        }
    }

    protected override void InitUI()
    {
        
    }

    /// <summary>
    /// Any other parameter type leaves the panel showing whatever it showed before, because SetData
    /// is not called.
    /// </summary>
    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        if (param is UpgradeStar)
        {
            _heroUpgradeData = param as UpgradeStar;
            SetData(_heroUpgradeData);
        }
    }

    /// <summary>
    /// Every bound widget is dereferenced without a null check, so all of them must have been
    /// assembled before this runs.
    /// </summary>
    public void SetData(UpgradeStar data)
    {
        //左英雄
        _leftHero.IconID = data.Hero.HeadId;
        // Both sides show the same hero, so the head icon is the same on each.
        _rightHero.IconID = data.Hero.HeadId;

        //品质
        _leftHeroQuality.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[data.Hero.Quality];
        // Star upgrades keep the quality, so both frames use the hero's current quality.
        _rightHeroQuality.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[data.Hero.Quality];

        // Unlike the quality panel, the two sides use the old and new star levels.
        SetHeroStarLv(_leftStarContainer, data.OldStarLv);
        // For example, going from 3 to 4 stars shows three stars on the left and four on the
        // right.
        SetHeroStarLv(_rightStarContainer, data.NewStarLv);

        //属性值变化
        _propertyContainer.SetContents(data.upgradePropertys, -1);
        _propertyContainer.Reposition();
    }

    /// <summary>
    /// Only closes; unlike the quality panel, it never opens another module afterwards.
    /// </summary>
    void OnPressedMask()
    {
        Close(null);
    }

    /// <summary>
    /// Builds one entry per star. Each entry is true because i is always below level inside the
    /// loop, and a level of 0 clears the container.
    /// </summary>
    private void SetHeroStarLv(SUIFactoryContainer container, int level)
    {
        var starData = new object[level];
        for (int i = 0; i < level; i++)
        {
            starData[i] = i < level;
        }
        container.SetContents(starData, -1);
        container.Reposition();
    }
}
