/*
 * Presents a hero obtained from a treasure chest in a 3D chest scene, then hands control back to
 * the UI that opened it. OnOpen hides the main layer, instantiates the chest scene from Resources
 * and waits for its load event. On load completion the character is set, either the new-hero panel
 * or the already-owned panel is shown, and the source UI named in GetHeroUIParam is hidden.
 * OnContinueAnim shows the source UI again, closes this screen, may trigger the chest guide and
 * runs the caller's callback. OnClose releases the scene, destroys its root, restores the main
 * layer and notifies TreasureChestDataManager.
 */
using UnityEngine;

public class GetHeroUI : AStein2DUIBase {
    private GameObject sceneRoot;
    TreasureChestSceneViewObject treasureChestScene;
    GetHeroUIParam uiParam;
    UISprite maskSprite;
    UISprite newHeroRoot;
    UILabel heroName;
    UISprite possessedHeroRoot;
    UILabel heroToSoulStoneLable;
    /// <summary>
    /// Copied from the open parameter. OnClose does not clear it, so it is still set when
    /// OnContinueAnim invokes it after Close.
    /// </summary>
    ConfirmGetHeroCallBack callBack;

    protected override void ManualAssembleUI() {

    }

    protected override void InitUI() {

    }

    public override SteinUILayer ownerLayer {
        get {
            return SteinUILayer.ThirdPopup;
        }
    }

    public override float Thickness {
        get {
            return 10f;
        }
    }

    public override bool UseUIStack {
        get {
            // Kept off the UI stack; OnContinueAnim closes the screen directly with Close.
            return false;
        }
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget) {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType) {
            case DynamicUIControlData.WidgetType.ARROW:
                break;
            case DynamicUIControlData.WidgetType.Button:
                break;
            case DynamicUIControlData.WidgetType.Container:
                break;
            case DynamicUIControlData.WidgetType.DRAGPANEL:
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lw = widget as SUILableWidget;
                switch (lw.lable.name) {
                    case "hero_name_lable":
                        heroName = lw.lable;
                        break;

                    case "hero_to_soulstone_lable":
                        heroToSoulStoneLable = lw.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.ProgressBar:
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spw = widget as SUISpriteWidget;
                switch (spw.sprite.name) {
                    case "treasure_chest_scene":
                        break;

                    case "mask":
                        maskSprite = spw.sprite;
                        break;
                    case "control_root_new_hero":
                        newHeroRoot = spw.sprite;
                        break;
                    case "control_root_possessed_hero":
                        possessedHeroRoot = spw.sprite;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// A missing or wrong-typed param returns right after base.OnOpen, so no scene is created. The
    /// mask and both result panels stay hidden until the scene reports LoadComplete. The guide flag
    /// is reset here and set again only when the new-hero panel appears.
    /// </summary>
    public override void OnOpen(object param) {
        base.OnOpen(param);

        uiParam = param as GetHeroUIParam;
        if (null == uiParam) {
            return;
        }
        callBack = uiParam.callBack;

        SteinGUIManager.GetInstance().HideMainLayer();

        sceneRoot = Object.Instantiate(Resources.Load("treasure_chest_scene")) as GameObject;

        treasureChestScene = SteinGeneralUtils.EnsureComponent<TreasureChestSceneViewObject>(sceneRoot);
        treasureChestScene.OnSceneLoadEvent += HandleOnSceneLoadEvent;
        treasureChestScene.LoadSceneUI(5013);

        NGUITools.SetActive(maskSprite.gameObject, false);
        NGUITools.SetActive(possessedHeroRoot.gameObject, false);
        NGUITools.SetActive(newHeroRoot.gameObject, false);
        GuideSystem.GetInstance().Flag_Chest_HeroRoot = false;

        if (uiParam.hero.heroId == 191) {
            UserFootprintHelper.SetFootprint(UserFootprintType.FirstOpenGetHeroUI);
        }
    }

    /// <summary>
    /// The null check covers an open that returned early or a scene already released. The scene is
    /// released before its root object is destroyed, and memory is freed last.
    /// </summary>
    public override void OnClose(object param) {
        base.OnClose(param);
        if (null != treasureChestScene) {
            treasureChestScene.Release();
            treasureChestScene = null;
        }

        Object.Destroy(sceneRoot);

        SteinGUIManager.GetInstance().ShowMainLayer();
        TreasureChestDataManager.GetInstance().OnDrawResultDisplayed();

        SteinGeneralUtils.SteinFreeMem();
    }

    /// <summary>
    /// Acts only on LoadComplete and ignores progress. If the source module lookup yields nothing,
    /// or yields something that is not an ASteinUIModuleBase, nothing is hidden.
    /// </summary>
    void HandleOnSceneLoadEvent(SceneEventType eventType, float progress) {

        if (eventType == SceneEventType.LoadComplete) {
            HandleOnHeroItem();

            ASteinUIModuleBase module = SteinModuleManager.GetInstance().GetModule(uiParam.sourceModule)
                                            as ASteinUIModuleBase;
            if (null != module) {
                module.HideUI(uiParam.registUIIndex);
            }
        }
    }

    /// <summary>
    /// When num is positive, fills the owned-hero text from language string 34003 with the hero's
    /// basic star and num as arguments. Otherwise shows the new-hero name and raises the guide
    /// flag.
    /// </summary>
    void HandleOnHeroItem() {
        HeroData heroData = GameHeroDataForm.GetInstance().GetData(uiParam.hero.heroId);

        treasureChestScene.SetCharacter(heroData.heroBipId, heroData.heroModelId);

        NGUITools.SetActive(maskSprite.gameObject, false);
        if (uiParam.num > 0) {   // hero repeated
            NGUITools.SetActive(possessedHeroRoot.gameObject, true);
            heroToSoulStoneLable.text = string.Format(GameUILangDataForm.GetInstance().GetString(34003), heroData.basicStar, uiParam.num);
        } else {
            NGUITools.SetActive(newHeroRoot.gameObject, true);
            GuideSystem.GetInstance().Flag_Chest_HeroRoot = true;
            heroName.text = heroData.heroName;
        }
    }

    /// <summary>
    /// Order: restore the source UI, close this screen, fire the guide event, then run the
    /// callback. The callback therefore runs after this screen's close handling.
    /// </summary>
    protected void OnContinueAnim() {
        if (uiParam.hero.heroId == 191) {
            UserFootprintHelper.SetFootprint(UserFootprintType.FirstClickGetHeroConfirm);
        }

        ASteinUIModuleBase module = SteinModuleManager.GetInstance().GetModule(uiParam.sourceModule)
                                        as ASteinUIModuleBase;
        if (null != module) {
            module.ShowUI(uiParam.registUIIndex);
        }
        Close(null);

        TriggerChestGuide();

        if (null != callBack) {
            callBack();
        }
    }

    /// <summary>
    /// Sends EnterFunctionMenu with the shared EnterMenuData, but only while guide 1 is open.
    /// </summary>
    private void TriggerChestGuide() {
        if (GuideSystem.GetInstance().IsOpenGuide(1)) {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.EnterFunctionMenu, GuideSystem.EnterMenuData);
        }
    }
}

/// <summary>
/// Open parameter for GetHeroUI. A positive num selects the already-owned display and supplies its
/// count. sourceModule with registUIIndex identifies the UI that is hidden during the display and
/// shown again on continue.
/// </summary>
public class GetHeroUIParam {
    public HeroData hero;
    public int num;
    public SteinModuleId sourceModule;
    public int registUIIndex;
    public ConfirmGetHeroCallBack callBack;
}
