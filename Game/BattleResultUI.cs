/*
 * Shows the end-of-battle result popup and moves the player on from it. The star and success
 * objects are found by name, and label, container and sprite widgets are caught as the UI
 * framework reports them. On open, the level, exp, coin, hero and goods lists are filled from the
 * current battle. An animation chain then runs: the star list pops from small to mid to normal
 * scale (only when canRestart is true), the reward background and rotate effect fade in, and after
 * the fade the container item animations start. Replay and back-to-main-menu both close the
 * window, clear the battle and hook a one-shot handler onto the main state machine that runs once
 * the function-menu loading state is left.
 */
using System.Collections.Generic;
using UnityEngine;

//! 战斗结果界面 

public class BattleResultUI : AStein2DUIBase
{
	#region class ComponentName

	/// <summary>
	/// Widget names that must match object names in the layout, because OnAutoWidgetAssebled
	/// switches on them and GetGameObjectInChildren looks them up.
	/// </summary>
	public class ComponentName
	{
		public const string Exp = "PlayerExp";							//顿时值
		public const string LV = "PlayerLevel";							//等级
		public const string Coin = "PlayerGoldIncrease";				//金币

		public const string HeroContainer = "playerlist";				//英雄列表
		public const string GoodsContainer = "goods_container";         //物品容器
		public const string BattleResultItem = "player_item_jiesuan";	//单条结果信息

		public const string BattleResultGoodsItem = "battle_result_goods_item"; //英雄的战报信息框

		/// <summary>
		/// Prefix only; ManualAssembleUI appends 1 to 3, giving bigStart_1, bigStart_2 and
		/// bigStart_3.
		/// </summary>
		public const string StarObj = "bigStart_";
		public const string SuccessSprite = "success_sprite";
		public const string LevelTitle = "PlayerLevelLable";		
		public const string ExpTitle = "PlayerExpLable";				
		public const string Replay = "btn_replay";
        public const string StarList = "star_list";

        public const string RotateEffect = "rotate_effect";
        public const string MyRewardBg = "value_reward_gb";
	}

	#endregion

	/// <summary>
	/// Star pop scales: the list starts at 0.4, tweens to 1.4 in 0.1s, then settles back to 1 in
	/// 0.02s.
	/// </summary>
	private const float starSmallScale = 0.4f; 
    private const float starMidScale = 1.4f; 

	#region member

	private SUIFactoryContainer _goodsContainer;  
	private SUIFactoryContainer _heroContainer;  

	private GameObject successObj;
	private UIButton _replayBtn;//再来一次
    private UISprite _rotateEffect;
    private UISprite _myRewardBg;

    /// <summary>
    /// Holds the three star objects in order, so index i is star i+1; ShowSuccess relies on this to
    /// hide stars from the earned count upward.
    /// </summary>
    private List<GameObject> starList = new List<GameObject>();

	/// <summary>
	/// Saved in BackToMainMenu before ClearBattle, because the battle is gone by the time
	/// StateChangeDele_BackToMainMenu reads them.
	/// </summary>
	private BattleType _tempBattleType;
	private int _tempPlotId;

	private UILabel playerLevel;
	private UILabel playerExpIncrease;
	private UILabel goldIncrease;

	SteinTimer timer;

    GameObject _starList;
    #endregion

    #region properity

    private BattleResultModule Module
	{
		get
		{
			return _module as BattleResultModule;
		}
	}

	public override SteinUILayer ownerLayer
	{
		get
		{
			return SteinUILayer.SecondPopup;
		}
	}

	public override float Thickness
	{
		get
		{ 
			return 10;
		}
	}

	#endregion

	/// <summary>
	/// Finds the three stars in order 1..3 so that starList indices line up with the star count
	/// compared in ShowSuccess.
	/// </summary>
	protected override void ManualAssembleUI()
	{
        successObj = GetGameObjectInChildren(ComponentName.SuccessSprite);
		for (int i = 0; i < 3; i++)
		{	 
			GameObject star = GetGameObjectInChildren(ComponentName.StarObj + (i + 1).ToString());
			starList.Add(star);
		}

        _replayBtn = GetGameObjectInChildren(ComponentName.Replay).GetComponent<UIButton>();

        _starList = GetGameObjectInChildren(ComponentName.StarList);
	}    

	/// <summary>
	/// Called once per widget; matches it by GameObject name and ignores names not listed. Each
	/// container gets its item prefab here, with BattleResultGoodsItem or BattleResultHeroItem
	/// ensured on it, and OnOpen needs every one of these fields set before it runs.
	/// </summary>
	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType, widget);

		switch (widgetType)
		{			 
			case DynamicUIControlData.WidgetType.Lable:
				var labelWidget = widget as SUILableWidget;
				switch (labelWidget.lable.name)
				{
					case ComponentName.Exp:
						playerExpIncrease = labelWidget.lable;
						break;
					case ComponentName.Coin:
						goldIncrease = labelWidget.lable;
						break;
					case ComponentName.LV:
						playerLevel = labelWidget.lable;
						break;    
				}
				break; 
				 
			case DynamicUIControlData.WidgetType.Container:
				var containerWidget = widget as SUIContainerWidget;
				switch (containerWidget.container.name)
				{
					case ComponentName.GoodsContainer:
						_goodsContainer = containerWidget.container;
						_goodsContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<BattleResultGoodsItem>(LoadGameObject("battle_result_goods_item")));

						break;
					case ComponentName.HeroContainer:
						_heroContainer = containerWidget.container;
						_heroContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<BattleResultHeroItem>(LoadGameObject("player_item_jiesuan"))); 

						break;  
				}
				break;

            case DynamicUIControlData.WidgetType.Sprite:
                var spirteWidget = widget as SUISpriteWidget;
                switch (spirteWidget.sprite.name)
                {
                    case ComponentName.RotateEffect:
                        _rotateEffect = spirteWidget.sprite;
                        break;
                    case ComponentName.MyRewardBg:
                        _myRewardBg = spirteWidget.sprite;
                        break;
                }
                break;
		}
	}

	protected override void InitUI()
	{ 
	}

	/// <summary>
	/// Order matters here: the containers must be filled before PrepareAnimation prepares their
	/// items, and PrepareAnimation must zero the alphas before the star or fade tweens start.
	/// Without canRestart, the star pop is skipped and the fade starts at once.
	/// </summary>
	public override void OnOpen(object param)
	{ 
		base.OnOpen(param);
		playerLevel.text = GameRolePlayer.GetInstance().level.ToString();

        AGameBattle curBattle = GameBattleManager.GetInstance().CurBattle;
        playerExpIncrease.text = "+" + curBattle.battleResult.battleExp.ToString();
        goldIncrease.text = "+" + curBattle.battleResult.coin.ToString();

        ShowSuccess(curBattle.battleResult.canRestart);

        _heroContainer.SetContents(GameBattleManager.GetInstance().CurBattle.GetChallenger.ToArray());
        _goodsContainer.SetContents(curBattle.battleResult.GoodsList.ToArray());
        _goodsContainer.Reposition();

        PrepareAnimation();
        if (curBattle.battleResult.canRestart)
        { 
			// Starting at the small scale makes the tween to 1.4 and back to 1 read as a pop.
			_starList.transform.localScale = new Vector3(starSmallScale, starSmallScale, starSmallScale);
            StarFromSmallToBig();
        }
        else
        { 
            StarFromBigToNormalFinished(); 
        }
		ShowBestRank();		
        // CanShowLevelUpUI is set to true only for this one TryShowLevelUpUI call, then set back
        // to false.
        GameRolePlayer.GetInstance().CanShowLevelUpUI = true;
        GameRolePlayer.GetInstance().TryShowLevelUpUI();
        GameRolePlayer.GetInstance().CanShowLevelUpUI = false; 

		// Only chapter 1, plots 1 to 5 record an open footprint, each with its own type; other
		// plots record nothing.
		PVEBattle pveBattle = GameBattleManager.GetInstance().CurBattle as PVEBattle;
		if (pveBattle != null)
		{
			if (pveBattle.BattlePlot.chapterId == 1 && pveBattle.BattlePlot.plotId == 1)
			{
				UserFootprintHelper.SetFootprint(UserFootprintType.FirstPlot1BattleResultOpen);
			}
			if (pveBattle.BattlePlot.chapterId == 1 && pveBattle.BattlePlot.plotId == 2)
			{
				UserFootprintHelper.SetFootprint(UserFootprintType.FirstPlot2BattleResultOpen);
			}
			if (pveBattle.BattlePlot.chapterId == 1 && pveBattle.BattlePlot.plotId == 3)
			{
				UserFootprintHelper.SetFootprint(UserFootprintType.FirstPlot3BattleResultOpen);
			}
			if (pveBattle.BattlePlot.chapterId == 1 && pveBattle.BattlePlot.plotId == 4)
			{
				UserFootprintHelper.SetFootprint(UserFootprintType.FirstPlot4BattleResultOpen);
			}
			if (pveBattle.BattlePlot.chapterId == 1 && pveBattle.BattlePlot.plotId == 5)
			{
				UserFootprintHelper.SetFootprint(UserFootprintType.FirstPlot5BattleResultOpen);
			}
		}
    }

	public override void OnOpenComplete(object param)
	{
		base.OnOpenComplete(param);
		GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(this, SteinModuleId.CombatResult, 0));
	}

    /// <summary>
    /// With showStar true, the replay button and stars show and the success sprite hides; with
    /// false, the reverse. Stars past the earned count are then hidden: star = 2 hides only
    /// starList[2], star = 0 hides all three, and star ≥ 3 hides none.
    /// </summary>
    void ShowSuccess(bool showStar)
    {
        NGUITools.SetActive(_replayBtn.gameObject, showStar);
        
        NGUITools.SetActive(successObj, !showStar); 
        foreach (var item in starList)
        {
            NGUITools.SetActive(item, showStar);
        }
        if (showStar)
        {
            AGameBattle curBattle = GameBattleManager.GetInstance().CurBattle;
            for (int i = curBattle.battleResult.star; i < 3; i++)
            {
                NGUITools.SetActive(starList[i], false);
            }
        }
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
    }

	/// <summary>
	/// Removing the handler before adding it keeps it registered once even if this runs twice.
	/// </summary>
	protected void ReplayBattle()
	{
		this.Close(null);
		GameBattleManager.GetInstance().ClearBattle();
		SteinGameCore.GetInstance().GameMainStateMachine.StateChangeEvent -= StateChangeDele_ReplayBattle;
		SteinGameCore.GetInstance().GameMainStateMachine.StateChangeEvent += StateChangeDele_ReplayBattle;
    }

	/// <summary>
	/// Fires on every state change but acts only when the old state was
	/// SClientStateFunctionMenuLoading, then unsubscribes so it runs once. It pops two popup-stack
	/// entries without opening them, then opens the plot info screen with the current plot's loop
	/// data.
	/// </summary>
	public void StateChangeDele_ReplayBattle(SState<SteinGameCore> oldState, SState<SteinGameCore> newState, SteinGameCore stateOwer)
	{
		if (oldState is SClientStateFunctionMenuLoading)
		{ 
			SteinGameCore.GetInstance().GameMainStateMachine.StateChangeEvent -= StateChangeDele_ReplayBattle;

			LoopPlotData loop = GameChapterManager.GetInstance().GetLoopPlotData(GameChapterManager.GetInstance().currentPlotId);
            PopupUIStack.GetInstance().PopWithoutOpen();
            PopupUIStack.GetInstance().PopWithoutOpen(); 

			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Chapter, (int)ChapterModule.UIID_Chapter.PlotInfoUI, loop));
		}
    }

	/// <summary>
	/// Only chapter 1 plots 1 and 2 record a continue footprint. The guide system is told
	/// "btn_next" was clicked, and the item animations stop before the window closes.
	/// </summary>
	protected void BackToMainMenu()
	{
		PVEBattle pveBattle = GameBattleManager.GetInstance().CurBattle as PVEBattle;
		if (pveBattle != null)
		{
			if (pveBattle.BattlePlot.chapterId == 1 && pveBattle.BattlePlot.plotId == 1)
			{
				UserFootprintHelper.SetFootprint(UserFootprintType.FirstPlot1BattleResultContinue);
			}
			if (pveBattle.BattlePlot.chapterId == 1 && pveBattle.BattlePlot.plotId == 2)
			{
				UserFootprintHelper.SetFootprint(UserFootprintType.FirstPlot2BattleResultContinue);
			}
		}

		GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "btn_next"));

		StopAnimation();
        this.Close(null);
		_tempBattleType = GameBattleManager.GetInstance().CurBattle.battleType;
		_tempPlotId = GameChapterManager.GetInstance().currentPlotId;
		GameBattleManager.GetInstance().ClearBattle();
		SteinGameCore.GetInstance().GameMainStateMachine.StateChangeEvent -= StateChangeDele_BackToMainMenu;
		SteinGameCore.GetInstance().GameMainStateMachine.StateChangeEvent += StateChangeDele_BackToMainMenu;
    }

	/// <summary>
	/// Same one-shot pattern as the replay handler; it hands the saved battle type and plot id to
	/// Module.BackToMenu.
	/// </summary>
	public void StateChangeDele_BackToMainMenu(SState<SteinGameCore> oldState, SState<SteinGameCore> newState, SteinGameCore stateOwer)
	{
		if (oldState is SClientStateFunctionMenuLoading)
		{ 
			SteinGameCore.GetInstance().GameMainStateMachine.StateChangeEvent -= StateChangeDele_BackToMainMenu;

            Module.BackToMenu(_tempBattleType, _tempPlotId);
        }
    }

	/// <summary>
	/// Acts only on a won NormalPVP battle, and opens arena screen 2 when myBestRank is below
	/// oldRank, for example 30 against 50.
	/// </summary>
	private void ShowBestRank()
	{
		if (GameBattleManager.GetInstance().CurBattle.battleType != BattleType.NormalPVP)
		{
			return;
		} 


		if (PVPManager.GetInstance().winFlag)
		{
			if (ArenaDataManager.GetInstance().myBestRank < ArenaDataManager.GetInstance().oldRank)
			{
				SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Arena, 2, null));
			}
		} 
	}

	/// <summary>
	/// Any timer event other than TimeUp is ignored.
	/// </summary>
	private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
	{
		if (eventType == SteinTimerEvent.TimeUp)
		{
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Arena, 2, null));
		} 
	}

    /// <summary>
    /// Created lazily on the first open and reused afterwards; the hero helper's completion event
    /// is subscribed only at creation, so reopening never adds it twice.
    /// </summary>
    ContainerAnimHelper _goodsAnimHelper;
    ContainerAnimHelper _heroAnimHelper;

    /// <summary>
    /// Alphas go to 0 so both fades start from invisible. Each open resets the helpers and then
    /// prepares the items now in the containers.
    /// </summary>
    void PrepareAnimation()
    {
        _myRewardBg.alpha = 0;
        _rotateEffect.alpha = 0;

        if (_goodsAnimHelper == null)
        {
            _goodsAnimHelper = new ContainerAnimHelper(_goodsContainer);
        }

        if (_heroAnimHelper == null)
        {
            _heroAnimHelper = new ContainerAnimHelper(_heroContainer);

            _heroAnimHelper.itemAnimCompleteEvt += HandleOnItemAnimComplete;
        }

        _goodsAnimHelper.Reset();
        _heroAnimHelper.Reset();

        _goodsAnimHelper.PrepareItem();
        _heroAnimHelper.PrepareItem();
    }

    /// <summary>
    /// Marks a hero item to run its exp animation once its entry animation has finished; non-hero
    /// items are ignored.
    /// </summary>
    void HandleOnItemAnimComplete(ASUIItemBase item)
    {
        BattleResultHeroItem info = item as BattleResultHeroItem;
        if (info != null)
        {
            info.expAnimFlag = true;
        }
    }

    void StopAnimation()
    {
        _heroAnimHelper.Stop();
        _goodsAnimHelper.Stop();
    }

    /// <summary>
    /// The last argument to EventDelegate.Add removes each callback after it fires, so reopening
    /// the window does not stack up calls on the tweens.
    /// </summary>
    void StarFromSmallToBig()
    { 
        TweenScale et = TweenScale.Begin(_starList, 0.1f, new Vector3(starMidScale, starMidScale, starMidScale));
        EventDelegate.Add(et.onFinished, StarFromSmallToBigFinished, true);
    } 
    void StarFromSmallToBigFinished()
    { 
        TweenScale et = TweenScale.Begin(_starList, 0.02f, Vector3.one);
        EventDelegate.Add(et.onFinished, StarFromBigToNormalFinished, true);
    }

    /// <summary>
    /// Both fade to alpha 1 over 0.3s, but only the reward background's fade triggers
    /// AlphaFinished.
    /// </summary>
    void StarFromBigToNormalFinished()
    {
        TweenAlpha et = TweenAlpha.Begin(_myRewardBg.gameObject, 0.3f, 1);
        EventDelegate.Add(et.onFinished, AlphaFinished, true);

        TweenAlpha.Begin(_rotateEffect.gameObject, 0.3f, 1);
    }

    void AlphaFinished()
    {
        _goodsAnimHelper.Begin();
        _heroAnimHelper.Begin();
    }
}
