/*
 * Displays one hero in the feeding list and animates its experience bar as potions are applied.
 * SetContentImpl binds a DrugHero, fills the widgets that OnAutoWidgetAssebled collected by name,
 * and subscribes to the hero's level and experience events. Those events, raised from the helper's
 * UseDrug, set a start value and a target for the bar, play the level-up popup and the use-count
 * fade, and record how many levels were crossed. OnUpdate then steps the bar toward the target
 * each frame once the list UI sets expAnimFlag. Button presses are forwarded as ItemClick events,
 * and releases are dropped once the hero reaches the cap.
 */
using UnityEngine;

public class HeroEatMedicineItem : ASUIItemBase
{
    #region Data Struct
    /// <summary>
    /// These values travel as int event ops through InvokeItemEvent; this class raises only click
    /// and press.
    /// </summary>
    public enum ItemClick
    {
        click,
        press,
        onDrag, 
    }
    #endregion

    #region const values
    public static class SpriteName
    {
        public const string Power = "hero_type_str";
        public const string Agility = "hero_type_agi";
        public const string Intelligence = "hero_type_int";
    }
    /// <summary>
    /// Fraction of the bar advanced per frame for heroes above level 40; lower levels use 0.3 in
    /// OnUpdate.
    /// </summary>
    private const float progressBarAnimSpeed = 0.65f;
    #endregion
    UIPopUpItemPool _levelUpPopupItemPool;
    UIPopUpItemPool _effectPopupItemPool;
    UIRepeatBtn_UseDrug repeatBtn_drug;
    int _curLevel;
    /// <summary>
    /// Set when a level event reaches the cap. It suppresses the click on release until the list UI
    /// clears it on a press event.
    /// </summary>
    public bool _isMaxLevel = false;
    #region UI Fields

    UIProgressBar proBar;
    //head info
    UISprite headFrame;
    UIIcon headIcon;
    UISprite heroType;
    UISprite heroIconMask;

    //hero star
    SUIFactoryContainer _heroStarLevelContainer;

    //hero name
    UILabel heroLevel;
    UILabel heroName;
    UISprite heroNameFrame;
   //button
    public UIButton heroBtnMask;

    /// <summary>
    /// Set by SetContentImpl; OnUpdate reads it, so content must be bound before the item updates.
    /// </summary>
    public DrugHero _roleHero;
    public UILabel heroEatMedicineNum;
    public UILabel heroEatMedicineNumDes;
    public UISprite heroEffect;
    UILabel heroExpFullLabel;
    UISprite heroExpFullSprite;
    public UISprite heroLevelUp;
    #endregion


    /// <summary>
    /// expAnimFlag starts the bar animation. levelChangeValue is the hero's cumulative level-up
    /// count, copied on each experience event, and expAnimCount counts the bar wraps already
    /// animated, so the wrapping phase runs until the two match.
    /// </summary>
    public bool expAnimFlag;
    int levelChangeValue;
    float expTargetValue;
    bool isLevelUp;
    public int expAnimCount;

    #region Methods
    /// <summary>
    ///  change content
    /// </summary>
    /// <param name="content">DrugHero</param>
    public override void SetContentImpl(object content)
    {
        if (content == null)
        {
            return;
        }

        DrugHero heroData = content as DrugHero;
        _roleHero = heroData;
        // The two popup pools are looked up again and cleared on every bind, so popups left from a
        // previous hero are dropped.
        GameObject go = GetGameObjectInChildren("popuppool_level_up");
        _levelUpPopupItemPool = go.GetComponent<UIPopUpItemPool>();
        go = GetGameObjectInChildren("popuppool_effect");
        _effectPopupItemPool = go.GetComponent<UIPopUpItemPool>();
        _levelUpPopupItemPool.Clear();
        _effectPopupItemPool.Clear();
        UpdateHeroData(heroData);
        AddTipEventListner(heroBtnMask.gameObject);
    }

    private void UpdateHeroData(DrugHero heroData)
    {
        // These handlers stay attached to the DrugHero until the helper's Release nulls its
        // events; binding the same hero again adds another subscription.
        heroData.OnLevelChange += HandleOnLevelChange;
        heroData.OnExpChange += HandleOnExpChange;
        //head frame
        RoleBagCommon.UpdateHeroQuality(headFrame, heroData.quality);
        RoleBagCommon.UpdateHeroNameQulity(heroNameFrame, heroData.quality);

        headIcon.IconID = heroData.heroIconId;

        //hero type
        UpdateHeroPropertyType(heroData.propertyType);

        //level
        heroLevel.text = heroData.level.ToString();

        //hero name sprite
        heroName.text = heroData.heroName;
        //hero star
        UpdateHeroStar(heroData.starLevel);

        UpdateHeroExp(heroData);

        ShowitemMask(heroData);
        // The repeat button on heroBtnMask is cached so the level and press handlers can read and
        // set its isDragState.
        UIRepeatBtn_UseDrug repeatBtn = heroBtnMask.GetComponent<UIRepeatBtn_UseDrug>();
        repeatBtn_drug = repeatBtn;
        // _curLevel is the level shown on the label, and OnUpdate advances it as the bar wraps.
        _curLevel = heroData.level;
     }

    void HandleOnExpChange(int curValue)
    {
        ShowhaveMedicineResult();
        // The bar restarts from the experience before this potion (curExp minus one potion's
        // value, over MaxExp), and expTargetValue is the fill after it. Example: MaxExp 100,
        // curExp now 70 and a potion of 50 give a start of 0.2 and a target of 0.7.
        proBar.value = (float)(HeroEatMedicineHelper.GetInstance().GetHeroExp(_roleHero.heroId) - HeroEatMedicineHelper.GetInstance().drugValue) / _roleHero.MaxExp;
        expTargetValue = (float)_roleHero.curExp / _roleHero.MaxExp;
        ShowitemMask(_roleHero);
        levelChangeValue = _roleHero.levelChangeValue;
       }

    void HandleOnLevelChange(int curValue)
    {

        isLevelUp = true;
        // LevelUp raises this event once per level gained, so one popup plays for each level.
        PopUpItemData itemData = new PopUpItemData(null, _levelUpPopupItemPool.transform.position, new Vector3(0, 80, 0), 0.5f);
        _levelUpPopupItemPool.PopUp(itemData);
        // At the cap for the player's level, Btn_Onpressed ignores further releases.
        if (_roleHero.HeroMaxLevel() == curValue)
        {
            repeatBtn_drug.isDragState = true;
            _isMaxLevel = true;
        }
    }

    void UpdateHeroExp(DrugHero heroData)
    {
        GameObject goBar = GetGameObjectInChildren("hero_eat_medicine_progress_bar");
        proBar = goBar.GetComponent<UIProgressBar>();
        // Resets the bar to the hero's current fill and clears the animation counters; curExp 40
        // of MaxExp 160 gives 0.25.
        proBar.value = (float)heroData.curExp / heroData.MaxExp;
        expAnimCount = 0;
        levelChangeValue = 0;
    }

    public override void OnAdd()
    {
        base.OnAdd();
        SetModule(SteinModuleId.RoleBag);
        _heroStarLevelContainer.SetPrefab(LoadGameObject("hero_star_item_herolist").EnsureComponent<ListItem_OneSprite>());
        
     }

    void ShowitemMask(DrugHero heroData)
    {
        // The full-experience label and sprite are shown together exactly when IsHeroFullLevel
        // holds. They are refreshed on bind and after each experience change.
        if (heroData.IsHeroFullLevel())
        {
            heroExpFullLabel.gameObject.SetActive(true);
            heroExpFullSprite.gameObject.SetActive(true);

        }
        else
        {
            heroExpFullLabel.gameObject.SetActive(false);
            heroExpFullSprite.gameObject.SetActive(false);
        }
    
    }

    void ShowhaveMedicineResult()
    {
        heroEatMedicineNumDes.gameObject.SetActive(true);
        TweenAlpha alpha = heroEatMedicineNumDes.GetComponent<TweenAlpha>();
        // Play followed by ResetToBeginning restarts the fade on the count label from its first
        // frame.
        alpha.Play();
        alpha.ResetToBeginning();
        // useCount rises once per experience event, so the number shown is the potions this hero
        // has taken during the session.
        heroEatMedicineNum.text = (++_roleHero.useCount).ToString();
        
        heroEffect.gameObject.SetActive(true);
        // The effect hides and resets itself when its sprite animation completes.
        heroEffect.GetComponent<UISpriteAnimation>().OnAnimComplete += HandleOnAnimComplete;
        
    }

    void HandleOnAnimComplete(UISpriteAnimation anim)
    {
        anim.gameObject.SetActive(false);
        anim.Reset();
    }

    void UpdateHeroPropertyType(int type)
    {
        // Types 0, 1 and 2 select the Power, Agility and Intelligence sprites; any other value
        // leaves the previous sprite in place.
        switch (type)
        {
            case 0:
                heroType.spriteName = SpriteName.Power;
                break;
            case 1:
                heroType.spriteName = SpriteName.Agility;
                break;
            case 2:
                heroType.spriteName = SpriteName.Intelligence;
                break;
            default:
                break;
        }
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        // Widgets are matched by object name and unmatched names are ignored. Any button widget
        // becomes heroBtnMask, so the last one assembled wins.
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget uiWidget = widget as SUISpriteWidget;
                    switch (uiWidget.sprite.name)
                    {
                        case "hero_head_sprite_bg": headFrame = uiWidget.sprite; break;
                        case "hero_icon": headIcon = uiWidget.sprite.GetComponent<UIIcon>(); break;
                        case "hero_type": heroType = uiWidget.sprite; break;
                        case "hero_icon_mask": heroIconMask = uiWidget.sprite; break;
                        case "hero_quality_sprite": heroNameFrame = uiWidget.sprite; break;
                        case "hero_effect": heroEffect = uiWidget.sprite; break;
                        case "hero_exp_mask": heroExpFullSprite = uiWidget.sprite; break;
                        case "hero_level_up": heroLevelUp = uiWidget.sprite; break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                {
                    SUIContainerWidget uiWidget = widget as SUIContainerWidget;
                    switch (uiWidget.container.name)
                    {
                        case "hero_star_container": _heroStarLevelContainer = uiWidget.container; break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget uiWidget = widget as SUILableWidget;

                    switch (uiWidget.lable.name)
                    {
                        case "hero_level": heroLevel = uiWidget.lable; break;
                        case "hero_name": heroName = uiWidget.lable; break;
                        case "medicine_des": heroEatMedicineNumDes = uiWidget.lable; break;
                        case "medicine_num": heroEatMedicineNum = uiWidget.lable; break;
                        case "hero_exp_label": heroExpFullLabel = uiWidget.lable; break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Button:
                {
                    SUIButtonWidget uiWidget = widget as SUIButtonWidget;
                    heroBtnMask = uiWidget.button;
                }
                break;
            default:
                break;
        }
    }
    void UpdateHeroStar(int level)
    {
        // Builds one entry per star, so starLevel 3 gives three entries; every entry is true
        // because i is always below level inside the loop.
        object[] items = new object[level];
        for (int i = 0; i < level; i++)
        {
            items[i] = i < level;
        }
        _heroStarLevelContainer.SetContents(items);
        _heroStarLevelContainer.Reposition();
    }

    public void AddTipEventListner(GameObject go)
    {
        TipModule.AddTipEventListner(go, Btn_Onpressed);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // The bar moves by a fixed step per frame, not scaled by frame time: 0.3 for heroes at
        // level 40 or below, and 0.65 above.
        float speed = progressBarAnimSpeed;
        if (_roleHero.level <= 40) 
        {
            speed = 0.3f;
        }
        else 
        {
            speed = progressBarAnimSpeed;
        }
        if(expAnimFlag)
        {
           // While levels remain to be shown, the bar fills and wraps, each wrap keeping the
           // remainder and advancing the level label. Once expAnimCount matches levelChangeValue,
           // the bar climbs to expTargetValue and expAnimFlag clears.
           if(levelChangeValue >0)
           {
               if (expAnimCount == levelChangeValue)
               {
                   speed += proBar.value;
                   if (speed >= expTargetValue)
                   {
                       expAnimFlag = false;
                       speed = expTargetValue;
                   }
                   proBar.value = speed;
                   heroLevel.text = _curLevel.ToString();
               }
               else
               {
                   proBar.value += speed;
                   if (proBar.value >= 1f)
                   {
                       // A bar at 0.9 with step 0.3 reaches 1.2, so it becomes 0.2 and one wrap is
                       // counted.
                       float value = (proBar.value - 1f);
                       proBar.value = value;
                       expAnimCount++;
                       if (_curLevel <= _roleHero.level)
                       {
                           // Shows _curLevel and then increments it, so the label trails by one
                           // until the final phase writes the advanced value.
                           heroLevel.text = (_curLevel++).ToString();
                       }
                   }
               }
           }
           else
           {
              // With no level change, the bar climbs to expTargetValue and stays there; this
              // branch does not clear expAnimFlag, so the bar is set to the target each frame.
              speed += proBar.value;
              if (speed >= expTargetValue)
              {
                  speed = expTargetValue;
              }
              proBar.value = speed;
           
           }
        }    
    }

 
    /// <summary>
    /// A press always raises press. A release raises click only while the hero is below the cap and
    /// the repeat button is not in its drag state, and the list UI turns that click into a potion
    /// use.
    /// </summary>
    void Btn_Onpressed(GameObject go,bool isPressed)
    {
        if (isPressed)
        {
            InvokeItemEvent((int)ItemClick.press);
         }
        else
        {
            if (_isMaxLevel)
            {
                return;
            }
            if (repeatBtn_drug.isDragState)
            {
                return;
            }
            InvokeItemEvent((int)ItemClick.click);
        }
    }

    #endregion
}
