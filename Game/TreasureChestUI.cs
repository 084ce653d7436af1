/*
 * Shows the result of one chest draw. OnOpen takes a ChestReward, loads the chest scene, and sets
 * the cost label and grid width for the chest type. When the scene reports LoadComplete, the chest
 * model and effect are placed and the UI waits for the chest view's AnimComplete event. That event
 * fills the reward container and starts ChestRewardAnimater, whose OnHeroItem event pauses on a
 * hero model until OnContinueAnim resumes it, and whose OnAllAnimComplete event reveals the
 * controls. OnClose releases the scene and clears the data manager's draw lock, which OnDrawAgain
 * relies on before buying again.
 */
using UnityEngine;

public class TreasureChestUI : AStein2DUIBase 
{
    /// <summary>
    /// 宝箱展示场景实例
    /// </summary>
    private GameObject sceneRoot = null;
    /// <summary>
    /// Created in OnOpen on the instantiated sceneRoot, then released and set to null in OnClose,
    /// so it exists only while a result is shown.
    /// </summary>
    private TreasureChestSceneViewObject treasureChestScene = null;

    /// <summary>
    /// Set in OnOpen and read by every later handler and button, which all assume OnOpen received a
    /// ChestReward.
    /// </summary>
    private ChestReward reward = null;

    private UISprite controlRoot;           // 展示本次充值获得英雄/物品的结果
    private UISprite maskSprite;            // 播放展示结果动画时的遮罩，防止玩家操作
    private UISprite costIconSprite;        // 再抽一次所需货币种类
    private UILabel costValueLable;         // 再抽一次所需花费数量
    
    private UISprite newHeroRoot;           // 当充到新英雄时播放
    private UILabel heroName;               // 点亮的英雄姓名

    private UISprite possessedHeroRoot;     // 当充到已拥有英雄时播放
    private UILabel heroToSoulStoneLable;   // 转化为英雄灵魂石后的描述文字

    private SUIFactoryContainer rewardContainer; // 展示获得物品/英雄的容器

    /// <summary>
    /// Created when the container widget is assembled, so the container must be assembled before
    /// the chest's AnimComplete event calls Begin.
    /// </summary>
    ChestRewardAnimater animHelper;

    #region Execute
    /// <summary>
    /// Left empty; the fields below are filled by name in OnAutoWidgetAssebled.
    /// </summary>
    protected override void ManualAssembleUI()
    {

    }

    protected override void InitUI()
    {
        
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.ThirdPopup; /* 该弹出UI界面需要推入第三个LAYER*/ }
    }

    public override float Thickness
    {
        get
        {
            return 10f;
        }
    }

    public override bool UseUIStack
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Widgets are matched by their object names; a name not listed here leaves its field null.
    /// "treasure_chest_scene" is matched but nothing is stored for it.
    /// </summary>
    public override void OnAutoWidgetAssebled( DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget )
    {
        base.OnAutoWidgetAssebled( widgetType, widget );

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget sui = widget as SUISpriteWidget;
                switch ( sui.sprite.name )
                {
                    case "treasure_chest_scene":
                        
                        break;
                    case "mask":
                        maskSprite = sui.sprite;
                        break;
                    case "cost_icon":
                        costIconSprite = sui.sprite;
                        break;
                    case "control_root":
                        controlRoot = sui.sprite;
                        break;
                    case "control_root_new_hero":
                        newHeroRoot = sui.sprite;
                        break;
                    case "control_root_possessed_hero":
                        possessedHeroRoot = sui.sprite;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lui = widget as SUILableWidget;
                switch ( lui.lable.name )
                {
                    case "cost_value":
                        costValueLable = lui.lable;
                        break;
                    case "hero_name_lable":
                        heroName = lui.lable;
                        break;
                    case "hero_to_soulstone_lable":
                        heroToSoulStoneLable = lui.lable;
                        break;
                }
                break;
            // Any container widget is taken as the reward container; a second one would replace it
            // and build a fresh animHelper with its own handlers.
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget ui = widget as SUIContainerWidget;
                rewardContainer = ui.container;
                SetPrefab<TreasureRewardItem>( rewardContainer, "goods_item", Module );
                animHelper = new ChestRewardAnimater( rewardContainer );
                animHelper.OnAllAnimComplete += HandleOnAllAnimComplete;
                animHelper.OnHeroItem += HandleOnHeroItem;
                break;
        }
    }

    public override void OnOpen( object param )
    {
        base.OnOpen( param );

        reward = param as ChestReward;
        // A null or wrongly typed param returns before the scene is loaded or any panel is reset.
        if ( reward == null )
        {
            return;
        }

        // The main layer stays hidden until OnClose shows it again.
        SteinGUIManager.GetInstance().HideMainLayer();

        sceneRoot = Instantiate(Resources.Load("treasure_chest_scene")) as GameObject;
        treasureChestScene = SteinGeneralUtils.EnsureComponent<TreasureChestSceneViewObject>( sceneRoot );
        // Subscribed before LoadSceneUI so that a load completing during that call still reaches
        // HandleOnSceneLoadEvent.
        treasureChestScene.OnSceneLoadEvent += HandleOnSceneLoadEvent;
        treasureChestScene.LoadSceneUI( TreasureChestModule.RES_SCENE );
       

        // Every result panel starts hidden. The mask appears when the chest animation ends, and
        // controlRoot appears only after all reward animations finish.
        NGUITools.SetActive(maskSprite.gameObject, false);
        NGUITools.SetActive(controlRoot.gameObject, false);
        NGUITools.SetActive(possessedHeroRoot.gameObject, false);
        NGUITools.SetActive(newHeroRoot.gameObject, false);
        // Stays false except while the new-hero panel is shown in HandleOnHeroItem.
        GuideSystem.GetInstance().Flag_Chest_HeroRoot = false;
        switch ( reward.chestType )
        {
            case ChestType.Bronze:
                // A result of more than one item is taken as a ten-draw, priced at 9 times the
                // single cost, e.g. a cost of 100 shows 900.
                if ( reward.rewardItemList.Count > 1 )
                {
                    //十连抽
                    costValueLable.text = ( TreasureChestDataManager.GetInstance().BronzeChest.cost * 9 ).ToString();
                }
                else
                {
                    costValueLable.text = TreasureChestDataManager.GetInstance().BronzeChest.cost.ToString();
                }
                costIconSprite.spriteName = GameRolePlayer.GetInstance().moneyManager.GetMoneySpriteName( MoneyType.Coin );

                // Bronze and gold rewards are laid out five to a row, soul rewards three to a row.
                rewardContainer.mGrid.maxPerLine = 5;

                break;
            case ChestType.Gold:
                if ( reward.rewardItemList.Count > 1 )
                {
                    costValueLable.text = ( TreasureChestDataManager.GetInstance().GoldChest.cost * 9 ).ToString();
                }
                else
                {
                    costValueLable.text = TreasureChestDataManager.GetInstance().GoldChest.cost.ToString();
                }
                costIconSprite.spriteName = GameRolePlayer.GetInstance().moneyManager.GetMoneySpriteName(MoneyType.Gold);

                rewardContainer.mGrid.maxPerLine = 5;

                break;
            case ChestType.Soul:
                // The soul cost is never multiplied, matching OnDrawAgain, which always buys soul
                // draws one at a time.
                costValueLable.text = TreasureChestDataManager.GetInstance().SoulChest.cost.ToString();
                costIconSprite.spriteName = GameRolePlayer.GetInstance().moneyManager.GetMoneySpriteName(MoneyType.Gold);

                rewardContainer.mGrid.maxPerLine = 3;

                break;
        }
    }
    
    /// <summary>
    /// Order of teardown: the reward list is cleared, the scene's lightmaps, loaders and views are
    /// released before its root object is destroyed, and the main layer comes back. Only then is
    /// the draw lock freed.
    /// </summary>
    public override void OnClose( object param )
    {
        base.OnClose( param );
        rewardContainer.Clear();
        treasureChestScene.Release();
        treasureChestScene = null;
        Destroy(sceneRoot);
        SteinGUIManager.GetInstance().ShowMainLayer();
        // Clears the draw lock in the data manager; without it, BuyChest ignores all further
        // draws.
        TreasureChestDataManager.GetInstance().OnDrawResultDisplayed();

        SteinGeneralUtils.SteinFreeMem();
    }

    private void HandleOnSceneLoadEvent(SceneEventType eventType, float progress)
    {
        // Only LoadComplete is handled and the progress value is ignored, so the selection UI
        // stays visible until the scene is fully ready.
        if(eventType == SceneEventType.LoadComplete)
        {
            switch (reward.chestType)
            {
                case ChestType.Bronze:

                    treasureChestScene.SetChest(TreasureChestModule.RES_BRONZE_CHEST_BIP, TreasureChestModule.RES_BRONZE_CHEST_MESH);
                    treasureChestScene.PlayEffect(TreasureChestModule.RES_CHEST_EFFECT);
                    // The handler is attached after SetChest so that it listens on the freshly
                    // initialised chest view.
                    treasureChestScene.chestView.OnSteinAnimEvent += HandleOnSteinAnimEvent;
                    break;
                case ChestType.Gold:
                    treasureChestScene.SetChest(TreasureChestModule.RES_GOLD_CHEST_BIP, TreasureChestModule.RES_GOLD_CHEST_MESH);
                    treasureChestScene.PlayEffect(TreasureChestModule.RES_CHEST_EFFECT);
                    treasureChestScene.chestView.OnSteinAnimEvent += HandleOnSteinAnimEvent;
                    break;
                case ChestType.Soul:
                    treasureChestScene.SetChest(TreasureChestModule.RES_SOUL_CRYSTAL_BIP, TreasureChestModule.RES_SOUL_CRYSTAL_MESH);
                    treasureChestScene.PlayEffect(TreasureChestModule.RES_SOUL_CRYSTAL_EFFECT);
                    treasureChestScene.chestView.OnSteinAnimEvent += HandleOnSteinAnimEvent;
                    break;
            }
            // The selection UI is hidden only now, after the chest has been placed.
            Module.HideUI(TreasureChestModule.UIID_CHEST_SELECT);
        }
    }
    
    private void HandleOnSteinAnimEvent(SteinAnimEventType eventType)
    {
        ChestRewardItem item;
        switch (eventType)
        {
            // Each chest type ends here after its open animation; this is the single point where
            // rewards become visible.
            case SteinAnimEventType.AnimComplete:

                NGUITools.SetActive(maskSprite.gameObject, true);

                // Detached at once so the open animation reveals rewards only a single time.
                treasureChestScene.chestView.OnSteinAnimEvent -= HandleOnSteinAnimEvent;
                switch (reward.chestType)
                {
                    case ChestType.Bronze:
                    case ChestType.Gold:                        
                        // Indices are rebuilt before SetContents so each item carries its display
                        // position.
                        reward.RefreshIndex();
                        rewardContainer.SetContents(reward.rewardItemList.ToArray());
                        rewardContainer.Reposition();
                        break;
                    case ChestType.Soul:
                        // 修改灵魂宝晶奖励内容，取出奖励将其放在0-4随机位置
                        item = reward.rewardItemList[0];
                        reward.rewardItemList.RemoveAt(0);
                        reward.rewardItemList.Insert(Random.Range(0, 5), item);
                        reward.RefreshIndex();
                        rewardContainer.SetContents(reward.rewardItemList.ToArray());
                        rewardContainer.Reposition();
                        break;
                }

                // Started only after the contents are set and repositioned, so the helper animates
                // the final layout.
                animHelper.Begin();
                break;
            default:
                break;
        }
    }

    private void HandleOnAllAnimComplete()
    {
        // Shows the cost and buttons, and tells the guide system that the chest result UI is fully
        // open.
        NGUITools.SetActive(controlRoot.gameObject, true);

        GuideSystem.GetInstance().HandleGuideEvent(
                GuideEventType.OnUIOpenComplete,
                new UIGuideEventData(this, SteinModuleId.TreasureChest,
                                    TreasureChestModule.UIID_CHEST));
    }
    
    private void HandleOnHeroItem(ChestRewardItem rewardData)
    {
        // The reward id is used as a hero table id here.
        HeroData heroData = GameHeroDataForm.GetInstance().GetData(rewardData.id);
        // Hides the chest skeleton and loads this hero's skeleton and body into the character
        // view.
        treasureChestScene.SetCharacter( heroData.heroBipId, heroData.heroModelId );

        // The mask and reward grid are hidden so the hero model and its panel are the only things
        // shown, until OnContinueAnim restores them.
        NGUITools.SetActive( maskSprite.gameObject, false );
        NGUITools.SetActive( rewardContainer.gameObject, false );

        // num greater than 0 means the hero was already owned and became soul stones, while 0
        // means a new hero.
        if ( rewardData.num > 0 )
        {
            NGUITools.SetActive(possessedHeroRoot.gameObject, true);
            //已拥有该英雄，获得xx个英雄灵魂
            heroToSoulStoneLable.text = string.Format((GameUILangDataForm.GetInstance() as GameLangDataForm).GetString(34003), 
                heroData.basicStar, rewardData.num);
        }
        else
        {
            NGUITools.SetActive(newHeroRoot.gameObject, true);
            //首次获得新英雄
            GuideSystem.GetInstance().Flag_Chest_HeroRoot = true;
            heroName.text = heroData.heroName;

            // For a new hero, the guide first receives a click on confirm_btn, then the UI-open
            // event, so a running guide can move on to this panel.
            GuideSystem.GetInstance().HandleGuideEvent(
                GuideEventType.GuideTargetClick,
                    new WidgetGuideEventData(this,
                    DynamicUIControlData.WidgetType.Button,
                    "confirm_btn"));

            GuideSystem.GetInstance().HandleGuideEvent(
                GuideEventType.OnUIOpenComplete,
                new UIGuideEventData(this, SteinModuleId.TreasureChest,
                                    TreasureChestModule.UIID_CHEST));
        }

    }
    #endregion

    #region Event
    /// <summary>
    /// Undoes HandleOnHeroItem: mask and grid return, both hero panels and the guide flag are
    /// cleared, the helper resumes, and the chest skeleton is shown again.
    /// </summary>
    protected void OnContinueAnim()
    {
        NGUITools.SetActive(maskSprite.gameObject, true);
        NGUITools.SetActive(rewardContainer.gameObject, true);
        NGUITools.SetActive(possessedHeroRoot.gameObject, false);
        NGUITools.SetActive(newHeroRoot.gameObject, false);
        GuideSystem.GetInstance().Flag_Chest_HeroRoot = false;

        animHelper.Continue();
        treasureChestScene.RevertToChest();

        //新手引导跟踪
        if(reward.chestType == ChestType.Bronze)
        {
            //首次抽取青铜宝箱确定新英雄按钮点击
            UserFootprintHelper.SetFootprint(UserFootprintType.FirstBronzeChestHeroConfirm);
        }
        if(reward.chestType == ChestType.Gold)
        {
            //首次抽取黄金宝箱确定新英雄按钮点击
            UserFootprintHelper.SetFootprint(UserFootprintType.FirstGoldChestHeroConfirm);
        }

    }

    protected void OnDrawAgain()
    {
        // The select UI is reopened and this one closed before buying; closing clears the draw
        // lock so that BuyChest is accepted.
        Module.ShowUI(TreasureChestModule.UIID_CHEST_SELECT);
        // The reward field survives Close, because OnClose does not clear it, so the switch below
        // still reads the previous result.
        Close(null);

        // Used only for the money check; BuyChest itself sends no price.
        int cost = 0;
        switch ( reward.chestType )
        {
            case ChestType.Bronze:
                if ( reward.rewardItemList.Count > 1 )
                {
                    cost = TreasureChestDataManager.GetInstance().BronzeChest.cost * 9;
                }
                else
                {
                    cost = TreasureChestDataManager.GetInstance().BronzeChest.cost;
                }

                // A free bronze draw skips the money check. Otherwise CheckMoney must pass with,
                // for example, 9 times the single cost for a ten-draw.
                if ( TreasureChestDataManager.GetInstance().BronzeChest.IsFree ||
                    AlertHelper.CheckMoney( MoneyType.Coin, cost ) )
                {
                    // Resends the same count as last time, so a ten-draw repeats as a ten-draw,
                    // with a free draw allowed only for a single.
                    TreasureChestDataManager.GetInstance().BuyChest( reward.chestType, (byte)reward.rewardItemList.Count );
                }
                break;
            case ChestType.Gold:
                if ( reward.rewardItemList.Count > 1 )
                {
                    cost = TreasureChestDataManager.GetInstance().GoldChest.cost * 9;
                }
                else
                {
                    cost = TreasureChestDataManager.GetInstance().GoldChest.cost;
                }

                if ( TreasureChestDataManager.GetInstance().GoldChest.IsFree ||
                    AlertHelper.CheckMoney( MoneyType.Gold, cost ) )
                {
                    TreasureChestDataManager.GetInstance().BuyChest( reward.chestType, (byte)reward.rewardItemList.Count );
                }
                break;
            case ChestType.Soul:
                cost = TreasureChestDataManager.GetInstance().SoulChest.cost;

                // Soul draws have no free path and always need enough gold for one draw.
                if ( AlertHelper.CheckMoney( MoneyType.Gold, cost ) )
                {                    
                    TreasureChestDataManager.GetInstance().BuyChest( reward.chestType, 1 );
                }
                break;
        }
    }

    /// <summary>
    /// 确认按钮，用于关闭宝箱界面
    /// </summary>
    protected void OnConfirm()
    {
        // The confirm click is reported to the guide before any state changes, so a guide step
        // waiting on confirm_btn can advance.
        GuideSystem.GetInstance().HandleGuideEvent(
                GuideEventType.GuideTargetClick,
                    new WidgetGuideEventData(this,
                    DynamicUIControlData.WidgetType.Button,
                    "confirm_btn"));

        //点击确认按钮
        GuideSystem.GetInstance().Flag_Chest_IsFinish++;
        // Flag_Chest_IsFinish rises by three in this method: once before the selection UI reopens,
        // once before closing, and once after closing.
        Module.ShowUI(TreasureChestModule.UIID_CHEST_SELECT);

        //新手引导跟踪
        if (reward.chestType == ChestType.Bronze)
        {
            //首次抽取青铜宝箱结果页面确定按钮点击
            UserFootprintHelper.SetFootprint(UserFootprintType.FirstBronzeChestResultConfirm);
        }
        if (reward.chestType == ChestType.Gold)
        {
            //首次抽取黄金宝箱结果页面确定按钮点击
            UserFootprintHelper.SetFootprint(UserFootprintType.FirstGoldChestResultConfirm);
        }

        //点击完确定按钮后
        GuideSystem.GetInstance().Flag_Chest_IsFinish++;
        // Closing here also clears the draw lock through OnClose, so a draw from the reopened
        // selection UI is accepted.
        Close(null);

        //关闭界面后
        GuideSystem.GetInstance().Flag_Chest_IsFinish++;
    }

    #endregion
}
