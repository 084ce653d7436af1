/*
 * Turns comma-separated link strings into navigation objects and runs them to open a game screen
 * or move to a building. The Navigation singleton parses a string and builds only UINavigation
 * nodes; its DoNavigation maps the panel id from the second field to a module command or game
 * function, and reads a third field for chapter and plot links. BuildingNavigation is built
 * directly from a building type number, and when called during a battle it waits for a state
 * machine event before moving the camera. NavigationPanelID holds the panel id constants that
 * UINavigation's switch matches.
 */
using UnityEngine;
using System;

/// <summary>
/// 导引类
/// </summary>
public class Navigation
{
    /// <summary>
    /// Created on the first GetInstance call and reused afterwards; Navigation keeps no other
    /// state, so the singleton only gives callers a shared parser.
    /// </summary>
    private static Navigation _instance;

    /// <summary>
    /// 获取导引 单例对象
    /// </summary>
    /// <returns></returns>
    public static Navigation GetInstance()
    {
        if (_instance == null)
            _instance = new Navigation();
        return _instance;
    }

    /// <summary>
    /// Returns a new node on each call, nothing is cached; returns null for empty input or a type
    /// other than UI, so callers must check before calling DoNavigation.
    /// </summary>
    public INavigation ParseNavigationNode(string str)
    {
        if (str == null || str.Equals(string.Empty))
            return null;
        // Format is "type,panelId[,arg]"; for example "1,100,5" with type UI would open chapter 5,
        // if UI has the value 1.
        string[] strArr = str.Split(new char[] { ',' });
        if (strArr == null || strArr.Length < 1)
            return null;

        // Throws on a non-numeric type; types other than UI return null.
        NavigationType navigateType = (NavigationType)int.Parse(strArr[0]);
        INavigation navigationNode = null;
        switch (navigateType)
        {
            case NavigationType.UI:
                navigationNode = new UINavigation(strArr);
                break;
        }
        return navigationNode;
    }

}

/// <summary>
/// Keeps the split fields after construction because ToPlot and OpenPlotInfo read the third field
/// only when DoNavigation runs.
/// </summary>
public class UINavigation : INavigation
{
    private string[] linkData;

    /// <summary>
    /// Starts at -1 and is overwritten in the constructor; any value without a matching case, -1
    /// included, falls to the alert in DoNavigation.
    /// </summary>
    public int panelId = -1;

    public UINavigation(string[] data)
    {
        linkData = data;
        // A UI link must have at least two fields, or parsing throws here.
        this.panelId = int.Parse(linkData[1]);
    }

    public NavigationType Type
    {
        get { return NavigationType.UI; }
    }

    /// <summary>
    /// Dispatches on panelId using the NavigationPanelID constants as case labels. For example,
    /// with UI as 1, "1,150" gives panelId 150, matches DianJinShou and opens BOUGHT_COIN_UI in the
    /// FunctionMenu module; an unmatched id such as 105 shows the alert built from language string
    /// 1000.
    /// </summary>
    public void DoNavigation()
    {
        switch (panelId)
        {
            case NavigationPanelID.Plot:
                ToPlot();
                break;
            case NavigationPanelID.PlotInfo:
                OpenPlotInfo();
                break;
            case NavigationPanelID.PlotCommon:
                // Common and elite chapter lists need no argument, unlike Plot and PlotInfo, which
                // read a third field.
                SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Chapter, ChapterModule.ChapterCmd.ShowCommonChapter, null));
                break;
            case NavigationPanelID.PlotElit:
                SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Chapter, ChapterModule.ChapterCmd.ShowEliteChapter, null));
                break;
            case NavigationPanelID.Cave:
                GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.TimePortal);
                break;
            case NavigationPanelID.Trial:
                GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.HeroTrail);
                break;
            case NavigationPanelID.HeloList:
                // The equip guide flag is reset before the hero list opens.
                GuideSystem.GetInstance().Flag_Equip = -1;
                GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.HeroList);
                break;
            case NavigationPanelID.ArenaUI:
                GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.Arena);
                break;
            case NavigationPanelID.BaoXiang:
                GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.SummonChest);
                break;
            case NavigationPanelID.DianJinShou:
                // Opens a screen of the FunctionMenu module directly instead of going through
                // GameFunctionManager.
                SteinModuleManager.GetInstance().CallModule(
                      new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.FunctionMenu, FunctionMenuModule.UIID.BOUGHT_COIN_UI));
                break;
            case NavigationPanelID.OutEnchant:
                GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.EquipEnhance);
                break;
            case NavigationPanelID.YuanZheng:
                GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.BurnningCrusade);
                break;
            case NavigationPanelID.ChongZhi:
                SteinModuleManager.GetInstance().CallModule(
                     new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.FunctionMenu, FunctionMenuModule.UIID.RECHARGE_UI));
                break;
            default:
                AlertHelper.ShowAlert(ManualLangCommon.GetString(1000));
                break;
        }
    }

    /// <summary>
    /// Opens the Chapter module with sub-id 0 and the chapter id from the third field; int.Parse
    /// throws if that field is not numeric, for example "1,100,x".
    /// </summary>
    private void ToPlot()
    {
        // Chapter and plot links need a third field; without it the click does nothing.
        if (linkData == null || linkData.Length < 3)
            return;
        int chapterId = int.Parse(linkData[2]);
        SteinModuleManager.GetInstance().CallModule(
                new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Chapter, 0, chapterId));
    }

    /// <summary>
    /// Looks up the plot and, when found, opens the Chapter module with sub-id 1 and the plot data
    /// object, so the module receives either data or a bare id depending on the lookup.
    /// </summary>
    private void OpenPlotInfo()
    {
        if (linkData == null || linkData.Length < 3)
            return;

        int plotId = int.Parse(linkData[2]);
        LoopPlotData lpd = GameChapterManager.GetInstance().GetLoopPlotData(plotId);
        // If the plot is unknown, the chapter screen is opened with the raw plot id instead.
        if (lpd != null)
            SteinModuleManager.GetInstance().CallModule(
                new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Chapter, 1, lpd));
        else
            SteinModuleManager.GetInstance().CallModule(
                new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Chapter, 0, plotId));
    }
}

/// <summary>
/// Holds a building type number that both selects whether navigation happens and is passed to the
/// scene camera command.
/// </summary>
public class BuildingNavigation : INavigation
{
    public int buildingType = -1;

    public BuildingNavigation(int bdType)
    {
        buildingType = bdType;
    }

    public NavigationType Type
    {
        get { return NavigationType.Building; }
    }

    /// <summary>
    /// Only building types 0 to 5 and 10 to 12 navigate; any other value, such as 7, shows the same
    /// alert as an unknown UI panel.
    /// </summary>
    public void DoNavigation()
    {
        Debug.Log("UINavigation: ========== uiFunctionId["+buildingType+"] ");
        switch (buildingType)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 10:
            case 11:
            case 12:
                ToBuilding();
                break;
            default:
                AlertHelper.ShowAlert(ManualLangCommon.GetString(1000));
                break;
        }
    }

    private void ToBuilding()
    {
        // The path depends on whether the main state machine is currently in the battle state.
        bool curInBattle = SteinGameCore.GetInstance().GameMainStateMachine.currentState is SGameStateBattle;
        if (curInBattle)
        {
            // Battle result and fight screens are closed before ClearBattle, so no battle UI stays
            // open over the building.
            SteinModuleManager.GetInstance().CallModule(
                    new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.CombatResult, 0));
            SteinModuleManager.GetInstance().CallModule(
                    new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.CombatResult, 1));
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Fight, 0));
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Fight, 1));
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Fight, 2));

            // Leaving a battle starts a state change; the building is entered only after the
            // function menu loading state ends.
            GameBattleManager.GetInstance().ClearBattle();

            // Removing before adding keeps a single subscription when the method is called several
            // times; delegates to the same instance method compare equal.
            SteinGameCore.GetInstance().GameMainStateMachine.StateChangeEvent -= (new SStateMachine<SteinGameCore>.StateChangeDele(StateChangeDele));
            SteinGameCore.GetInstance().GameMainStateMachine.StateChangeEvent += (new SStateMachine<SteinGameCore>.StateChangeDele(StateChangeDele));
        }
        else
        {
            OnToBuilding();
        }    
        
    }

    /// <summary>
    /// Runs on every state change while subscribed but acts only when the old state is the function
    /// menu loading state; other transitions leave the subscription in place.
    /// </summary>
    private void StateChangeDele(SState<SteinGameCore> oldState, SState<SteinGameCore> newState, SteinGameCore stateOwer)
    {
        if (oldState is SClientStateFunctionMenuLoading)
        {
            // Unsubscribes on first use so later state changes do not navigate again.
            SteinGameCore.GetInstance().GameMainStateMachine.StateChangeEvent -= (new SStateMachine<SteinGameCore>.StateChangeDele(StateChangeDele));

            OnToBuilding();

        }
    }

    /// <summary>
    /// Closes the Sweep, TeamInfo and DailyGoals panels and clears popups, then sends the camera
    /// move with buildingType; reached either directly or after the battle exit finishes.
    /// </summary>
    private void OnToBuilding()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Sweep, 0));
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.TeamInfo, 3));
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.DailyGoals, 1));
        // Popup panels are cleared before the scene command so they do not stay over the building.
        PopupUIStack.GetInstance().Clear();
        SteinModuleManager.GetInstance().CallModule(new SceneUICommand(SceneUIModule.OP_MoveCarmer, buildingType));
    }
}

/// <summary>
/// Second-field values of a UI link; being const, they can serve as case labels. Values are grouped
/// in tens, with the chapter and plot entries at 100 to 103 and each other function on its own ten.
/// </summary>
public class NavigationPanelID
{
    #region 方法入口面版
    public const int Plot = 100;
    public const int PlotCommon = 101;
    public const int PlotElit = 102;
    public const int PlotInfo = 103;
    public const int Cave = 110;
    public const int Trial = 111;
    public const int HeloList = 120;
    public const int ArenaUI = 130;
    public const int BaoXiang = 140;
    public const int DianJinShou = 150;
    public const int OutEnchant = 160;
    public const int YuanZheng = 170;
    public const int ChongZhi = 180;
    #endregion
}
