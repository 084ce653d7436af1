/*
 * Keeps the client's arena state in one shared instance that is created on first use and filled
 * from server messages. Each handler reads a MessageBase field by field in a fixed order and
 * stores the values. It then raises arenaUpdateEvent through the property setters or Invoke, or
 * sends a command that opens an arena screen or notifies the arena module. Hero line-ups arrive as
 * strings and go through ParseHeroList, which the player, history and record classes also call.
 * Init fills the ranks, counters, line-up and opponent list, and only then opens the main arena
 * UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArenaDataManager
{

    /// <summary>
    /// Holds the instance that GetInstance returns; it is null until the first call.
    /// </summary>
    protected static ArenaDataManager _instance;
    private int _myRank;
    private int _myBestRank;
    private int _leftTimes;
    private int _fightPower;
    /// <summary>
    /// Seconds left until the counter resets, computed as RESET_TIME minus the elapsed value the
    /// server sends.
    /// </summary>
    private float _countDownTime;
    /// <summary>
    /// Length of the reset cycle in seconds; every handler subtracts the server's elapsed time from
    /// it.
    /// </summary>
    private float RESET_TIME = 600.0f;
    /// <summary>
    /// Base count from which the server's used-challenge count is subtracted to give leftTimes.
    /// </summary>
    public int MaxTimes = 5;
    /// <summary>
    /// 购买次数
    /// </summary>
    public int haveBuyTimes = 0;

    /// <summary>
    /// 记录旧排名
    /// </summary>
    public int oldRank = 0;

    /// <summary>
    /// pvp布阵英雄数据
    /// </summary>
    public List<HeroSimpleData> pvpHeroList = new List<HeroSimpleData>();
    /// <summary>
    /// 玩家列表
    /// </summary>
    public List<ArenaPlayerData> playerList = new List<ArenaPlayerData>();
    /// <summary>
    /// 战斗历史
    /// </summary>
    public List<ArenaFightHistoryItemData> fightHistoryList = new List<ArenaFightHistoryItemData>(); 
    /// <summary>
    /// 当期排名
    /// </summary>
    public List<ArenaPlayerData> rankList = new List<ArenaPlayerData>();


    /// <summary>
    /// Listeners get the type of the changed field and its new value as an int; list and hero
    /// updates pass 0.
    /// </summary>
    public event ArenaDataUpdateDele arenaUpdateEvent;
    public delegate void ArenaDataUpdateDele(ArenaDataUpdateType type, int value);
    
    private ArenaDataManager()
    {
        
    }

    /// <summary>
    /// Creates the instance on the first call and returns the same one afterwards; the constructor
    /// is private, so this is the only way to get it.
    /// </summary>
    public static ArenaDataManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ArenaDataManager();
        }
        return _instance;
    }

    public enum ArenaDataUpdateType
    {
        Rank,
        BestRank,
        LeftTimes,
        FightPower,
        UpdateHeroList,
        UpdatePlayerList,
        ResetTime
    }

    /// <summary>
    /// Raises arenaUpdateEvent only when it has subscribers, so a call with none does nothing.
    /// </summary>
    public void Invoke(ArenaDataUpdateType type, int value)
    {
        if (arenaUpdateEvent != null)
        {
            arenaUpdateEvent(type, value);
        }
    }

    /// <summary>
    /// The setter stores the value and raises Rank on every assignment, even when the value is
    /// unchanged; the other numeric properties below follow the same pattern.
    /// </summary>
    public int myRank
    {
        set 
        {
            _myRank = value;
            Invoke(ArenaDataUpdateType.Rank, value);
        }
        get
        {
            return _myRank;
        }
    }

    public int myBestRank
    {
        set 
        {
            _myBestRank = value;
            Invoke(ArenaDataUpdateType.BestRank, value);
        }
        get
        {
            return _myBestRank;
        }
    }

    public int leftTimes
    {
        set 
        {
            _leftTimes = value;
            Invoke(ArenaDataUpdateType.LeftTimes, value);
        }
        get
        {
            return _leftTimes;
        }
    }

    public int fightPower
    {
        set
        {
            _fightPower = value;
            Invoke(ArenaDataUpdateType.FightPower, value);
        }
        get 
        {
            return _fightPower;
        }

    }

    public float countDownTime
    {
        get
        {
            return _countDownTime;
        }
        set
        {
            _countDownTime = value;
            // The event carries whole seconds: the cast truncates, so 449.7 is sent as 449.
            Invoke(ArenaDataUpdateType.ResetTime, (int)value);
        }
    }

    /// <summary>
    /// Updates the countdown without raising ResetTime, unlike the countDownTime setter, so
    /// listeners are not told.
    /// </summary>
    public void SetCountDownTime(float time)
    {
        _countDownTime = time;
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="message"></param>
    public void Init(MessageBase message)
    {
        // The success flag comes first; on false nothing else is read and no state changes.
        bool success = message.readBoolean();
        if (success)
        {
            // Reads must follow the message layout exactly, and each setter here raises its own
            // update event as it goes.
            fightPower = message.readInt();
            myRank = message.readInt();
            myBestRank = message.readInt();
            string heroStr = message.readUTF();
            pvpHeroList = ParseHeroList(heroStr);
            // The server sends the number already used, so 2 used with MaxTimes 5 gives 3 left;
            // nothing clamps the result, so a count above 5 goes negative.
            leftTimes = MaxTimes - message.readInt();
            long time = message.readLong();
            // Dividing by 1000 turns the long into seconds before the subtraction: 150000 gives
            // 600 - 150 = 450.
            countDownTime = RESET_TIME - time/1000.0f;
            haveBuyTimes = message.readInt();
            int len = message.readInt();
            // Cleared before reading so the list holds only this message's entries.
            playerList.Clear();
            for (int i = 0; i < len; i++)
            {
                ArenaPlayerData playerData = new ArenaPlayerData();
                playerData.Init(message);
                playerList.Add(playerData);
            }
            UpdateHeroData();
            // Rebuilds the arena team only after pvpHeroList has been replaced, so the team
            // matches the new line-up.
            UpdateArenaTeam();
            // Opens the main arena screen once all the data is in place.
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Arena, (int)ArenaModule.ArenaRegistUIIndex.ArenaUI, null));
        }
    }


    private void UpdateHeroData()
    {
        GameHeroManager heroManager = GameRolePlayer.GetInstance().heroManager;
        foreach (HeroSimpleData data in pvpHeroList)
        {
            GameHero hero = heroManager.GetHero(data.heroId);
        }
    }

    private void UpdateArenaTeam()
    {
        // Empties the arena team and adds the heroes back in pvpHeroList order, looking each one
        // up by heroId in the player's hero manager.
        GameRoleTeam team = GameRolePlayer.GetInstance().teamManager.GetTeam(TeamType.arena);
        team.Clear();
        GameHeroManager heroManager = GameRolePlayer.GetInstance().heroManager;
        foreach (HeroSimpleData data in pvpHeroList)
        {
            GameHero hero = heroManager.GetHero(data.heroId);
            team.Add(hero);
        }
    }

    public void UpdateHeroList(MessageBase message)
    {
        bool success = message.readBoolean();
        if (success)
        {
            // This local shadows the field; it is assigned to the property later, so FightPower
            // fires after the team is rebuilt.
            int fightPower = message.readInt();
            string heroStr = message.readUTF();
            pvpHeroList = ParseHeroList(heroStr);
            UpdateHeroData();
            UpdateArenaTeam();
            // Closes the top UI on the popup stack once the new line-up is stored.
            PopupUIStack.GetInstance().PopUI();
            this.fightPower = fightPower;
            // Signals the new line-up after FightPower has already fired.
            Invoke(ArenaDataUpdateType.UpdateHeroList, 0);
        }
        else
        {
            int errorcode = message.readInt();
        }
    }

    public void UpdatePlayerList(MessageBase message)
    {
        bool success = message.readBoolean();
        if (success)
        {
            // Replaces the opponent list in full, then raises UpdatePlayerList with 0.
            playerList.Clear();
            int count = message.readInt();
            for (int i = 0; i < count; i++)
            {
                ArenaPlayerData playerData = new ArenaPlayerData();
                playerData.Init(message);
                playerList.Add(playerData);
            }
            Invoke(ArenaDataUpdateType.UpdatePlayerList, 0);
        }
        else
        {
            int errorcode = message.readInt();
        }
    }


    /// <summary>
    /// Hero entries are separated by ';' and fields by ','; empty entries are skipped, so an empty
    /// string gives an empty list.
    /// </summary>
    public static List<HeroSimpleData> ParseHeroList(string heroListStr)
    {
        List<HeroSimpleData> dataList = new List<HeroSimpleData>();
        string[] heroArr = heroListStr.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string heroStr in heroArr)
        {
            dataList.Add(ParseHeroData(heroStr));
        }

        return dataList;
    }

    /// <summary>
    /// Fields in order are heroId, quality, starLevel and level, so "1001,3,5,40" gives hero 1001,
    /// quality 3, star level 5, level 40. Fewer than four fields, a non-number, or a value out of
    /// range for sbyte or short throws.
    /// </summary>
    public static HeroSimpleData ParseHeroData(string heroDataStr)
    {

        string[] heroArr = heroDataStr.Split(',');
        return new HeroSimpleData
        {
            heroId = Int32.Parse(heroArr[0]),
            quality = sbyte.Parse(heroArr[1]),
            starLevel = sbyte.Parse(heroArr[2]),
            level = short.Parse(heroArr[3])
        };
    }

    public void ArenaBattleResult(MessageBase message)
    {
        // Every result reads the challenge count and the reset countdown first, before the outcome
        // flag.
        leftTimes = MaxTimes - message.readInt();
        countDownTime = RESET_TIME - message.readLong() / 1000.0f;
        bool success = message.readBoolean();
        // Stores the outcome in PVPManager's winFlag for whatever reads the battle result later.
        PVPManager.GetInstance().winFlag = success;
        Debug.Log("PVP win flag["+success+"]");
        if (success)
        {
            // Saves the best rank before it is overwritten, so the previous value stays in
            // oldRank.
            oldRank = myBestRank;
            // The two ranks are in the message only on a win.
            myRank = message.readInt();
            myBestRank = message.readInt();
        }
        // Notifies the arena module with custom command 0 whether the battle was won or lost.
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Arena, 0, null));
    }


    public void ArenaBattleStartMessage(MessageBase message)
    {
        leftTimes = MaxTimes - message.readInt();
        countDownTime = RESET_TIME - message.readLong() / 1000.0f;
        // Clears the win flag at battle start so an earlier result does not carry over.
        PVPManager.GetInstance().winFlag = false;
    }

    public void ArenaBattleCertificationResultMsg(MessageBase message)
    {
        // Marks the current battle complete before anything is read, so this holds for every
        // outcome below.
        GameBattleManager.GetInstance().CurBattle.battleResult.isBattleComplete = true;
        // 1 means the result was accepted, 0 carries an error code, and any other value is
        // ignored.
        byte isSuccess = message.readByte();
        if (isSuccess == 1)
        {
            // Must be read to reach the win flag that follows it.
            int remianingTimes = message.readInt();
            bool win = message.readBoolean();
            PVPManager.GetInstance().winFlag = win;
            if (win)
            {
                oldRank = myBestRank;
                myRank = message.readInt();
                myBestRank = message.readInt();
            }
        }
        else if (isSuccess == 0)
        {
            int errorCode = message.readInt();
            // Error code -2 is skipped without an alert; every other code shows one.
            if (errorCode != -2)
            {
                AlertHelper.ShowAlert(errorCode);
            }
        }
        else
        {
            //认证失败。客户端不用处理
        }
        // Sent after every branch, failures included.
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Arena, 0, null));
    }

    public void ResetTime(MessageBase message)
    {
        bool success = message.readBoolean();
        if (success)
        {
            // Same conversion as in Init: RESET_TIME minus the long divided by 1000.
            countDownTime = RESET_TIME - message.readLong() / 1000.0f;
        }
        else
        {
            int errorCode = message.readInt();
            AlertHelper.ShowAlert(errorCode);
        }
    }

    public void BuyChallengeTimesResult(MessageBase message)
    {
        bool success = message.readBoolean();
        if (success)
        {
            // On success the bought count is replaced, not added to, and leftTimes is recomputed
            // from the used count that follows.
            haveBuyTimes = message.readInt();
            leftTimes = MaxTimes - message.readInt();
        }
        else
        {
            int errorCode = message.readInt();
            AlertHelper.ShowAlert(errorCode);
        }
    }

    public void InitArenaFightHistory(MessageBase message)
    {
        bool success = message.readBoolean();
        if (success)
        {
            fightHistoryList.Clear();
            int length = message.readInt();
            for (int i = 0; i < length; i++)
            {
                ArenaFightHistoryItemData item = new ArenaFightHistoryItemData();
                item.Init(message);
                fightHistoryList.Add(item);
            }
            // Opens the history screen after the list is filled; that screen copies
            // fightHistoryList when it opens.
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Arena, (int)ArenaModule.ArenaRegistUIIndex.FightHistoryUI, null));
        }
        else
        {
            int errorcode = message.readInt();
            AlertHelper.ShowAlert(errorcode);
        }
    }

    public void InitRankList(MessageBase message)
    {
        bool success = message.readBoolean();
        if (success)
        {
            // The rank list is kept apart from playerList, so this leaves the opponent list
            // untouched.
            rankList.Clear();
            int length = message.readInt();
            for (int i = 0; i < length; i++)
            {
                ArenaPlayerData item = new ArenaPlayerData();
                item.Init(message);
                rankList.Add(item);
            }
            // Opens the rank screen only after the list is filled.
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Arena, (int)ArenaModule.ArenaRegistUIIndex.RankInfoUI, null));
        }
        else
        {
            int errorcode = message.readInt();
            AlertHelper.ShowAlert(errorcode);
        }

    }
}
