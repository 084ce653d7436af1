/*
 * Shows one hero of a plot lineup: level, head icon, quality frame, stars, and either an HP bar or
 * a death background. OnAutoWidgetAssebled stores the widgets as the base class assembles them,
 * OnAdd gives the star container its prefab, and SetContentImpl fills everything from an
 * ExpeditionPlotHeroData. Both of the later steps depend on the widgets having been captured
 * first.
 */
using UnityEngine;

public class ExpeditionPlotHeroItem : ASUIItemBase
{
    private UILabel _heroLevel;
    private UIIcon _heroIcon;
    private UISprite _heroFrame;
    private UISprite _deathBg;
    private SUIFactoryContainer _starContainer;
    private UIProgressBar _hpBar;

    #region Component Name
    public class ComponentName
    {
        public const string Frame = "bg";
        public const string Icon = "hero_icon";
        public const string DeathBg = "death_bg";
    }
    #endregion

    public ExpeditionPlotHeroItem()
    {
    }

    /// <summary>
    /// Sprites are told apart by GameObject name against ComponentName; labels have no name check,
    /// so the label assembled last becomes the level text.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType,
                                              ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                var lableWidget = widget as SUILableWidget;
                _heroLevel = lableWidget.lable;
                break;

            case DynamicUIControlData.WidgetType.Sprite:
                var spriteWidget = widget as SUISpriteWidget;
                switch (spriteWidget.sprite.name)
                {
                    case ComponentName.Icon:
                        _heroIcon = spriteWidget.sprite.GetComponent<UIIcon>();
                        break;
                    case ComponentName.Frame:
                        _heroFrame = spriteWidget.sprite;
                        break;
                    case ComponentName.DeathBg:
                        _deathBg = spriteWidget.sprite;
                        break;
                }
                break;

            case DynamicUIControlData.WidgetType.Container:
                var containerWidget = widget as SUIContainerWidget;
                _starContainer = containerWidget.container;
                break;

            case DynamicUIControlData.WidgetType.ProgressBar:
                var progressWidget = widget as SUIProgressBarWidget;
                _hpBar = progressWidget.progressbar;
                break;
        }
    }

    public override void OnAdd()
    {
        base.OnAdd();
        SetModule(SteinModuleId.Expedition);
        // The star prefab is set here so SetContentImpl can later create star items by count.
        _starContainer.SetPrefab(LoadGameObject("star_middle").EnsureComponent<HeroStaticStarItem>());
    }

    public override void SetContentImpl(object content)
    {
        if (content == null)
        {
            return;
        }
        // _content is stored before the type check, so content of another type is still kept
        // although nothing is shown.
        _content = content;
        var plotHeroData = content as ExpeditionPlotHeroData;
        if (plotHeroData == null)
        {
            return;
        }

        var cachedHeroData = GameHeroDataForm.GetInstance().GetData(plotHeroData.heroId);
        _heroLevel.text = plotHeroData.level.ToString();
        _heroIcon.IconID = cachedHeroData.heroHeadId;
        _heroFrame.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[plotHeroData.quality];
        // The array only supplies a length and holds nulls, so the container builds as many stars
        // as the hero's star value.
        _starContainer.SetContents(new object[plotHeroData.star], plotHeroData.star);
        // An hp of -1 counts as full health. With maxHp 1200, hp -1 gives 1200/1200 = 1.0 and hp
        // 300 gives 0.25; hp 0 or any other negative value shows the death background and hides
        // the bar.
        if (plotHeroData.hp > 0 || plotHeroData.hp == -1)
        {
            NGUITools.SetActive(_deathBg.gameObject, false);
            NGUITools.SetActive(_hpBar.gameObject, true);
            var hp = plotHeroData.hp == -1 
                     ? (int)plotHeroData.maxHp : plotHeroData.hp;
            _hpBar.value = (float)hp / plotHeroData.maxHp;
        }
        else
        {
            NGUITools.SetActive(_deathBg.gameObject, true);
            NGUITools.SetActive(_hpBar.gameObject, false);
        }
    }
}
