/*
 * UI module for the combat-result screens. It registers the result UI under index 0 and the
 * failure UI under index 1, and answers no messages. It handles two custom commands: one routes
 * back to a menu using a BattleTempData, and the other closes the result screens.
 */
using UnityEngine;
public class BattleResultModule : ASteinUIModuleBase
{
	public class BattleResultCmd{ 
		public const int BackToMenu = 0;
		public const int ExitFightUI = 1;
	}
	public override SteinModuleId ModuleID {
		get {
			return SteinModuleId.CombatResult;
		}
	}

	public override bool UseUICache {
		get {
			return true;
		}
	}
	protected override void RegistUIs ()
    {
		this.UIRegist.Add(0,new UIRegisttryData("BattleResultUI",typeof(BattleResultUI)));
	    UIRegist.Add(1, new UIRegisttryData("battle_result_failure_ui", typeof(BattleFailureUI)));
	}
	
	public override bool OnMessage (MessageBase message)
	{
		return false;
	}

	protected override void ProcessCustomCommand (CustomModuleCommand command)
	{
		switch (command.operation) {
		//返回主界面
		case BattleResultCmd.BackToMenu:
			// The command's param must be a BattleTempData; its plot id picks the menu for battles
			// that are neither PVP nor expedition.
			BattleTempData data = command.param as BattleTempData;
			BackToMenu(data.battleType,data.plotId);
			break;
		//退出战斗结束界面
		case BattleResultCmd.ExitFightUI:
            // Three stack entries are popped without reopening the one beneath.
            PopupUIStack.GetInstance().PopWithoutOpen();
            PopupUIStack.GetInstance().PopWithoutOpen();
            PopupUIStack.GetInstance().PopWithoutOpen();
			break;
		}
	}
	
	/// <summary>
	/// PVP and expedition battles pop two stack entries and reopen their own module. Every other
	/// battle type pops three entries, looks up loop plot data by plotId, and opens a page chosen
	/// by the plot's type. If the lookup yields no data, or a plot type not listed, nothing is
	/// opened after the pops.
	/// </summary>
	public void BackToMenu(BattleType battleType,int plotId = -1){
		if(battleType == BattleType.NormalPVP){
			PopupUIStack.GetInstance().PopWithoutOpen();
			PopupUIStack.GetInstance().PopWithoutOpen();
			
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,SteinModuleId.Arena,0));
		}else if(battleType == BattleType.Expedition){
			PopupUIStack.GetInstance().PopWithoutOpen();
			PopupUIStack.GetInstance().PopWithoutOpen();
			
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,SteinModuleId.Expedition,0,false));
        }
        else{
			PopupUIStack.GetInstance().PopWithoutOpen();
			PopupUIStack.GetInstance().PopWithoutOpen();
			PopupUIStack.GetInstance().PopWithoutOpen();
			
			LoopPlotData loopPlotData = GameChapterManager.GetInstance().GetLoopPlotData(plotId);
			if(loopPlotData!=null){
				PlotType plotType = (PlotType)loopPlotData.source.plotType;
				switch(plotType){
				case PlotType.Common:
				case PlotType.Elite:
					SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,SteinModuleId.Chapter,0));
					break;
				case PlotType.Cave_Exp:
				case PlotType.Cave_Gold:
					SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.DailyGoals, 2));
					break;
				case PlotType.Trial_Mo_Mian:
				case PlotType.Trial_Wuli_Mian:
				case PlotType.Trial_Female:
					SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.DailyGoals, 3));
					break;
				}
			}
		}

	}
	
}
