/*
 * Sends sweep requests as network message 34: plot id, plot type, sweep type and count. It turns
 * the reply into the row list for the sweep screen. A successful reply becomes one BattleReward
 * entry per battle, then one Complete entry, then one Bonus entry. It then opens UI 0 with a copy
 * of that list. The shared list and extraData hold state only while one reply is parsed.
 */
using System;
using System.Collections.Generic;

public class SweepModule : ASteinUIModuleBase
{
	public class SweepMenu
	{
		public const int sweep_ui = 0;
	}

	public const int OP_Sweep = 0;

	public Dictionary<int, int> extraData = new Dictionary<int, int>();

	private int _sweepCount;

	public List<SweepMessageInfo> list = new List<SweepMessageInfo>();

	public override SteinModuleId ModuleID
	{
		get
		{
			return SteinModuleId.Sweep;
		}
	}

	public override bool UseUICache
	{
		get
		{
			return true;
		}
	}

	public int sweepCount
	{
		get
		{
			// Both branches yield 1, so this returns 1 whatever _sweepCount holds.
			return (_sweepCount <= 1) ? 1 : 1;
		}
	}

	protected override void ProcessCustomCommand(CustomModuleCommand command)
	{
		SweepCmdData sweepCmdData = (SweepCmdData)command.param;
		SweepType sweepType;
		switch (command.operation)
		{
		case 0:
			{
				// A count of 1 or less is a normal sweep; for example, 5 is a combined sweep.
				sweepType = ((sweepCmdData.num <= 1) ? SweepType.NormalSweep : SweepType.CombinedSweep);
				_sweepCount = sweepCmdData.num;
				SendSweepMessage(sweepCmdData.plotId, sweepCmdData.plotType, (byte)sweepType, sweepCmdData.num);
				break;
			}
		}
	}

	public void SendSweepMessage(int poltID, byte plotType, byte sweepType, int sweepTimes)
	{
		// The write order of int, byte, byte, int is the layout the receiver reads.
		MessageBase message = NetworkManager.GetInstance().GetMessage(34);
		message.writeInt(poltID);
		message.writeByte(plotType);
		message.writeByte(sweepType);
		message.writeInt(sweepTimes);
		NetworkManager.GetInstance().SendMessage(message);
	}

	protected override void RegistUIs()
	{
		UIRegist.Add(0, new UIRegisttryData("sweep_ui", typeof(SweepUI)));
	}

	public override bool OnMessage(MessageBase message)
	{
		bool result = true;
		short commandId = message.commandId;
		switch (commandId)
		{
		case 34:
			{
				ProcessSweepMessage(message);
				break;
			}
		default:
			{
				result = false;
				break;
			}
		}
		return result;
	}

	public void ProcessSweepMessage(MessageBase message)
	{
		// Reply layout: int plot id, then a byte result. On result 1 it continues with an int
		// battle count, then per battle an int index, an int coin count and a UTF item string, and
		// finally one UTF bonus string.
		int plotId = message.readInt();
		int sweepResult = message.readByte();
		if (sweepResult == 1)
		{
			int battleCount = message.readInt();
			for (int i = 0; i < battleCount; i++)
			{
				SweepMessageInfo sweepMessageInfo = new SweepMessageInfo();
				sweepMessageInfo.messageType = SweepMessageInfo.SweepMessageType.BattleReward;
				sweepMessageInfo._plotID = plotId;
				int index = message.readInt();
				sweepMessageInfo._index = index;
				int coins = message.readInt();
				sweepMessageInfo._coins = coins;
				string itemInfo = message.readUTF();
				sweepMessageInfo.dropList = GetGoodsItemInfo(itemInfo);
				// sweepType is 1 for a multi-battle reply and 0 for a single battle.
				if (battleCount > 1)
				{
					sweepMessageInfo.sweepType = 1;
				}
				else
				{
					sweepMessageInfo.sweepType = 0;
				}
				list.Add(sweepMessageInfo);
			}
			SweepMessageInfo completeInfo = new SweepMessageInfo();
			completeInfo.messageType = SweepMessageInfo.SweepMessageType.Complete;
			list.Add(completeInfo);
			SweepMessageInfo bonusInfo = new SweepMessageInfo();
			bonusInfo.messageType = SweepMessageInfo.SweepMessageType.Bonus;
			// The bonus row needs its own copy because extraData is cleared right after the screen
			// opens.
			bonusInfo.dropList = new Dictionary<int, int>(GetExtraItemInfo(message.readUTF()));
			list.Add(bonusInfo);
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Sweep, 0, new List<SweepMessageInfo>(list), null));
			// The opened screen gets its own copy of the list, so the shared list is cleared here
			// after the open call returns.
			extraData.Clear();
			list.Clear();
		}
		else
		{
			// On failure the level-up UI is re-enabled. Code -2 returns without an alert.
			GameRolePlayer.GetInstance().CanShowLevelUpUI = true;
			int errorCode = message.readInt();
			int code = errorCode;
			if (code == -2)
			{
				return;
			}
			AlertHelper.ShowAlert(errorCode, null, null, null, null, null, null);
		}
	}

	/// <summary>
	/// Parses comma-separated item ids, counting each occurrence: "3,3,7" gives {3:2, 7:1}. An
	/// empty string gives {-1:0}, which DropInfoItem shows as an empty reward. A non-numeric id
	/// makes int.Parse throw.
	/// </summary>
	protected Dictionary<int, int> GetGoodsItemInfo(string itemInfo)
	{
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		string[] array = itemInfo.Split(new char[]
		{
			','
		}, StringSplitOptions.RemoveEmptyEntries);
		if (array.Length == 0 && !dictionary.ContainsKey(-1))
		{
			dictionary.Add(-1, 0);
		}
		for (int i = 0; i < array.Length; i++)
		{
			if (!dictionary.ContainsKey(int.Parse(array[i])))
			{
				dictionary.Add(int.Parse(array[i]), 1);
			}
			else
			{
				dictionary[int.Parse(array[i])]++;
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Parses "id,count;id,count" into the shared extraData: "5,10;8,2" gives {5:10, 8:2}, and an
	/// empty string gives {-1:-1}. Dictionary.Add throws on a repeated id, so extraData must be
	/// empty before each call, which ProcessSweepMessage ensures by clearing it. An entry with
	/// fewer than two parts throws when indexed.
	/// </summary>
	protected Dictionary<int, int> GetExtraItemInfo(string extraStr)
	{
		string[] array = extraStr.Split(new char[]
		{
			';'
		}, StringSplitOptions.RemoveEmptyEntries);
		if (array.Length == 0)
		{
			extraData.Add(-1, -1);
		}
		for (int i = 0; i < array.Length; i++)
		{
			string[] pair = array[i].Split(new char[]
			{
				','
			}, StringSplitOptions.RemoveEmptyEntries);
			extraData.Add(int.Parse(pair[0]), int.Parse(pair[1]));
		}
		UnityEngine.Debug.Log("extraData ciunt [" + extraData.Count + "]");
		return extraData;
	}
}
