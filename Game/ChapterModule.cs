//! 章节地图 modulHandle
public class ChapterModule : ASteinUIModuleBase
{
	/// <summary>
	/// Operation codes handled by ProcessCustomCommand.
	/// </summary>
	public class ChapterCmd
	{
		public const int ShowPlotInfo = 0;
		public const int ShowCommonChapter = 1;
		public const int ShowEliteChapter = 2;
	}
      
	/// <summary>
	/// Screen ids used both in RegistUIs and in UIControlCommand calls.
	/// </summary>
	public class UIID_Chapter
	{
		public const int ChapterUI = 0;
		public const int PlotInfoUI = 1;
	}

	/// <summary>
	/// Screens opened from other modules; SummonPlot opens the chapter map at the plot id given.
	/// </summary>
	public enum ChapterUICommand
	{
		SummonPlot = UIID_Chapter.ChapterUI,
	}

	public override SteinModuleId ModuleID
	{
		get
		{
			return SteinModuleId.Chapter;
		}
	}

	public override bool UseUICache
	{
		get
		{
			return true;
		}
	}

	protected override void RegistUIs()
	{
		UIRegist.Add((int)UIID_Chapter.ChapterUI, new UIRegisttryData("ChapterUI", typeof(ChapterUI)));
		UIRegist.Add((int)UIID_Chapter.PlotInfoUI, new UIRegisttryData("PlotInfoUI", typeof(PlotInfoUI)));
	}

	/// <summary>
	/// Returns true only for BoughtJoinTimes, so other messages are left for other handlers.
	/// </summary>
	public override bool OnMessage(MessageBase message)
	{
		bool processed = true;
		short messageCode = message.commandId;
		switch ((SteinMessageCode)messageCode)
		{
			case SteinMessageCode.BoughtJoinTimes: 			//            2.2.13　购买章节剧情挑战次数数通知　

				ProcessBoughtJoinTimesMessage(message);
				break;
			default:
				processed = false;
				break;
		}
		return processed;
	}

	/// <summary>
	/// Reads in wire order, and the read order must match the sender. Status 1 is followed by plot
	/// id (int), day join times (int) and bought count (byte), all stored on the plot's
	/// LoopPlotData. Any other status is followed by an error int: 211 shows a recharge prompt,
	/// while 51 and all other codes show a VIP prompt, each with different text.
	/// </summary>
	protected void ProcessBoughtJoinTimesMessage(MessageBase message)
	{
		byte status = message.readByte();
		if (status == 1)
		{
			int dungenId = message.readInt();
			int attachPos = message.readInt();
			byte bytePos = message.readByte();
			LoopPlotData loopPlotData = GameChapterManager.GetInstance().GetLoopPlotData(dungenId);
			loopPlotData.dayJoinTimes = attachPos;
			loopPlotData.boughtJoinTimes = bytePos;
		}
		else
		{
			int errorCode = message.readInt();

			switch (errorCode)
			{

				case 211:
				{
					AlertHelper.ShowAlert(ManualLangCommon.GetString(203),
										  null,
										  SteinPlayerCommon.OnShowRechargeUI,
										  null,
										  ManualLangCommon.GetString(206)); //充值
					break;
				}
				case 51://vip等级不足...
				{
					AlertHelper.ShowAlert(1008, null, SteinPlayerCommon.OnShowVIP, null, ManualLangCommon.GetString(207));
					break;
				}
				default:
				{
					AlertHelper.ShowAlert(73, null, SteinPlayerCommon.OnShowVIP, null, ManualLangCommon.GetString(207));
					break;
				}
			}
			return;
		}
	}

	/// <summary>
	/// ShowPlotInfo passes the open chapter screen's curLayer when there is one. The chapter
	/// commands open ChapterUI first and then fetch it, so the switch acts on the opened instance.
	/// Unknown operations do nothing.
	/// </summary>
	protected override void ProcessCustomCommand(CustomModuleCommand command)
	{
		switch (command.operation)
		{
			case ChapterCmd.ShowPlotInfo:
				{
					ChapterUI chapterUI = GetOpennedUi((int)UIID_Chapter.ChapterUI) as ChapterUI;
					if (chapterUI != null)
					{
						SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Chapter, (int)UIID_Chapter.PlotInfoUI,
							chapterUI.curLayer, command.param));
					}
					else
					{
						SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Chapter, (int)UIID_Chapter.PlotInfoUI,
							command.param));
					} 
				}
				break;
			case ChapterCmd.ShowCommonChapter:
				{
					SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Chapter, (int)UIID_Chapter.ChapterUI, null));
					ChapterUI chapterUIContainer = GetOpennedUi((int)UIID_Chapter.ChapterUI) as ChapterUI;
					if (chapterUIContainer != null)
					{
						chapterUIContainer.ShowCommonChapter();
					}
				}
				break;
			case ChapterCmd.ShowEliteChapter:
				{
					SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Chapter, (int)UIID_Chapter.ChapterUI, null));
					ChapterUI chapterUIContainer = GetOpennedUi((int)UIID_Chapter.ChapterUI) as ChapterUI;
					if (chapterUIContainer != null)
					{
						chapterUIContainer.ShowEliteChapter();
					}
				}
				break;
		}
	}

	/// <summary>
	/// Sends the close command only while the plot info screen is open.
	/// </summary>
	public void ClosePlotInfoUI()
	{
		ASteinUIBase plotInfoUI = GetOpennedUi((int)UIID_Chapter.PlotInfoUI);
		if(plotInfoUI != null)
		{
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Chapter, (int)UIID_Chapter.PlotInfoUI));
		}
	}
}
