/*
 * Runs the tutorial guides as a single shared instance. Init builds one GuideObject per GuideData
 * whose level range fits the player and subscribes to level, quest, function-state and battle
 * events; each event becomes a SwitchGuideData passed to OnSwitchGuideEvent, which arms a guide by
 * placing it alone in guideList. HandleGuideEvent offers UI and step events first to the running
 * guide and, if it declines, starts the first armed guide that accepts them. Completion comes back
 * through HandleOnGuideComplete, and a guide deferred during the gold-chest guide waits in
 * _switchStatckObj until that guide finishes.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 引导管理器
/// 
/// 目前引导内容包括：抽卡、上阵、升阶、升级、攻击技、战斗(开启精英副本，首次进入副本，自动战斗，普通技释放，新兵降临)
/// 代码框架：由一个个独立的引导单元组成，每个引导单元包含多个引导步骤；
/// 引导单元触发条件(如打开特定界面，事件回调，攻防态势变化等)判断在引导管理器集中处理，自动匹配可执行的引导单元，通知该引导单元执行特定的引导步骤；
/// 内容配置：具体引导内容由配置文件写入，单元规则简单明了。
/// </summary>
public class GuideSystem
{
    /// <summary>
    /// These ids pair with the public Flag_ fields declared further down; none of them is read in
    /// this class.
    /// </summary>
    public const int FlagId_ChestBronze_HeadLooked = 1;     // 是否主角将头转动方向青铜宝箱；每次战斗开始前刷新；
    public const int FlagId_ChestGold_HeadLooked = 2;       // 是否主角将头转动方向金币宝箱；每次战斗开始前刷新；
    public const int FlagId_Chest_HeroRoot = 3;             // 主角上的光效挂点；每次战斗开始前刷新；
    public const int FlagId_Chest_IsFinish = 4;             // 宝箱引导是否完成；宝箱引导完成前，记录完成；引导完成后接着引导英雄招募，使用这个标志位做为检测点；
    public const int FlagId_IsLoading = 5;                  // 检测Loading场景是否还在
    public const int FlagId_Equip = 6;                      // 装备引导阶段，改装备引导为多引导；每个阶段走不同的配置；
    public const int FlagId_WayToGet = 7;                   // 阶段引导阶段；改阶段引导为多引导；每个阶段走不同的配置；

    bool _isInit;                       // 新手引导管理器是否执行了初始化函数，初始化并非是初始化单例类。【单例类的初始化】
    GuideObject _curGuide;               // 当前正在执行的引导；单步骤执行引导；
    /// <summary>
    /// Holds at most one deferred guide; OnGuideComplete_SwitchStack arms it when the gold-chest
    /// guide completes, then empties the slot.
    /// </summary>
    GuideObject _switchStatckObj = null;  // 引导SwitchStack操作对象；

    public bool CanClickRightMenu = true;
    Dictionary<int, GuideObject> _guideDB = new Dictionary<int, GuideObject>();
    /// <summary>
    /// Guides armed to start. Every write clears the list and adds one guide, so it holds at most
    /// one, and HandleGuideEvent searches it for a guide that accepts an event.
    /// </summary>
    protected List<GuideObject> guideList = new List<GuideObject>();

    #region 静态字段

    public static bool IsOpened_Menu = false;       // 是否打开了功能菜单界面；OnCloseUI中，为了判断菜单是否已打开；但是在打开一个界面关闭另一个界面时，为了屏蔽另一个界面的关闭从而影响到当前界面的关闭的引导触发，使用这个值来当作关闭界面为Menu的检测值；
    public static EnterFunctionMenuGuideEventData EnterMenuData;    // 打开菜单进入时的数据；


    #endregion


    /// <summary>
    /// The constructor resets the static menu state and the battle-button flags but builds no
    /// guides; Init does that.
    /// </summary>
    private GuideSystem()
    {
        _isInit = false;
        InItData();
    }

    private static GuideSystem _instance = null;
    public static GuideSystem GetInstance()
    {
        if (null == _instance)
        {
            _instance = new GuideSystem();
        }
        return _instance;
    }


    private void SetListner()
    {
        // Removing the quest and function-state handlers before adding them keeps one subscription
        // each if this runs again. Battle guide events are registered under both the false and the
        // true flag of AddBattleGuideEvt.
        GameRolePlayer.GetInstance().OnLevelChange += HandleOnLevelChange;
        QuestList.GetInstance().OnGoalsUpdate -= OnGoalsUpdateHandler;
        QuestList.GetInstance().OnGoalsUpdate += OnGoalsUpdateHandler;
        FunctionStateManager.GetInstance().OnFunctionStateUpdate -= HandleOnFunctionStateUpdate;
        FunctionStateManager.GetInstance().OnFunctionStateUpdate += HandleOnFunctionStateUpdate;
        GameBattleManager.GetInstance().AddBattleGuideEvt(OnBattleGuideDelegate, false);
        GameBattleManager.GetInstance().AddBattleGuideEvt(OnBattleGuideDelegate, true);
    }

    /// <summary>
    /// 是否完成初始化
    /// </summary>
    public bool IsInit
    {
        get
        {
            return _isInit;
        }
    }


    /// <summary>
    /// SteinGame 初始化时调用 GuideSystem初始化函数：引导内容数据初始化，处理;
    /// </summary>
    public void Startup()
    {

    }

    /// <summary>
    /// // 在GuideObject中调用这里；GuideObject自身的初始化函数，放在 Terminate() 中处理了；
    /// </summary>
    public void Terminate()
    {
        // Resets both one-time flags so Init and OnLoadIntoMainSence run fully again, closes the
        // running guide and drops every guide definition.
        _isInit = false; _isFirstLoadOk = false;
        CloseCurGuide();
        _guideDB.Clear();
        GameRolePlayer.GetInstance().OnLevelChange -= HandleOnLevelChange;
        QuestList.GetInstance().OnGoalsUpdate -= OnGoalsUpdateHandler;
        FunctionStateManager.GetInstance().OnFunctionStateUpdate -= HandleOnFunctionStateUpdate;
        GameBattleManager.GetInstance().AddBattleGuideEvt(OnBattleGuideDelegate, false);
    }

    /// <summary>
    /// // 调用的时机
    /// 已选择角色此时已对应选角色的 数据 prepare ready 和 OnLoadDynamicDataCompleted ok，是加载完数据表进入游戏；
    /// </summary>
    public void Init()
    {
        // A second call does nothing until Terminate resets _isInit. Flags are reset before guides
        // are built, and listeners are attached last, after _guideDB is filled, because the
        // handlers read _guideDB.
        if (_isInit) return;
        InitGuideFlag();
        SetupGuides(GuideStepDataForm.GetInstance().GetAllGuideData());
        SetListner();
        _isInit = true;
    }

    protected void SetupGuides(GuideData[] guids)
    {
        // Rebuilds from scratch and skips guides outside the player's current level range; raising
        // the level later only removes guides, so a skipped one never appears until Init runs
        // again.
        _guideDB.Clear();
        foreach (GuideData guideData in guids)
        {
            // 是否是合法的引导等级
            if (!IsGuideLevelValid(guideData)) continue;

            GuideObject obj = new GuideObject();
            obj.Setup(guideData);
            obj.Startup();
            // Dictionary.Add throws ArgumentException if two GuideData entries produce the same
            // Id.
            _guideDB.Add(obj.Id, obj);
        }
    }
    protected bool IsGuideLevelValid(GuideData guideData)
    {
        // Both bounds are inclusive: with minLevel 5 and maxLevel 10, levels 5 through 10 pass and
        // 11 fails.
        return ((GameRolePlayer.GetInstance().level >= guideData.minLevel) && (GameRolePlayer.GetInstance().level <= guideData.maxLevel));
    }
    void HandleOnLevelChange(int curValue)
    {
        // 检测集合中当前的数据对象，是否是合法的引导等级，从数据库中取掉不合适的数据；
        List<int> guids = new List<int>();
        // Ids are gathered first and removed in a second loop, because removing from a Dictionary
        // while enumerating its Values throws InvalidOperationException. Each removed guide gets
        // OnComplete first, and the level is read again from GameRolePlayer rather than taken from
        // curValue.
        foreach (GuideObject obj in _guideDB.Values)
        {
            if (null != obj && !IsGuideLevelValid(obj.Data))
            {
                guids.Add(obj.Id);
            }
        }
        foreach (int guid in guids)
        {
            if (_guideDB.ContainsKey(guid))
            {
                GuideObject obj = _guideDB[guid];
                obj.OnComplete();
                _guideDB.Remove(obj.Id);
            }
        }
    }

    /// <summary>
    /// 当前正在执行的引导；单步骤执行引导；
    /// </summary>
    public GuideObject CurGuide
    {
        get { return _curGuide; }
    }
    void HandleOnGuideComplete(int evt, GuideObject gObj)
    {
        // 对完成引导操作的合法检测
        if (_curGuide != null && gObj != null && _curGuide.Id != gObj.Id) return;

        // A completion from a guide other than the running one has already returned above;
        // otherwise the running guide is closed, and finishing the gold-chest guide arms any guide
        // deferred by OnPush_SwitchStack.
        CloseCurGuide();

        if (gObj.Id == GuideId.Chest_Gold)
        {
            OnGuideComplete_SwitchStack();
        }
    }
    public bool IsOpenGuide(int id)
    {
        // Reports whether a guide with this id is armed in guideList, not whether it is the
        // running guide.
        GuideObject obj = null;
        foreach (GuideObject o in guideList)
        {
            if (o.Id == id)
            {
                obj = o; break;
            }
        }
        return (null != obj);
    }
    public void CloseCurGuide()
    {
        if (null != _curGuide)
        {
            // The current step is closed before Terminate, and the guide leaves guideList so
            // HandleGuideEvent cannot start it again.
            _curGuide.CloseCurStep();
            _curGuide.Terminate();
            guideList.Remove(_curGuide);
            _curGuide = null;
        }
    }
    public void CloseGuide(int id)
    {
        // Does nothing unless id matches the running guide.
        if (null != _curGuide && _curGuide.Id == id) CloseCurGuide();
    }


    #region 操作GuideList

    // 切换引导事件检测 --- 需要检测是否需要切换引导；
    public void OnSwitchGuideEvent(AGuideEventData param)
    {
        // If the running guide itself accepts the switch trigger, nothing changes. Otherwise the
        // first guide in _guideDB that accepts it is picked, and Dictionary enumeration order
        // decides among several. A pick equal to the running guide is left alone; the plot-focus
        // guide arriving during the gold-chest guide is deferred; any other pick closes the
        // running guide and becomes the only armed guide.
        GuideObject obj = null;
        // 检测当前引导与之前的引导CheckData配置是否相同 --- 如果是相同的引导ID且条件可创发，则不对引导切换；
        if (_curGuide != null && _curGuide.DoTriggerCheck(GuideEventType.SwitchGuide, param))
        {
            // 空操作
        }
        else
        {
            foreach (GuideObject go in _guideDB.Values)
            {
                if (go.DoTriggerCheck(GuideEventType.SwitchGuide, param))
                {
                    obj = go; break;
                }
            }
            if (obj != null)
            {
                if (_curGuide != null && obj.Id == _curGuide.Id)
                {
                    // 空操作
                }
                // 因为引导切换，当时网络未返回，引导定位依赖开启的界面未开启，所以需要等这个引导结束后，再接着引导界面；
                else if (obj.Id == GuideId.Chapter_FocuseCurPlot
                    && _curGuide != null && _curGuide.Id == GuideId.Chest_Gold)
                {
                    // Returns early, so the gold-chest guide keeps running and the immediate-guide
                    // step below is skipped.
                    OnPush_SwitchStack(obj);
                    return;
                }
                else
                {
                    CloseCurGuide();
                    guideList.Clear(); guideList.Add(obj);
                }
            }
        }

        // 执行一个属性立即可创发的引导，所谓的立即触发：不会关闭当前引导，新的引导显示到最顶层上；
        if(guideList.Count > 0) SpecialProcess_ImmediatelyGuide(param, obj);
    }

    public void Test_OpenGuide(int id)
    {
        // Arms the guide with this id directly, without any trigger check; an unknown id leaves
        // guideList unchanged.
        if (_guideDB.ContainsKey(id))
        {
            guideList.Clear(); guideList.Add(_guideDB[id]);
        }
    }

    private void SpecialProcess_ImmediatelyGuide(AGuideEventData param, GuideObject openGuide)
    {
        // Only SwitchGuideData triggers this. When no popup is stacked, or no UI sits above the
        // main layer, it re-sends the menu-entry event if the game is in the function-menu state,
        // or otherwise advances a story guide, so a newly armed guide can start without waiting
        // for another UI event. openGuide is null when no new guide was picked, and then only the
        // menu branch can fire.
        SwitchGuideData data = param as SwitchGuideData;
        if (null == data) return;

        // 检测当前界面的底部为mainUI（这里默认当前界面已关闭）
        bool isExistUI_HeightMain = (!SteinGUIManager.GetInstance().IsHaveUI_HeightMain(SteinUILayer.Main));
        // 检测navigate_stack栈中界面个数，如果栈中有大于0的界面，则当前栈顶层界面为Menu界面
        if (PopupUIStack.GetInstance().Count <= 0 || isExistUI_HeightMain)
        {
            if (SteinGameCore.GetInstance().GameMainStateMachine.currentState is SGameStateFuncMenu)
            {
                GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.EnterFunctionMenu, EnterMenuData);
            }
            else // 不是菜单界面，是其它界面或引导处理；
            {
                if (null != openGuide && openGuide.IsStoryGuide)
                {
                    GetInstance().HandleGuideEvent(GuideEventType.NextStepStory, null);
                }
            }
        }
    }


    /// <summary>
    /// Returns the armed guide whose Id equals guide.Id, or null if none matches.
    /// </summary>
    private GuideObject FindSameGuideFromActivityList(GuideObject guide)
    {
        GuideObject obj = null;
        foreach (GuideObject go in guideList)
        {
            if (go.Id == guide.Id)
            {
                obj = go; break;
            }
        }
        return obj;
    }


    #endregion



    #region 通知GuideSystem触发引导的数据接口
    // 引导名字没有取好，其实这就是一个引导触发条件检测的过程；
    // 1）所有的事件驱动，均是先走一层Switch检测；
    // 2）如果触发Switch检测成功则直接开启引导单元；
    // 3）如果触发Switch检测失败，则走Event检测；
    // 4）Event触发开始一个引导单元的执行；
    #region SwitchGuide
    void OnPush_SwitchStack(GuideObject obj)
    {
        // Only one guide can wait: a later push replaces an earlier one, and null is ignored.
        if (null == obj) return;
        _switchStatckObj = obj;
    }
    /// <summary>
    /// Looks at the waiting guide without emptying the slot.
    /// </summary>
    GuideObject OnPopup_SwitchStack()
    {
        return _switchStatckObj;
    }
    void OnGuideComplete_SwitchStack()
    {
        if (null != _switchStatckObj)
        {
            // The waiting guide becomes the only armed guide.
            guideList.Clear(); guideList.Add(_switchStatckObj);
            _switchStatckObj = null;
        }
    }

    /// <summary>
    /// oldValue is not read; the trigger carries only the new count.
    /// </summary>
    public void OnSummonedHeroNumChanged(int oldValue, int newValue)
    {
        SwitchGuideData data = new SwitchGuideData(null, GuideTriggerType.SummonedHeroNum, newValue);
        OnSwitchGuideEvent(data);
    }

    public void OnGameFunctionStateChange(GameFunctionType functionType, GameFunctionState functionState)
    {
        // Only unlocks produce a trigger, carrying the function type as an int; other states are
        // ignored.
        if (GameFunctionState.Unlock == functionState)
        {
            SwitchGuideData data = new SwitchGuideData(null, GuideTriggerType.GameFunctionChange, (int)functionType);   // TriggerData传入的type的游戏功能的状态；
            OnSwitchGuideEvent(data);
        }
    }

    void HandleOnFunctionStateUpdate(FunctionStateEvt evt, FunctionState fun)
    {
        // Only functions that are usable after unlock send a trigger; for function id 1000 the
        // hero list flag data is refreshed before the trigger is sent.
        if (fun.IsUnLockUse)
        {
            if (fun.ID == 1000)
            {
                GameRolePlayer.GetInstance().heroManager.RefreshHeroListFlagData();
            }
            // 通知开启新阶段引擎
            SwitchGuideData data = new SwitchGuideData((null), GuideTriggerType.FunctionStateChange, fun.ID);
            OnSwitchGuideEvent(data);
        }
    }
    void OnGoalsUpdateHandler(GoalsEvt evt, Goals goals)
    {
        // HaveCanRewardStateChange always sends a trigger, with -1 when goals is null or
        // unfinished; Update sends one only for a finished goal, with its id.
        switch (evt)
        {
            case GoalsEvt.HaveCanRewardStateChange:
                int goalsId = -1;
                if (null != goals && goals.IsFinish) goalsId = goals.Id;
                SwitchGuideData data = new SwitchGuideData(null, GuideTriggerType.QuestFinished, goalsId);
                OnSwitchGuideEvent(data);
                break;
            case GoalsEvt.Update:
                if (null != goals && goals.IsFinish)
                {
                    SwitchGuideData data3 = new SwitchGuideData(null, GuideTriggerType.QuestFinished, goals.Id);
                    OnSwitchGuideEvent(data3);
                }
                break;
        }
    }
    #endregion

    #region Event


    // 有英雄可召唤
    public void OnHaveCanSummonHero()
    {
        // Like the other event methods below, this sends the trigger kind with a fixed value of 0.
        SwitchGuideData data = new SwitchGuideData(null, GuideTriggerType.CanSummonHeroNum, 0);
        OnSwitchGuideEvent(data);
    }


    // 当武将有足够的技能点时；
    public void OnCanCastUltra()
    {
        SwitchGuideData data = new SwitchGuideData(null, GuideTriggerType.CanCastUltra, 0);
        OnSwitchGuideEvent(data);
    }

    // 剧情战斗中可以挑战下一场战斗；
    public void OnCanNextFightInPlot()
    {
        SwitchGuideData data = new SwitchGuideData(null, GuideTriggerType.CanNextFightInPlot, 0);
        OnSwitchGuideEvent(data);
    }

    // 剧情战斗中可以自动挑战战斗；
    public void OnCanAutoFightInPlot()
    {
        SwitchGuideData data = new SwitchGuideData(null, GuideTriggerType.CanAutoFightInPlot, 0);
        OnSwitchGuideEvent(data);
    }

    // 首次进入游戏
    public void OnJoinGame()
    {
        SwitchGuideData data = new SwitchGuideData(null, GuideTriggerType.JoinGame, 0);
        OnSwitchGuideEvent(data);
    }

    // 通关剧情
    public void OnPassPlot(int plotId, bool isPassOld, bool isPassNew)
    {
        // A plot passed before sends PassPlot and a first pass sends FirstPassPlot, both with the
        // plot id; isPassNew is not read.
        SwitchGuideData data = new SwitchGuideData(null, (isPassOld ? GuideTriggerType.PassPlot : GuideTriggerType.FirstPassPlot), plotId);
        OnSwitchGuideEvent(data);
    }

    // 有可提升品质武将
    public void OnHaveCanUpQualityHero()
    {
        SwitchGuideData data = new SwitchGuideData(null, GuideTriggerType.HaveCanUpQualityHero, 0);
        OnSwitchGuideEvent(data);
    }

    // 有装备可以穿戴
    public void OnHaveCanEquipHero()
    {
        SwitchGuideData data = new SwitchGuideData(null, GuideTriggerType.HaveCanEquipHero, 0);
        OnSwitchGuideEvent(data);
    }

    // 有本进阶方法
    public void OnWayToGet()
    {
        SwitchGuideData data = new SwitchGuideData(null, GuideTriggerType.HaveWayToGet, 0);
        OnSwitchGuideEvent(data);
    }

    // 有可提升等阶的英雄
    public void OnHaveCanUpLvSkillHero()
    {
        SwitchGuideData data = new SwitchGuideData(null, GuideTriggerType.HaveCanUpLvSkillHero, 0);
        OnSwitchGuideEvent(data);
    }

    #endregion



    #region GuideSystem监测关键功能界面的关闭及引导界面的安全打开
    public void OnCloseUI(ASteinUIBase oldUI)
    {
        // The running guide hears of every closed UI, including the guide, tip, loading and alert
        // UIs that return early below.
        if (null != _curGuide)
        {
            _curGuide.OnCloseUI(oldUI);
        }

        if (oldUI is AStein2DUIBase)
        {
            // 需要Module加一个属性AStein2DUIBase，而不是AStein2DUIBase对物体检测，会引起奇怪的问题；
            AStein2DUIBase ui = oldUI as AStein2DUIBase;
            // After skipping guide, tip, loading and alert UIs, the close is turned into a menu
            // event: FunctionMenuState while popups remain stacked, otherwise EnterFunctionMenu
            // when no UI sits above the Close layer or, failing that, none above the Main layer.
            if (null != ui)
            {
                // 这里不能只对UI检测是否需要弹菜单界面，有可能在引导等界面打开的时候，关闭另一个界面时，会造成误判；
                if (ui.Module.ModuleID == SteinModuleId.Guide
                    || ui.Module.ModuleID == SteinModuleId.Tip
                    || ui.Module.ModuleID == SteinModuleId.SceneLoading
                    || ui.Module.ModuleID == SteinModuleId.Alert)
                {
                    return;
                }
                
                // 打开Menu界面，关闭当前界面
                if (PopupUIStack.GetInstance().Count > 0)
                {
                    GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.FunctionMenuState, GuideSystem.EnterMenuData);
                }
                else
                {
                    // 检测当前界面的底部为mainUI（这里默认当前界面已关闭）
                    bool isHaveUI_HeightMian_Close = (SteinGUIManager.GetInstance().IsHaveUI_HeightMain(SteinUILayer.Close));
                    // 不存在就意味着是MenuUI
                    if (!isHaveUI_HeightMian_Close)
                    {
                        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.EnterFunctionMenu, GuideSystem.EnterMenuData);
                    }
                    else
                    {
                        // 检测确认：不存在就意味着是MenuUI
                        bool isExistUI_HeightMain = (!SteinGUIManager.GetInstance().IsHaveUI_HeightMain(SteinUILayer.Main));
                        if (isExistUI_HeightMain)
                        {
                            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.EnterFunctionMenu, GuideSystem.EnterMenuData);
                        }
                    }
                }
            }
        }
    }

    public void OnOpenUI(ASteinUIBase newUI)
    {
        // 1）非关键性功能UI过滤；
        // 2）关键性功能UI检测；不可以从放在UIManager中做检测，UI界面太多，规则负责且具体界面不便于检测；做为引导的基础服务操作（用户可通过引导正常的开关功能，不用担心异常调用）
        if (null == newUI) return;
        // These modules, and the listed UI indexes of the Alert, TeamInfo and Fight modules, never
        // reach the running guide.
        if (newUI.Module.ModuleID == SteinModuleId.Guide) return;
        if (newUI.Module.ModuleID == SteinModuleId.FunctionMenu) return;
        if (newUI.Module.ModuleID == SteinModuleId.SceneUI) return;
        if (newUI.Module.ModuleID == SteinModuleId.SceneLoading) return;
        if (newUI.Module.ModuleID == SteinModuleId.Tip) return;
        if (newUI.Module.ModuleID == SteinModuleId.Alert && (newUI.UIIndex == 2 || newUI.UIIndex == 3)) return;
        if (newUI.Module.ModuleID == SteinModuleId.TeamInfo && newUI.UIIndex == 3) return;
        if (newUI.Module.ModuleID == SteinModuleId.Fight && newUI.UIIndex == 1) return;

        // Opened UIs go only to a running guide; armed guides that have not started do not see
        // them.
        if (null != _curGuide)
        {
            _curGuide.HandlerOpenUIEvt(newUI);
        }
    }

    // 强制关闭当前的UI，中断当前的引导过程；（因为SteinUI在没有经过Menu，而直接跳转到其它界面时，先关闭了所有界面）
    public void OnCloseUI_Forced()
    {
        // Like CloseCurGuide except the guide stays in guideList, so it remains armed and
        // HandleGuideEvent can start it again.
        if (null != _curGuide)
        {
            _curGuide.CloseCurStep();
            _curGuide.Terminate();
            _curGuide = null;
        }
    }
    
    #endregion



    // 进入主城
    // 用于执行一些只执行一次的操作流程，如：获取玩家已上阵的英雄列表等
    bool _isFirstLoadOk = false;
    /// <summary>
    /// Runs once until Terminate clears _isFirstLoadOk: it starts the hero manager's guide
    /// listener, sends the initial hero count and hero list flag data, and fires the quest reward
    /// guide event.
    /// </summary>
    public void OnLoadIntoMainSence()
    {
        if (_isFirstLoadOk) return;
        _isFirstLoadOk = true;
        GameRolePlayer.GetInstance().heroManager.StartGuideListner(true);
        GameRolePlayer.GetInstance().heroManager.ThrowGuideHeroInitNumEvt();
        GameRolePlayer.GetInstance().heroManager.RefreshHeroListFlagData();
        QuestList.GetInstance().ThrowGuideEvent_HaveCanReward();
    }

    /// <summary>
    /// Hides the guide UI while loading and shows it again when loading ends, with Flag_IsLoading
    /// following the same state.
    /// </summary>
    public void OnLoadingEvt(bool isStart)
    {
        // 主要是让动画界面显示在正常角色之前；
        Flag_IsLoading = isStart;

        EnableGuideUI(!isStart);
    }

    public void EnableGuideUI(bool isShow)
    {
        // Looks up the open guide UI with index 1; if none is open nothing changes.
        ASteinUIBase ui = SteinModuleManager.GetInstance().GetOpeningUI(SteinModuleId.Guide, 1);
        if (null != ui)
        {
            NGUITools.SetActive(ui.gameObject, isShow);
        }
    }


    void OnBattleGuideDelegate(BattleGuideEvtType type, PlotData plotData, int combatIndex, object param)
    {
        // plotId is -1 when there is no plot data. Each battle event becomes an int array whose
        // layout depends on the type: TimeUpdate sends plot, combat index and param; CastUltra
        // sends camp (0 friendly, 1 other), plot, combat index and scene position; HeroNumber and
        // DefenderNumber share FightLastHeroNum, with 0 or 1 first; HeroDeath sends plot, combat
        // index and the dead hero's scene position.
        int plotId = (null == plotData) ? -1 : plotData.plotId;
        switch (type)
        {
            case BattleGuideEvtType.TimeUpdate:
                int[] objs1 = new int[3];
                objs1[0] = plotId; objs1[1] = combatIndex;
                // param must be a boxed int here and in the HeroNumber and DefenderNumber cases;
                // unboxing throws InvalidCastException for any other type.
                objs1[2] = ((int)param);
                SwitchGuideData data = new SwitchGuideData(null, GuideTriggerType.FightTime, objs1);
                OnSwitchGuideEvent(data);
                break;
            case BattleGuideEvtType.CastUltra:
                GameHero hero = param as GameHero;
                CharacterCampType campType = hero.character.campType;
                int camp = (campType == CharacterCampType.Friendly ? 0 : 1);
                int scenePos = hero.scenePos;
                int[] objs4 = new int[4];
                objs4[0] = camp; objs4[1] = plotId;
                objs4[2] = combatIndex;
                objs4[3] = scenePos;
                SwitchGuideData data2 = new SwitchGuideData(null, GuideTriggerType.FullEnemyEnergy, objs4);
                OnSwitchGuideEvent(data2);
                break;
            case BattleGuideEvtType.HeroNumber:
                int[] objs2 = new int[4];
                objs2[0] = 0; objs2[1] = plotId;
                objs2[2] = combatIndex;
                objs2[3] = ((int)param);
                SwitchGuideData data3 = new SwitchGuideData(null, GuideTriggerType.FightLastHeroNum, objs2);
                OnSwitchGuideEvent(data3);
                break;
            case BattleGuideEvtType.DefenderNumber:
                int[] objs3 = new int[4];
                objs3[0] = 1; objs3[1] = plotId;
                objs3[2] = combatIndex;
                objs3[3] = ((int)param);
                SwitchGuideData data4 = new SwitchGuideData(null, GuideTriggerType.FightLastHeroNum, objs3);
                OnSwitchGuideEvent(data4);
                break;
            case BattleGuideEvtType.HeroDeath:
                GameHero hero2 = param as GameHero;
                int camp2 = hero2.scenePos;
                int[] objs5 = new int[3];
                objs5[0] = plotId; objs5[1] = combatIndex;
                objs5[2] = camp2;
                SwitchGuideData data5 = new SwitchGuideData(null, GuideTriggerType.FightEnemyDead, objs5);
                OnSwitchGuideEvent(data5);
                break;
        }

    }
    #endregion



    #region 执行当前步骤的引导逻辑--每个大引导单元，包含几个小的步骤；Event触发第一个引导执行；第二个引导执行依赖上一个引导是否完成；
    public void HandleGuideEvent(GuideEventType type, AGuideEventData param)
    {
        // OnCloseCurStep closes only the running guide's current step and keeps that guide
        // running.
        if (type == GuideEventType.OnCloseCurStep)
        {
            if (_curGuide != null)
            {
                _curGuide.CloseCurStep();
            }
            return;
        }

        int oldGuideId = -1;

        if (_curGuide != null)
        {
            oldGuideId = _curGuide.Id;
            // If the running guide consumes the event, no armed guide is considered.
            bool isHandle = _curGuide.HandleGuideEvent(type, param);
            if (isHandle)
            {
                return;
            }
        }

        if (guideList.Count <= 0)
        {
            return;
        }
        // The running guide is excluded, so an event it declined cannot restart it; the first
        // other armed guide that accepts the event becomes the running one.
        GuideObject obj = guideList.Find((GuideObject X) => { return (X.Id != oldGuideId && X.DoIsCanGuideCheck(type, param)); });

        if (obj == null)
        {
            return;
        }


        _curGuide = obj;
        // Removing before adding keeps exactly one completion subscription even when the same
        // guide starts again.
        _curGuide.OnGuideComplete -= HandleOnGuideComplete;
        _curGuide.OnGuideComplete += HandleOnGuideComplete;
        _curGuide.StartGuide(type, param, true);
    }

    #endregion



    #region 引导流程中出现内容
    public virtual void DoAction(bool isStartAction, GuideStepData stepData)
    {
        // 开始界面与结束界面统一，但行为各不相同
        int[] actions = isStartAction ? stepData.actionData : stepData.endActionData;
        // actions[0] selects the action through an sbyte cast, so only its low byte counts: 300
        // becomes 44. Later elements are arguments, such as the building for the camera move or
        // the two ints for the quest list focus, and an unknown id does nothing.
        GuideActionID id = (GuideActionID)(sbyte)actions[0];
        switch (id)
        {
            case GuideActionID.MoveCameraToBuilding:
                SteinModuleManager.GetInstance().CallModule(new SceneUICommand(2, actions[1], null));
                break;
            case GuideActionID.FocuseItem_QuestList:
                int[] objs = new int[2];
                objs[0] = actions[1]; objs[1] = actions[2];
                SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.DailyGoals,
                    0, objs));
                break;
            case GuideActionID.FocuseItem_HeroList:
                SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.HeroInfo,
                    0, actions[1]));
                break;
            case GuideActionID.Refresh_CastUltra:
                SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Fight, FightModule.FightCustomCommandId.RefreshBossFightCastUltra, null));
                break;
            case GuideActionID.Start_PauseFight:
                // The current combat is paused only while a battle exists; the matching end action
                // resumes it the same way.
                if (GameBattleManager.GetInstance().CurBattle != null) GameBattleManager.GetInstance().curCombat.Pause();
                break;
            case GuideActionID.EndAction_GoOnFight:
                if (GameBattleManager.GetInstance().CurBattle != null) GameBattleManager.GetInstance().curCombat.Resume();
                break;
            case GuideActionID.EndAction_OverFight:
                GameBattleManager.GetInstance().ClearBattle();
                break;

        }
    }

    #endregion


    void InItData()
    {
        // Runs only from the constructor, so the menu data object is created once and later
        // emptied by InitGuideFlag through Clear.
        IsOpened_Menu = false; EnterMenuData = new EnterFunctionMenuGuideEventData(null);

        _isActive_NextFightArrow = false;
        _isActive_Auto = false;
        _haveCanCastULtraplayer = false;
    }

    bool _isActive_NextFightArrow;  // 教学关、剧情关，自动挑战按扭上的箭头是否激活；非教学关，自动挑战按扭上的箭头是否激活；
    bool _isActive_Auto;            // 教学关、剧情关，自动按钮上的箭头是否激活；
    bool _haveCanCastULtraplayer;   // 是否有可施放的技能；
    bool _isShowingHeroSkillList;  // 是否显示技能列表并进入选择/播放大招模式
    bool _isPressedEquipBtn;       // 是否按下了装备按钮
    bool _isTeamInitOk;            // Team列表中的状态提升按钮是否显示的初始化
    public bool IsActive_NextFightArrow
    {
        get { return _isActive_NextFightArrow; }
        set { _isActive_NextFightArrow = value; }
    }
    public bool IsActive_Auto
    {
        get { return _isActive_Auto; }
        set { _isActive_Auto = value; }
    }
    public bool HaveCanCastULtraplayer
    {
        get { return _haveCanCastULtraplayer; }
        set { _haveCanCastULtraplayer = value; }
    }
    public bool IsShowingHeroSkillList
    {
        get { return _isShowingHeroSkillList; }
        set { _isShowingHeroSkillList = value; }
    }
    public bool IsPressedEquipBtn
    {
        get { return _isPressedEquipBtn; }
        set { _isPressedEquipBtn = value; }
    }
    public bool IsTeamInitOk
    {
        get { return _isTeamInitOk; }
        set { _isTeamInitOk = value; }
    }

    /// <summary>
    /// InitGuideFlag resets all seven flags on each Init; Flag_IsLoading also follows OnLoadingEvt.
    /// </summary>
    public bool Flag_ChestBronze_HeadLooked;   //  = FlagId_ChestBronze_HeadLooked
    public bool Flag_ChestGold_HeadLooked;     //  = FlagId_ChestGold_HeadLooked
    public bool Flag_Chest_HeroRoot;           //  = FlagId_Chest_HeroRoot
    public int Flag_Chest_IsFinish;            //  = FlagId_Chest_IsFinish
    public bool Flag_IsLoading;                //  = FlagId_IsLoading
    public int Flag_Equip;                     //  = FlagId_Equip
    public int Flag_WayToGet;                  //  = FlagId_WayToGet

    void InitGuideFlag()
    {
        Flag_ChestBronze_HeadLooked = false;
        Flag_ChestGold_HeadLooked = false;
        Flag_Chest_HeroRoot = false;
        Flag_Chest_IsFinish = 0;
        Flag_IsLoading = false;
        Flag_Equip = 0;
        Flag_WayToGet = 0;
        // EnterMenuData is cleared rather than replaced, so the same object stays in place.
        EnterMenuData.Clear();
    }

    public void PrintFlag()
    {
        // Writes six of the seven flags to the Unity console; Flag_WayToGet is left out.
        UnityEngine.Debug.Log("GuideSystem: ----------- "
            + "Flag_ChestBronze_HeadLooked[" + Flag_ChestBronze_HeadLooked
            + "] Flag_ChestGold_HeadLooked[" + Flag_ChestGold_HeadLooked
            + "] Flag_Chest_HeroRoot[" + Flag_Chest_HeroRoot
            + "] Flag_Chest_IsFinish[" + Flag_Chest_IsFinish
            + "] Flag_IsLoading[" + Flag_IsLoading
            + "] Flag_Equip[" + Flag_Equip + "]");
    }
    
}
