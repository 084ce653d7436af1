/*
 * Summon result panel on the third popup layer, kept out of the UI stack. On open it hides the
 * main layer and spawns a treasure chest scene; once that scene finishes loading, it hides the
 * hero list and shows the summoned hero's model and name. Closing releases and destroys the scene
 * and brings the main layer back.
 */
using UnityEngine;

// <----UI部分使用
public class HeroSummonSuccessedUI : AStein2DUIBase
{
    #region init UIWidget
    protected override void ManualAssembleUI()
    {
    }
    protected override void InitUI()
    {
    }
    #endregion

    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.ThirdPopup;
        }
    }
    public override float Thickness
    {
        get
        {
            return 10;
        }
    }
    public override bool UseUIStack
    {
        get
        {
            return false;
        }
    }

    #region  AssembleWidget
    /// <summary>
    /// Picks out widgets by object name: the new-hero root sprite and the hero name label, which
    /// OnOpen and HandleOnHeroItem both rely on.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                {
                    switch (spriteWidget.sprite.name)
                    {
                        case "treasure_chest_scene":
                            SUISpriteWidget containerWidget = widget as SUISpriteWidget;
                            break;
                        case "control_root_new_hero":
                            newHeroRoot = spriteWidget.sprite;
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                {
                    switch (lableWidget.lable.name)
                    {
                        case "hero_name_lable":
                            heroName = lableWidget.lable;
                            break;
                    }
                }
                break;
        }
    }
    #endregion

    #region UIState
    /// <summary>
    /// Accepts either HeroData or a RoleHero, in which case its Data is used. Any other param is
    /// logged and the method returns before the main layer is hidden or the scene is created. The
    /// new-hero root stays hidden until the scene reports LoadComplete.
    /// </summary>
    public override void OnOpen(object param)
    {
        base.OnOpen(param);

        if (param is HeroData)
        {
            _summonedHero = param as HeroData;
        }
        else if (param is RoleHero)
        {
            _summonedHero = (param as RoleHero).Data;
        }
        else
        {
            Debug.LogError("HeroSummonedUI Invalid Open param");
            return;
        }

        SteinGUIManager.GetInstance().HideMainLayer();

        sceneRoot = Instantiate(Resources.Load("treasure_chest_scene")) as GameObject;
        treasureChestScene = SteinGeneralUtils.EnsureComponent<TreasureChestSceneViewObject>(sceneRoot);
        treasureChestScene.OnSceneLoadEvent += HandleOnSceneLoadEvent;
        treasureChestScene.LoadSceneUI(5013);
        NGUITools.SetActive(newHeroRoot.gameObject, false);
        GuideSystem.GetInstance().Flag_Chest_HeroRoot = false;
    }
    /// <summary>
    /// Undoes OnOpen in reverse: releases the chest scene view, destroys its root object, then
    /// shows the main layer again.
    /// </summary>
    public override void OnClose(object param)
    {
        base.OnClose(param);
        treasureChestScene.Release();
        treasureChestScene = null;
        Destroy(sceneRoot);
        SteinGUIManager.GetInstance().ShowMainLayer();
    }

    /// <summary>
    /// Only LoadComplete is handled; the progress value and every other event type are ignored.
    /// </summary>
    void HandleOnSceneLoadEvent(SceneEventType eventType, float progress)
    {
        switch (eventType)
        {
            case SceneEventType.LoadComplete:
                Module.HideUI(HeroInfoModule.UIID.HeroList);
                HandleOnHeroItem(_summonedHero);
                break;
        }
    }
    #endregion

    #region member value
    private GameObject sceneRoot;
    private UISprite newHeroRoot;
    private UILabel heroName;

    private TreasureChestSceneViewObject treasureChestScene;
    private HeroData _summonedHero;

    void HandleOnHeroItem(HeroData hero)
    {
        treasureChestScene.SetCharacter(hero.heroBipId, hero.heroModelId);
        NGUITools.SetActive(newHeroRoot.gameObject, true);
        heroName.text = hero.heroName;
    }
    #endregion

    #region UGUI event
    /// <summary>
    /// Brings back the hero list, which was hidden when the scene loaded, before closing this
    /// panel.
    /// </summary>
    void OnHeroConfirm()
    {
        Module.ShowUI(HeroInfoModule.UIID.HeroList);
        Close();
    }
    #endregion
}
