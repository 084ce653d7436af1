/*
 * Shows a hero's name and head icon, frames the head with the soul stone's item quality, and shows
 * the soul-stone count text. The drop-stage list is built through HeroInfoModule. OnOpen passes
 * its param to SetData, which keeps the hero and fills every widget that was bound by name during
 * assembly. Pressing a listed stage closes this popup and forwards the press to the module, which
 * shows a closed-stage message or opens the chapter stage screen.
 */
using UnityEngine;

/// <summary>
/// Popup for a hero's soul stones: shows the current count against the requirement and the stages
/// that drop the soul stone.
/// </summary>
public class HeroSummonUI : AStein2DUIBase
{
    #region init UIWidget
    protected override void ManualAssembleUI()
    {
    }
    /// <summary>
    /// Widgets are bound by GameObject name. A missing one leaves its field null, and SetData
    /// throws on it.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                {
                    switch (lableWidget.lable.name)
                    {
                        case "hero_name":
                            _heroName = lableWidget.lable;
                            break;
                        case "source_value":
                            _scoreValue = lableWidget.lable;
                            break;
                        case "no_hero_sorce_lable":
                            _noDropPlotLable = lableWidget.lable;
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget containerWidget = widget as SUIContainerWidget;
                {
                    switch (containerWidget.container.name)
                    {
                        case "plotlist_continer":
                            _plotList = containerWidget.container;
                            // Items are ListItem_SummonPlot, the type that
                            // HeroInfoModule.HandleOnItemEvent_WayToGet casts a pressed item to.
                            SetPrefab<ListItem_SummonPlot>(_plotList, "listitem_summon_plot", Module);
                            _plotList.OnItemEvent += HandleOnItemEvent_WayToGet;
                            // The scroll view is looked up among the container's parents and is
                            // null if none exists.
                            _scrollView = NGUITools.FindInParents<UIScrollView>(_plotList.gameObject);
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                {
                    switch (spriteWidget.sprite.name)
                    {
                        case "headicon":
                            _headIcon = spriteWidget.sprite.gameObject.GetComponent<UIIcon>();
                            break;
                        case "heroborder":
                            _headQuality = spriteWidget.sprite;
                            break;
                    }
                }
                break;
        }
    }
    protected override void InitUI()
    {
    }
    #endregion

    #region member value
    private UIButton _summonBtn;
    private UILabel _scoreValue;
    private UIIcon _headIcon;
    private UISprite _headQuality;
    private UILabel _heroName;
    private UILabel _noDropPlotLable;

    private SUIFactoryContainer _plotList;
    private UIScrollView _scrollView;

    private RoleHero _roleHero;

    /// <summary>
    /// This is null unless _module is a HeroInfoModule, and both SetData and the press handler call
    /// through it.
    /// </summary>
    private HeroInfoModule Module
    {
        get
        {
            return _module as HeroInfoModule;
        }
    }
    #endregion

    #region overview
    public override float Thickness
    {
        get
        {
            return 10;
        }
    }
    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.ThirdPopup;
        }
    }
    #endregion

    #region UI state
    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // A non-RoleHero param leaves the previous contents on screen.
        SetData(param as RoleHero);
    }
    #endregion

    #region UIMethod
    public void SetData(RoleHero hero)
    {
        if (hero == null)
        {
            return;
        }
        // The hero is stored before the lookup below, which reads the soul stone id from this
        // field and not from the argument.
        _roleHero = hero;

        _heroName.text = hero.heroName;
        _headIcon.IconID = hero.HeadId;
        _scoreValue.text = GetScoreValue(hero);

        // This looks up the soul stone's item data, and both the frame sprite and the drop list
        // come from it.
        ItemData soulData = ItemDataForm.GetInstance().GetData(_roleHero.SoulStoneId);
        // Requires item data for the hero's soul stone; without it this line throws.
        _headQuality.spriteName = HeroQualityGeneral.GetQualitySpriteName(soulData.type, soulData.quality);

        // The "no source" label is shown only when the soul stone drops nowhere.
        NGUITools.SetActive(_noDropPlotLable.gameObject, (soulData.dropFromList.Count <= 0));

        // The list is filled from dropFromList. With an empty list the container gets no entries,
        // and only the label above tells the player.
        Module.UpdateGetWayList(_plotList,soulData);
    }

    /// <summary>
    /// Not summoned: owned/summon requirement. Summoned: owned/next star requirement. At full star
    /// rank the text is empty. Example: 12 owned of 30 shows "12/30".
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
                // Example: a summoned hero not yet at full stars, with 45 stones and a next-star
                // need of 60, shows "45/60".
                value = hero.SoulNum_InPlayerBag + "/" + hero.StarLevelUpgradeSoulRequirement;
            }
        }
        else
        {
            // An unsummoned hero is measured against the summon requirement, whatever its star
            // fields hold.
            value = hero.SoulNum_InPlayerBag + "/" + hero.SummonHeroSoulRequirement;
        }
        return value;
    }

    private void HandleOnItemEvent_WayToGet(int eventOp, ASUIItemBase item)
    {
        if (eventOp == (int)EventOp.PressItem)
        {
            // The popup closes before the chapter screen opens, even if the stage turns out to be
            // closed and only the message shows.
            Close();
            Module.HandleOnItemEvent_WayToGet(uiIndex,eventOp, item);
        }
    }
    #endregion

    #region UGUI Event

    /// <summary>
    /// The background mask and the back button both call Close directly, without PopupUIStack.
    /// </summary>
    void OnpressedBgMask()
    {
        Close();
    }

    public void OnBack()
    {
        Close();
    }
    #endregion
}
