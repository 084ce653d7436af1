/*
 * Loading state that enters the function-menu scene. OnEnter resets progress and opens the
 * SceneLoading view with a callback that sets a flag, and the next Update sends the scene-enter
 * command. Scene progress is forwarded as the whole bar. On completion it opens chat and focus,
 * changes to SGameStateFuncMenu and calls GuideSystem.OnLoadingEvt(false).
 */
using System;

public class SClientStateFunctionMenuLoading : AClientMainStateBase, IProgressObject
{
    private enum ProgressPart
    {
        SceneLoading,
    }
    /// <summary>
    /// A weight of 1 makes Progress equal to the scene-loading value itself.
    /// </summary>
    private const float SCENE_LOADING_WEIGHT = 1;
    private float _sceneLoadingProgress;

    /// <summary>
    /// Raised by OnLoadingUIOpened and cleared by StartInit, so the scene-enter command goes out
    /// once, from Update.
    /// </summary>
    private bool _canStartInit;

    private SClientStateFunctionMenuLoading() { }
    private static SClientStateFunctionMenuLoading _instance = null;
    public static SClientStateFunctionMenuLoading GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SClientStateFunctionMenuLoading();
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

    public override void OnEnter(object param)
    {
        ResetProgress();
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,
            SteinModuleId.SceneLoading, 0, this, OnLoadingUIOpened));
        SimpleBgmManager.GetInstance().CrossFade(2);
    }

    /// <summary>
    /// Only closes the SceneLoading view; unlike SClientStateFirstLoading, the module is not
    /// removed.
    /// </summary>
    public override void OnExit(object param)
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close,
            SteinModuleId.SceneLoading, 0, null, null));
    }

    /// <summary>
    /// Same reset steps as SClientStateFirstLoading: close chat, focus and scene UI, stop the hero
    /// guide listener, then hand off to SClientStateBackToMainMenu for teardown.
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

    #region IProgressObject
    public event ProgressChangeDele OnProgressChange;
    public float Progress
    {
        get { return _sceneLoadingProgress * SCENE_LOADING_WEIGHT; }
    }
    public void ResetProgress()
    {
        _sceneLoadingProgress = 0;
    }
    private void InvokeProgressChange()
    {
        if (OnProgressChange != null)
        {
            OnProgressChange(Progress);
        }
    }
    /// <summary>
    /// Only one part exists, so the switch just stores the value before the event fires with the
    /// new total.
    /// </summary>
    private void UpdateProgress(ProgressPart type, float progress)
    {
        switch (type)
        {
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
        SteinModuleManager.GetInstance().CallModule(new SceneUICommand(
            (int)SceneModuleCommand.Enter, 0, HandleOnSceneLoadEvent));
    }

    private void HandleOnSceneLoadEvent(SceneEventType eventType, float progress)
    {
        switch (eventType)
        {
            case SceneEventType.LoadComplete:
				// Chat and focus are opened here with no first-hero check, unlike
				// SClientStateFirstLoading.
				SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.FunctionMenu, (int)UIControlCoommandFunctionMenu.OpenChat, null, null));
				SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.FunctionMenu, (int)UIControlCoommandFunctionMenu.OpenFocus, null, null));
                OnFuncMenuSceneReady();
                // The guide call comes after the state change has been requested.
                GuideSystem.GetInstance().OnLoadingEvt(false);//进入aoi场景主界面后，调用此接口。
                break;
            // Any event that is not LoadComplete carries the scene's own progress, which becomes
            // the whole bar; 0.4 from the scene reads as Progress 0.4.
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
    }
    #endregion


    public override void OnDifferDeviceLogin()
    {
        // Resends join-game with no callback and stays in this state.
        GameLogic.GetInstance().SendJoinGameMessage(null);
    }
}
