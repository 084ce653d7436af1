/// <summary>
/// Module for the daily goals popups. RegistUIs maps each UIID_DAILYGOALS id to a layout name and
/// UI class, and UseUICache returns true. OnMessage handles no server messages and returns false
/// for every one. The FocuseItem_Quest custom command takes an int array: element 0 is a popup flag
/// and element 1 a plot id. When the flag is 0, the command asks an already opened QuestUI to focus
/// that item.
/// </summary>
public class DailyGoalsModule : ASteinUIModuleBase
{
    public override SteinModuleId ModuleID
    {
        get { return SteinModuleId.DailyGoals; }
    }

    public override bool UseUICache
    {
        get { return true; }
    }

    protected override void RegistUIs()
    {
        // Each id is paired with the layout name to load and the class that drives it; CallModule
        // open commands for this module refer to the same ids.
        UIRegist.Add((int)UIID_DAILYGOALS.DailyActivityUI, new UIRegisttryData("dailygoals_ui", typeof(DailyActivityUI)));
        UIRegist.Add((int)UIID_DAILYGOALS.GoalsFinishedUI, new UIRegisttryData("goals_finished_ui", typeof(GoalsFinishedUI)));
        UIRegist.Add((int)UIID_DAILYGOALS.CaveUI, new UIRegisttryData("cave_ui", typeof(CaveUI)));
        UIRegist.Add((int)UIID_DAILYGOALS.TrialUI, new UIRegisttryData("trial_ui", typeof(TrialUI)));
        UIRegist.Add((int)UIID_DAILYGOALS.DifficultChooseUI, new UIRegisttryData("difficultyChoose_ui", typeof(DifficultChooseUI)));
        UIRegist.Add((int)UIID_DAILYGOALS.QuestUI, new UIRegisttryData("quest_ui", typeof(QuestUI)));
    }

    public override bool OnMessage(MessageBase message)
    {
        bool process = true;
        switch (message.commandId)
        {
        }
        process = false;
        return process;
    }

    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {
        
        switch (command.operation)
        {
            case (int)DailyGoalsCmd.FocuseItem_Quest:
                // The param must be an int array with at least two elements, since both indices
                // are read without checks.
                int[] focuseData = command.param as int[];
                bool isPopUpCommand = !(focuseData[0] == 0);
                int focusePlotId = focuseData[1];
                //在每日任务-活动界面
                if (!isPopUpCommand)
                {
                    // Only an already opened QuestUI is affected; if none is open, the command has
                    // no effect.
                    QuestUI daiIyActivityUI = GetOpennedUi((int)DailyGoalsModule.UIID_DAILYGOALS.QuestUI) as QuestUI;
                    if (daiIyActivityUI != null)
                    {
                        daiIyActivityUI.OnFocuseListItem(focusePlotId);
                    }
                }
                break;
        }
    }

    #region 消息枚举

    public class DailyGoalsCmd
    {
        public const int FocuseItem_Quest = 0;
    }

    #endregion

    #region 界面标识
    /// <summary>
    /// These ids double as the registration keys in RegistUIs and the UI ids in open commands, so
    /// each value must stay unique.
    /// </summary>
    public class UIID_DAILYGOALS
    {
        public const int DailyActivityUI = 0;
        public const int GoalsFinishedUI = 1;
        public const int CaveUI = 2;
        public const int TrialUI = 3;
        public const int DifficultChooseUI = 4;
        public const int QuestUI = 5;

    }
    #endregion
}

public class DailyTaskUI {
    public DailyTaskUI() { 
    
    }
}
