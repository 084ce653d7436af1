/**
 * PVP 模块
 * **/


public class ArenaModule : ASteinUIModuleBase
{
    /// <summary>
    /// PVP 操作模块交互命令 整数命名空间组织
    /// </summary>
    public enum ArenaOperation
    {
        /// <summary>
        /// 刷新玩家列表
        /// </summary>
        RefreshPlayer = 0,
    }

    /// <summary>
    /// These indexes are the keys for UIRegist and for the open commands.
    /// </summary>
    public enum ArenaRegistUIIndex
    {
        /// <summary>
        /// ArenaDataManager opens ArenaUI after a successful Init, RankInfoUI after InitRankList
        /// and FightHistoryUI after InitArenaFightHistory, each by casting the value here to int.
        /// Renumbering a value changes which registered screen those commands reach.
        /// </summary>
        ArenaUI = 0,
        PlayerDetailUI = 1,
        BestRank = 2,
        RankInfoUI = 3,
        FightHistoryUI = 4,
        Rules = 5,
        FightRecordDetailUI = 6
    }

    //------------------继承接口方法--------

    public override SteinModuleId ModuleID
    {
        get
        {
            return (SteinModuleId.Arena);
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
    /// Each of the seven ArenaRegistUIIndex values gets exactly one entry here, which pairs it with
    /// a prefab name and the UI class to build.
    /// </summary>
    protected override void RegistUIs()
    {
        UIRegist.Add((int)ArenaRegistUIIndex.ArenaUI, new UIRegisttryData("arena_ui", typeof(ArenaUI)));
        UIRegist.Add((int)ArenaRegistUIIndex.BestRank, new UIRegisttryData("best_rank_ui", typeof(ArenaBestRanklUI)));
        UIRegist.Add((int)ArenaRegistUIIndex.FightHistoryUI, new UIRegisttryData("fight_history_ui", typeof(ArenaFightHistoryUI)));
        UIRegist.Add((int)ArenaRegistUIIndex.PlayerDetailUI, new UIRegisttryData("arena_player_detail_ui", typeof(ArenaPlayerDetailUI)));
        UIRegist.Add((int)ArenaRegistUIIndex.RankInfoUI, new UIRegisttryData("rank_info_ui", typeof(ArenaRankInfoUI)));
        UIRegist.Add((int)ArenaRegistUIIndex.Rules, new UIRegisttryData("arena_rules_ui", typeof(ArenaRulesUI)));
        UIRegist.Add((int)ArenaRegistUIIndex.FightRecordDetailUI, new UIRegisttryData("fight_record_detail_ui", typeof(ArenaFightRecordDetailUI)));
    }

    /// <summary>
    /// Returns false for ids it does not handle so other modules can process them.
    /// </summary>
    public override bool OnMessage(MessageBase message)
    {
        bool result = true;
        // The command id is cast to ushort, and the switch compares that narrowed value with the
        // numeric cases below.
        ushort messageId = (ushort)message.commandId;
        switch (messageId)
        {
            // 45, 50, 51, 52 and 63 share their ids with the matching requests sent below.
            case 46:     //刷新英雄列表结果
                // Id 46 has no matching send in this module. On success UpdateHeroList pops the
                // top popup and then raises FightPower followed by UpdateHeroList.
                ProcessRefreshHeroListMessage(message);
                break;
            case 45:     //获取玩家列表结果
                ProcessRefreshPlayerMessage(message);
                break;
            case 52:                    //获取玩家名次结果
                ProcessRankInfoMessage(message);
                break;
            case 51:             //获取竞技场地下一次竞技重置时间的结果
                ProcessResetTimeMessage(message);
                break;
            case 50:    //竞技场竞技次数购买的结果
                ProcessBuyChallengeTimesMessage(message);
                break;
            // Battle result and battle start go through PVPManager, not straight to the data
            // manager.
            case 54:     //竞技场战斗结果
                ProcessBattleResultMessage(message);
                break;
            case 63:    //竞技场获取战斗历史结果
                ProcessFightHistoryMessage(message);
                break;
            case 74:    //竞技场认证直接开始战斗
                // Ids 54 and 74 are handled here even though this module sends neither, and each
                // message is handed whole to PVPManager.
                ProcessBattleStartMessage(message);
                break;
            default:
                result = false;
                break;
        }
        return result;
    }

    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {
        int customOp = command.operation;
        // Only RefreshPlayer is handled; any other operation value matches no case, and the
        // command has no effect.
        switch (customOp)
        {
            case (int)ArenaOperation.RefreshPlayer:
                SendRefreshPlayerMessage();
                break;
        }
    }

    /// <summary>
    /// 发送刷新玩家信息消息
    /// </summary>
    public void SendRefreshPlayerMessage()
    {
        // The request carries no payload. The reply with id 45 comes back through OnMessage to
        // UpdatePlayerList, which replaces playerList and raises UpdatePlayerList.
        MessageBase message = NetworkManager.GetInstance().GetMessage(45);
        NetworkManager.GetInstance().SendMessage(message);
    }
    /// <summary>
    /// 发送获取名次消息
    /// </summary>
    public void SendRankMessage()
    {
        // The reply with id 52 goes to InitRankList, which refills rankList and opens RankInfoUI
        // on success or shows an alert on failure.
        MessageBase message = NetworkManager.GetInstance().GetMessage(52);
        NetworkManager.GetInstance().SendMessage(message);
    }
    /// <summary>
    /// 发送竞技场重置时间的结果
    /// </summary>
    public void SendResetTimeMessage()
    {
        // The reply with id 51 goes to ResetTime, which sets countDownTime from the server's
        // elapsed milliseconds and raises ResetTime, or shows an alert.
        MessageBase message = NetworkManager.GetInstance().GetMessage(51);
        NetworkManager.GetInstance().SendMessage(message);
    }
    /// <summary>
    /// 发送竞技场购买当前轮次次数
    /// </summary>
    public void SendBuyChallengeTimesMessage(int cost)
    {
        MessageBase message = NetworkManager.GetInstance().GetMessage(50);
        // The payload is the bought count followed by cost, in that order. The reply, handled by
        // BuyChallengeTimesResult, replaces haveBuyTimes with the server's count and recomputes
        // leftTimes.
        message.writeInt(ArenaDataManager.GetInstance().haveBuyTimes);
        message.writeInt(cost);
        NetworkManager.GetInstance().SendMessage(message);
    }
    /// <summary>
    /// 发送战斗历史查看
    /// </summary>
    public void SendFightHistoryMessage()
    {
        // The reply with id 63 goes to InitArenaFightHistory, which refills fightHistoryList and
        // opens FightHistoryUI on success.
        MessageBase message = NetworkManager.GetInstance().GetMessage(63);
        NetworkManager.GetInstance().SendMessage(message);
    }

    private void ProcessRefreshHeroListMessage(MessageBase message)
    {
        ArenaDataManager.GetInstance().UpdateHeroList(message);
    }

    private void ProcessRefreshPlayerMessage(MessageBase message)
    {
        ArenaDataManager.GetInstance().UpdatePlayerList(message);
    }

    private void ProcessRankInfoMessage(MessageBase message)
    {
        ArenaDataManager.GetInstance().InitRankList(message);
    }

    private void ProcessFightHistoryMessage(MessageBase message)
    {
        ArenaDataManager.GetInstance().InitArenaFightHistory(message);
    }

    private void ProcessResetTimeMessage(MessageBase message)
    {
        ArenaDataManager.GetInstance().ResetTime(message);
    } 

    private void ProcessBuyChallengeTimesMessage(MessageBase message)
    {
        ArenaDataManager.GetInstance().BuyChallengeTimesResult(message);
    }

    private void ProcessBattleResultMessage(MessageBase message)
    {
        PVPManager.GetInstance().InitBattle(message);
    }

    private void ProcessBattleStartMessage(MessageBase message)
    {
        PVPManager.GetInstance().StartPVPBattle(message);
    }
}
