/*
 * Decodes expedition plot messages from the server and forwards expedition commands to the open
 * expedition window. ExpeditionModule sends requests through NetworkManager and receives replies
 * in OnMessage, which dispatches on the same command ids the Send methods use. A successful plot
 * info reply is read into an ExpeditionPlotRoleData, which reads one ExpeditionPlotHeroData per
 * hero from the same message, and the plot info window is then opened with it. While reading,
 * ExpeditionPlotRoleData writes the pass flag and reward state into the shared plot record in
 * ExpeditionDataManager and calls this module with RefreshAll when either changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExpeditionPlotRoleData
{
    public byte index;
    public List<ExpeditionPlotHeroData> heroList = new List<ExpeditionPlotHeroData>();

    public ExpeditionPlotRoleData()
    {
    }

    /// <summary>
    /// Fields are read in a fixed order (byte index, bool pass flag, byte reward state, int hero
    /// count, then each hero), so it has to match the sender's layout; any mismatch shifts every
    /// later read.
    /// </summary>
    public void InitData(MessageBase message)
    {
        index = message.readByte();
        var isPass = message.readBoolean();
        var rewardState = (ExpeditionPlotRewardState)message.readByte();
        // A plot that isn't passed is stored as CannotGetReward whatever state byte arrived, so
        // pass=false paired with any reward byte yields CannotGetReward.
        if(!isPass)
        {
            rewardState = ExpeditionPlotRewardState.CannotGetReward;
        }

        var plotData = ExpeditionDataManager.GetInstance().GetPlotData(index);
        // The shared plot record is updated and RefreshAll sent only when the pass flag or reward
        // state differs from it, so a reply repeating known state causes no refresh.
        if(plotData.rewardState != rewardState
           || !plotData.isPass.Equals(isPass))
        {
            plotData.rewardState = rewardState;
            plotData.isPass = isPass;
            SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Expedition, ExpeditionModule.ExpeditionCommandOperation.RefreshAll));
        }

        // A count of zero or less leaves heroList empty; entries are appended, so a second
        // InitData on the same object adds to the earlier heroes.
        var heroCount = message.readInt();
        for (int i = 0; i < heroCount; i++)
        {
            var heroData = new ExpeditionPlotHeroData();
            heroData.InitData(message);
            heroList.Add(heroData);
        }
    }
}

public class ExpeditionPlotHeroData
{
    public int heroId;
    public short level;
    public sbyte star;
    public sbyte quality;
    public int hp;
    public int mp;
    public float maxHp;

    public ExpeditionPlotHeroData()
    {
    }

    /// <summary>
    /// Reads heroId, level, star, quality, hp, maxHp and mp in that order, with maxHp before mp
    /// unlike the field order. ExpeditionPlotHeroItem shows an hp of -1 as full health.
    /// </summary>
    public void InitData(MessageBase message)
    {
        heroId = message.readInt();
        level = message.readShort();
        star = message.readSbyte();
        quality = message.readSbyte();
        hp = message.readInt();
        maxHp = message.readFloat();
        mp = message.readInt();
    }
}

public class ExpeditionModule : ASteinUIModuleBase
{
    #region register UI
    public class ExpeditionUIIndex
    {
        public const int Expedition = 0;
        public const int ExpeditionReward = 1;
        public const int ExpeditionPlotInfo = 2;
        public const int ExpeditionRules = 3;
    }

    /// <summary>
    /// Operation codes matched in ProcessCustomCommand; RefreshAll is also issued by
    /// ExpeditionPlotRoleData.InitData.
    /// </summary>
    public class ExpeditionCommandOperation
    {
        public const int ResetExpedition = 0;
        public const int GetReward = 1;
        public const int ResetExpeditionTimesDaily = 2;
        public const int RefreshAll = 3;
    }
    #endregion

    public ExpeditionModule()
    {
    }

    public override SteinModuleId ModuleID
    {
        get
        {
            return SteinModuleId.Expedition;
        }
    }

    public override bool UseUICache
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// The expedition window is looked up once and each operation only forwards to it, so when it
    /// is not open the command has no effect. For GetReward, command.param is cast to byte and
    /// passed on.
    /// </summary>
    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {
        var expeditionUi = GetOpennedUi(ExpeditionUIIndex.Expedition) as ExpeditionUI;
        switch (command.operation)
        {
            case ExpeditionCommandOperation.ResetExpedition:
                {
                    if (expeditionUi != null)
                    {
                        expeditionUi.ResetExpedition();
                    }
                    break;
                }

            case ExpeditionCommandOperation.GetReward:
                {
                    if (expeditionUi != null)
                    {
                        expeditionUi.GetReward((byte)command.param);
                    }
                    break;
                }

            case ExpeditionCommandOperation.ResetExpeditionTimesDaily:
                {
                    if (expeditionUi != null)
                    {
                        expeditionUi.ResetExpeditionTimesDaily();
                    }
                    break;
                }

            case ExpeditionCommandOperation.RefreshAll:
                {
                    if (expeditionUi != null)
                    {
                        expeditionUi.RefreshAll();
                    }
                }
                break;
        }
    }

    protected override void RegistUIs()
    {
        UIRegist.Add(ExpeditionUIIndex.Expedition, new UIRegisttryData("expedition_ui", typeof(ExpeditionUI)));
        UIRegist.Add(ExpeditionUIIndex.ExpeditionPlotInfo, new UIRegisttryData("plot_info_ui", typeof(ExpeditionPlotInfoUI)));
        UIRegist.Add(ExpeditionUIIndex.ExpeditionReward, new UIRegisttryData("expedition_reward_ui", typeof(ExpeditionRewardUI)));
        UIRegist.Add(ExpeditionUIIndex.ExpeditionRules, new UIRegisttryData("expedition_rules_ui", typeof(ExpeditionRulesUI)));
    }

    /// <summary>
    /// Returns false for any command id not listed, so the caller can tell the message was not
    /// handled here; id 68 goes straight to ExpeditionDataManager.InitBattle.
    /// </summary>
    public override bool OnMessage(MessageBase message)
    {
        bool ret = true;
        switch (message.commandId)
        {
            case 67:
                ProcessGetRewardMessage(message);
                break;
            case 65:
                ProcessPlotInfoMessage(message);
                break;
            case 68:
                ExpeditionDataManager.GetInstance().InitBattle(message);
                break;
            case 66:
                ProcessResetTimesMessage(message);
                break;
            default:
                ret = false;
                break;
        }
        return ret;
    }

    /// <summary>
    /// The reply comes back under the same id 67 and goes through ProcessGetRewardMessage to
    /// ExpeditionDataManager.ResetRewardState.
    /// </summary>
    public void SendGetRewardMessage(byte index)
    {
        var message = NetworkManager.GetInstance().GetMessage(67);
        message.writeByte(index);
        NetworkManager.GetInstance().SendMessage(message);
    }

    private void ProcessGetRewardMessage(MessageBase message)
    {
        ExpeditionDataManager.GetInstance().ResetRewardState(message);
    }

    public void SendPlotInfoMessage(byte index)
    {
        var message = NetworkManager.GetInstance().GetMessage(65);
        message.writeByte(index);
        NetworkManager.GetInstance().SendMessage(message);
    }

    /// <summary>
    /// The reply starts with a success flag. On success the rest is read as ExpeditionPlotRoleData
    /// and the plot info window opens with it as content; otherwise an int text id is read and
    /// shown as an alert.
    /// </summary>
    private void ProcessPlotInfoMessage(MessageBase message)
    {
        var isSucc = message.readBoolean();
        if(isSucc)
        {
            var plotRoleData = new ExpeditionPlotRoleData();
            plotRoleData.InitData(message);
            ExecuteCommand(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Expedition, ExpeditionUIIndex.ExpeditionPlotInfo, plotRoleData));
        }
        else
        {
            var failedId = message.readInt();
            AlertHelper.ShowTextAlert(failedId);
        }
    }

    /// <summary>
    /// Request 66 carries no payload; its reply goes to ProcessResetTimesMessage.
    /// </summary>
    public void SendResetTimesMessage()
    {
        var message = NetworkManager.GetInstance().GetMessage(66);
        NetworkManager.GetInstance().SendMessage(message);
    }

    private void ProcessResetTimesMessage(MessageBase message)
    {
        ExpeditionDataManager.GetInstance().ResetTimes(message);
    }

    private void ProcessExpeditionBattleResultMessage(MessageBase message)
    {
        ExpeditionDataManager.GetInstance().ExpeditionBattleResult(message);
    }
}
