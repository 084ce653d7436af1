/*
 * Runs the first load into the game world after login. OnEnter opens the main-menu loading view
 * with a callback that sets a flag, and the next Update starts the game subsystems and sends the
 * join-game message. The callback given to that message opens chat and focus UI unless this is the
 * first-hero case, and starts the guide system. It then either preloads the guide battle or enters
 * the function-menu scene, whose completion changes the machine to SGameStateFuncMenu. Progress is
 * a weighted sum of data-init, prepare and scene-loading parts, pushed out through
 * OnProgressChange after every update.
 */
using System;

public class SClientStateFirstLoading : AClientMainStateBase, IProgressObject
{
    private enum ProgressPart
    {
        DataInit,
        Prepare,
        SceneLoading,
    }
    /// <summary>
    /// The three weights sum to 1.0, so with each part in 0..1 Progress also stays in 0..1; data
    /// init 1, prepare 1 and scene 0.5 give 0.2 + 0.2 + 0.3 = 0.7.
    /// </summary>
    private const float DATA_INIT_WEIGHT = 0.2f;
    private const float PREPARE_WEIGHT = 0.2f;
    private const float SCENE_LOADING_WEIGHT = 0.6f;
    private float _dataInitProgress;
    private float _sceneLoadingProgress;
    private float _prepareProgress;

    /// <summary>
    /// Set by the loading-UI open callback and cleared by StartInit, so the init work runs once,
    /// from the first Update after the view opens.
    /// </summary>
    private bool _canStartInit;
    /// <summary>
    /// Fractions in 0..1 for each guide-battle resource kind, combined by battleProgress and zeroed
    /// by ClearBattleProgress.
    /// </summary>
    private float bipPercent;
    private float bodypartPercent;
    private float effectPercent;
    private float soundPercent;
    private float scenePercent;
    private float doodadsPercent;
    private bool _resReady;

    /// <summary>
    /// Weights for battleProgress; they sum to 1.0, so a fully loaded guide battle fills the whole
    /// scene-loading part.
    /// </summary>
    private readonly float bipWeight = 0.1f;
    private readonly float bodypartWeight = 0.1f;
    private readonly float effectWeight = 0.2f;
    private readonly float soundWeight = 0.2f;
    private readonly float sceneWeight = 0.2f;
    private readonly float doodadsWeight = 0.2f;

    private SClientStateFirstLoading() { }
    private static SClientStateFirstLoading _instance = null;
    public static SClientStateFirstLoading GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SClientStateFirstLoading();
        }
        return _instance;
    }

    #region implement interface IStateSystemManager<SClientMainStateBase>

    public override bool PreEnterCheck(object param)
    {
        return true;
    }
    
    public override void Update(float deltaTime)
    {
        if (_canStartInit)
        {
            StartInit();
        }
    }

    /// <summary>
    /// Progress is zeroed before the view opens, and this object is handed over with the open
    /// command alongside OnLoadingUIOpened.
    /// </summary>
    public override void OnEnter(object param)
    {
        ResetProgress();
        
		SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,
            SteinModuleId.MainMenu,
            (int)UICommandMainMenu.OpenLoading, this, OnLoadingUIOpened));
        SimpleBgmManager.GetInstance().CrossFade(2);
    }

    /// <summary>
    /// Leaving closes the loading view, then removes the MainMenu module rather than only closing
    /// it, frees memory and records the first-completed-loading footprint.
    /// </summary>
    public override void OnExit(object param)
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close,
            SteinModuleId.MainMenu, (int)UICommandMainMenu.CloseLoading, null, null));
        SteinModuleManager.GetInstance().RemoveModule(SteinModuleId.MainMenu);

        SteinGeneralUtils.SteinFreeMem();

        UserFootprintHelper.SetFootprint(UserFootprintType.FirstCompleteFirstLoading);
    }

    /// <summary>
    /// A reset here closes the chat and focus panels using the same command ids that opened them,
    /// closes the scene UI and stops the hero guide listener. SClientStateBackToMainMenu then does
    /// the full teardown.
    /// </summary>
    public override void OnGameReset(string uid, byte userType, string token, string username)
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.FunctionMenu,
                (int)UIControlCoommandFunctionMenu.OpenChat, null, null));
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.FunctionMenu,
            (int)UIControlCoommandFunctionMenu.OpenFocus, null, null));
        SteinModuleManager.GetInstance().CallModule(new SceneUICommand(
    (int)SceneModuleCommand.Close, 0, null));
        GameRolePlayer.GetInstance().heroManager.StartGuideListner(false);
        SteinGameCore.GetInstance().GameMainStateMachine.ChangeState(typeof(SClientStateBackToMainMenu));
    }

    #endregion


    #region private
    /// <summary>
    /// Starts the eight managers that SClientStateBackToMainMenu.TerminateSubSystem later stops;
    /// GuideSystem comes first.
    /// </summary>
    private void StartGameSubSystem()
    {
        GuideSystem.GetInstance().Startup();
        SteinCharacterManager.GetInstance().Startup();
        SceneModule.GetInstance().Startup(null);
        GameBattleManager.GetInstance().Startup();
        GameEffectManager.GetInstance().Startup();
        GameShopManager.GetInstance().Startup();
        GameEmailManager.GetInstance().Startup();
        TreasureChestDataManager.GetInstance().Startup();
    }
    #endregion

    #region IProgressObject
    public event ProgressChangeDele OnProgressChange;
    public float Progress
    {
        get { return _dataInitProgress * DATA_INIT_WEIGHT + _sceneLoadingProgress * SCENE_LOADING_WEIGHT + _prepareProgress * PREPARE_WEIGHT; }
    }
    public void ResetProgress()
    {
        _dataInitProgress = 0;
        _sceneLoadingProgress = 0;
        _prepareProgress = 0;
    }
    private void InvokeProgressChange()
    {
        if (OnProgressChange != null)
        {
            OnProgressChange(Progress);
        }
    }
    /// <summary>
    /// Stores the part's value and always fires the event with the recombined total, even when the
    /// value is unchanged.
    /// </summary>
    private void UpdateProgress(ProgressPart type, float progress)
    {
        switch (type)
        {
            case ProgressPart.DataInit:
                _dataInitProgress = progress;
                break;
            case ProgressPart.Prepare:
                _prepareProgress = progress;
                break;
            case ProgressPart.SceneLoading:
                _sceneLoadingProgress = progress;
                break;
        }
        this.InvokeProgressChange();
    }

    private void OnLoadingUIOpened()
    {
        _canStartInit = true;
    }

    private void StartInit()
    {
        _canStartInit = false;
        StartGameSubSystem();
        PrepareBasicRes();
    }

    /// <summary>
    /// True only when exactly one hero is summoned and GameBattleManager.havaGuide is false. Both
    /// OnJoinGameMessage and PrepareFunctionMenu read it, to choose the UI and the load path.
    /// </summary>
    private bool isFirstLoading { get { return GameRolePlayer.GetInstance().heroManager.SummonedHeroNum == 1 && !GameBattleManager.GetInstance().havaGuide; } }

    private void OnJoinGameMessage()
    {
        //第一个英雄加入的时候不显示头像和聊天, 引导结束了再打开
        if (!isFirstLoading)
        {
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.FunctionMenu, (int)UIControlCoommandFunctionMenu.OpenChat, null, null));
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.FunctionMenu, (int)UIControlCoommandFunctionMenu.OpenFocus, null, null));
        }
        // Guide setup runs on every join, whether or not chat and focus were opened.
        GuideSystem.GetInstance().Init();
        GuideSystem.GetInstance().OnJoinGame();
        PrepareFunctionMenu();
    }

    private void PrepareFunctionMenu()
    {
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.HeroInfo,
            (int)CustomModuleCommandHeroInfo.OpenInBattle, null));
        // Prepare is marked complete, its 0.2 share, before the scene or battle load begins.
        UpdateProgress(ProgressPart.Prepare, 1);
        //第一关和判断是否是帐号里第一次过第一个副本 都需要加载战斗的资源
        if (isFirstLoading)
        {
            PrepareForFirstBattle();
        }
        else
        {
            SteinModuleManager.GetInstance().CallModule(new SceneUICommand(
                (int)SceneModuleCommand.Enter, 0, HandleOnSceneLoadEvent));
        }
    }

    //执行第一次战斗的资源准备
    private void PrepareForFirstBattle()
    {
        GameBattleManager.GetInstance().RefreshBattle(BattleType.Guide);
        GuideBattle guide = GameBattleManager.GetInstance().CurBattle as GuideBattle;
        // Subscribed before StartGuide so the per-resource events it starts go to
        // HandleresUpdateEvt.
        guide.resUpdateEvt += HandleresUpdateEvt;
        //这句被调用时候，每个模型加载都会触发一个HandleresUpdateEvt
        guide.StartGuide();
        ClearBattleProgress();
        // Doodad progress and scene completion arrive through SteinSceneViewObject's event instead
        // of a SceneUICommand callback.
        SteinSceneViewObject.GetInstance().OnSceneLoadEvent += HandleOnBattleSceneLoadEvent;
    }

    //场景，装饰物
    private void HandleOnBattleSceneLoadEvent(SceneEventType eventType, float progress)
    {
        switch (eventType)
        {
            case SceneEventType.LoadingUpdate:
                doodadsPercent = SteinSceneViewObject.GetInstance().DoodadsProgress;

                break;
            case SceneEventType.LoadComplete:
                SteinSceneViewObject.GetInstance().OnSceneLoadEvent -= HandleOnBattleSceneLoadEvent;
                break;
        }
        UpdateProgress(ProgressPart.SceneLoading, battleProgress);
    }

    private float battleProgress
    {
        get
        {
            return bipPercent * bipWeight + bodypartPercent * bodypartWeight
                + effectPercent * effectWeight + soundPercent * soundWeight
                + scenePercent * sceneWeight + doodadsPercent * doodadsWeight;
        }
    }

    private void ClearBattleProgress()
    {
        bipPercent = 0;
        bodypartPercent = 0;
        effectPercent = 0;
        soundPercent = 0;
        scenePercent = 0;
        doodadsPercent = 0;
    }

    /// <summary>
    /// Each resource kind reports num loaded out of count. Scene is set straight to 1 whatever the
    /// numbers, and other kinds only republish. For example, 3 of 12 effects gives 0.25, adding
    /// 0.05 to battleProgress. A count of 0 yields NaN or Infinity from float division, not an
    /// exception.
    /// </summary>
    private void HandleresUpdateEvt(BattleResNode type, int num, int count)
    {
        switch (type)
        {
            case BattleResNode.Bip:
                bipPercent = (float)num / (float)count;
                break;
            case BattleResNode.BodyPart:
                bodypartPercent = (float)num / (float)count;
                break;
            case BattleResNode.Effect:
                effectPercent = (float)num / (float)count;
                break;
            case BattleResNode.Sound:
                soundPercent = (float)num / (float)count;
                break;
            case BattleResNode.Scene:
                scenePercent = 1;
                break;
        }
        UpdateProgress(ProgressPart.SceneLoading, battleProgress);
    }

    /// <summary>
    /// Only LoadComplete clears SceneUIView's listeners and moves on; every other event type
    /// forwards its raw progress as the scene part, worth 0.6 of the bar.
    /// </summary>
    private void HandleOnSceneLoadEvent(SceneEventType eventType, float progress)
    {
        switch (eventType)
        {
			case SceneEventType.LoadComplete:
                SceneUIView.GetInstance().ClearEventListener();
				OnFuncMenuSceneReady();
			    break;
            default:
			    UpdateProgress(ProgressPart.SceneLoading, progress);
                break;
        }

    }

    private void OnFuncMenuSceneReady()
    {
        OnFuncMenuUIReady();
    }

    private void OnFuncMenuUIReady()
    {
        SteinGameCore.GetInstance().GameMainStateMachine.ChangeState(typeof(SGameStateFuncMenu));
        UnityEngine.Debug.Log("ChangeState SGameStateFuncMenu");
    }
    #endregion

    #region private prepare base res

    /// <summary>
    /// Calls straight through to completion; nothing is loaded here.
    /// </summary>
    protected void PrepareBasicRes()
    {
        OnFirstLoadingComplete();
    }
    
    private void OnFirstLoadingComplete()
    {
        _resReady = true;
        // OnJoinGameMessage, passed as the callback, drives the remaining steps; data init is
        // marked complete right after sending.
        GameLogic.GetInstance().SendJoinGameMessage(OnJoinGameMessage);
        UpdateProgress(ProgressPart.DataInit, 1);
    }

    #endregion

    #region 顶号和重连
    public override void OnDifferDeviceLogin()
    {
		// A login from another device resends join-game with no callback, so OnJoinGameMessage's
		// UI and load steps are not run again.
		GameLogic.GetInstance().SendJoinGameMessage(null);
    }
    #endregion
}
