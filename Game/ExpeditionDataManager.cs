/*
 * Holds the client's expedition state as a lazily created singleton: the ordered list of plot
 * nodes, the current arrow node, the remaining reset count, and fixed layout tables. Server
 * replies enter through the public handlers, which read fields from a MessageBase in a fixed
 * order, update the plot list and then notify the Expedition module or show an alert.
 * InitExpedition rebuilds and sorts the list, and GetArrowPointIndex then recomputes currentPlot
 * from it. The battle handlers also build the defender team and apply hero HP and MP values sent
 * by the server.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ExpeditionDataManager
{
    /// <summary>
    /// Created on the first GetInstance call; the private constructor blocks other instances.
    /// </summary>
    private static ExpeditionDataManager _instance;
    private ExpeditionDataManager()
    {
        // Chapter widths are filled per instance, while the mask and reward tables are static and
        // filled by the static constructor.
        InitChapterSizeList();
    }

    public static ExpeditionDataManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ExpeditionDataManager();
        }
        return _instance;
    }

    static ExpeditionDataManager()
    {
        // Cloud mask widths keyed by 1-based chapter number.
        chapterMaskSizeMap = new Dictionary<int, int>
        {
            {1,790 },
            {2,710 },
            {3, 510},
        };
        // Reward icon positions keyed by 1-based plot number, 1 through 15.
        rewardItemPosMap = new Dictionary<int, Vector3>
        {
            {1, new Vector3(258,-294,0)},
            {2, new Vector3(367,-84,0)},
            {3, new Vector3(465,-318,0)},
            {4, new Vector3(742,-274,0) },
            {5, new Vector3(820,-84,0)},
            {6, new Vector3(914,-311,0) },
            {7, new Vector3(1200,-287,0) },
            {8, new Vector3(1295,-83,0) },
            {9, new Vector3(1386,-306,0) },
            {10, new Vector3(1666,-291,0) },
            {11, new Vector3(1758,-81,0) },
            {12, new Vector3(1852,-295,0) },
            {13, new Vector3(2111,-294,0) },
            {14, new Vector3(2196,-83,0) },
            {15, new Vector3(2258,-309,0) },
        };
    }


    /// <summary>
    /// Builds a local 15-plot list without the server: plots 1 to curIndex are passed with rewards
    /// collected, the rest are unpassed. curIndex 4, for example, puts the arrow on plot 5.
    /// </summary>
    public void DebugInit(byte curIndex)
    {
        plotDataList.Clear();

        for (byte i = 1; i <= curIndex; i++)
        {
            var plotData = new ExpeditionPlotData();
            plotData.index = i;
            plotData.isPass = true;
            plotData.rewardState = ExpeditionPlotRewardState.GetRewardAlready;
            plotDataList.Add(plotData);
        }

        for (byte i = (byte)(curIndex + 1); i <= 15; i++)
        {
            var plotData = new ExpeditionPlotData();
            plotData.index = i;
            plotData.isPass = false;
            plotData.rewardState = ExpeditionPlotRewardState.CannotGetReward;
            plotDataList.Add(plotData);
        }
        currentPlot = GetArrowPointIndex();
    }

    private void InitChapterSizeList()
    {
        // Widths of chapters 0, 1 and 2 in that order, read by position in ExpeditionChapterItem.
        chapterSizeList = new List<int>();
        chapterSizeList.Add(1326);
        chapterSizeList.Add(654);
        chapterSizeList.Add(632);
    }

    private static Dictionary<int, int> chapterMaskSizeMap;

    public int GetChapterMaskSize(int index)
    {
        // An unknown chapter number leaves size at 0, so the mask gets zero width.
        int size = 0;
        chapterMaskSizeMap.TryGetValue(index, out size);
        return size;
    }

    /// <summary>
    /// 奖励物品位置
    /// </summary>
    private static Dictionary<int, Vector3> rewardItemPosMap;

    public Vector3 GetRewardPos(int index)
    {
        // An unknown plot number places the reward at the origin.
        if (rewardItemPosMap.ContainsKey(index))
        {
            return rewardItemPosMap[index];
        }
        return Vector3.zero;
    }


    public ExpeditionPlotData GetPlotData(int index)
    {
        // Plot numbers are 1-based and map to list position index-1, which relies on the list
        // being sorted and numbered without gaps; out-of-range numbers give null.
        if (index < 1 || index > plotDataList.Count)
        {
            return null;
        }
        return plotDataList[index - 1];
    }

    /// <summary>
    /// 获得箭头指向的节点索引
    /// </summary>
    /// <returns></returns>
    private int GetArrowPointIndex()
    {
        // Picks the first plot that is unpassed, or passed with a reward still to claim; if every
        // plot is finished the arrow stays on 15. With plots 1 to 4 claimed and plot 5 passed but
        // unclaimed, it returns 5.
        int result = 15;
        foreach (var item in plotDataList)
        {
            if (!item.isPass)
            {
                result = item.index;
                break;
            }
            if (item.isPass && item.rewardState == ExpeditionPlotRewardState.CanGetReward)
            {
                result = item.index;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// 远征节点数据
    /// </summary>
    public List<ExpeditionPlotData> plotDataList = new List<ExpeditionPlotData>();

    /// <summary>
    /// 当前节点
    /// </summary>
    public int currentPlot = 12;

    /// <summary>
    /// 章尺寸列表
    /// </summary>
    public List<int> chapterSizeList;

    /// <summary>
    /// Written directly by InitExpedition, which skips the notification the property setter sends.
    /// </summary>
    private int _canResetTimes;

    /// <summary>
    /// 剩余重置次数
    /// </summary>
    public int canResetTimes
    {
        get
        {
            return _canResetTimes;
        }
        // Each assignment notifies the Expedition module with custom command 2 and no payload.
        set
        {
            _canResetTimes = value;
            SteinModuleManager.GetInstance().CallModule(
                new CustomModuleCommand(SteinModuleId.Expedition,
                    2, null));
        }
    }

    private int ExpeditionPlotCompare(ExpeditionPlotData x, ExpeditionPlotData y)
    {
        // Null entries sort before all others; non-null plots sort by ascending index.
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            return -1;
        }

        if (y == null)
        {
            return 1;
        }
        return x.index.CompareTo(y.index);
    }

    /// <summary>
    /// A reset expedition starts every hero at full health, with no energy and its revival unused.
    /// </summary>
    private void ResetHeroState()
    {
        foreach (RoleHero hero in GameRolePlayer.GetInstance().heroManager)
        {
            hero.expeditionHp = -1;
            hero.expeditionMp = 0;
            hero.havaTriggerDeathSkill = false;
        }
    }

    #region 协议请求相关
    //协议初始化
    private void InitExpedition(MessageBase message)
    {
        // Wire order: reset count, plot count, then each plot's own fields as read by
        // ExpeditionPlotData.InitData.
        this._canResetTimes = message.readInt();
        int length = message.readInt();
        plotDataList.Clear();

        for (int i = 0; i < length; i++)
        {
            var plotData = new ExpeditionPlotData();
            plotData.InitData(message);
            plotDataList.Add(plotData);
        }

        // The server's order is not relied on; sorting keeps GetPlotData's index-1 lookup valid.
        plotDataList.Sort(ExpeditionPlotCompare);
        currentPlot = GetArrowPointIndex();

    }

    /// <summary>
    /// 初始化远征信息，从获取战队信息直接过来的
    /// </summary>
    /// <param name="message"></param>
    public void InitExpeditionInfo(MessageBase message)
    {
        // On failure the trailing error code is read and dropped, so no UI opens.
        var success = message.readBoolean();
        if (success)
        {
            this.InitExpedition(message);

            //通知远征界面开始创建
            SteinModuleManager.GetInstance().CallModule(
                new UIControlCommand(UIControlCommand.UICommand.Open,
                SteinModuleId.Expedition, 0, true, null));
        }
        else
        {
            message.readInt();
        }
    }

    /// <summary>
    /// 重置远征
    /// </summary>
    /// <param name="message"></param>
    public void ResetTimes(MessageBase message)
    {
        var success = message.readBoolean();
        if (success)
        {
            // Hero HP, energy and revival are cleared before the new plot list is loaded.
            ResetHeroState();
            this.InitExpedition(message);
            SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Expedition, ExpeditionModule.ExpeditionCommandOperation.ResetExpedition, null));
        }
        else
        {
            // The error code is turned into localized text and shown for 2 seconds.
            var errCode = message.readInt();
            string alertStr = ManualLangCommon.GetString(errCode);
            AlertHelper.ShowTextAlert(alertStr, 2f);
        }
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void ResetRewardState(MessageBase message)
    {
        var success = message.readBoolean();
        if (success)
        {
            // Only a known plot is marked collected, but the arrow is recomputed and the module
            // receives command 1 with the plot index either way.
            byte index = message.readByte();
            var plotData = GetPlotData(index);
            if (plotData != null)
            {
                plotData.rewardState = ExpeditionPlotRewardState.GetRewardAlready;
            }
            currentPlot = GetArrowPointIndex();
            SteinModuleManager.GetInstance().CallModule(
                new CustomModuleCommand(SteinModuleId.Expedition,
                1, index));
        }
        else
        {
            var errCode = message.readInt();
            AlertHelper.ShowTextAlert(errCode, 2f);
        }
    }

    /// <summary>
    /// 远征挑战结果
    /// </summary>
    /// <param name="message"></param>
    public void ExpeditionBattleResult(MessageBase message)
    {
        var success = message.readBoolean();
        // The current battle is marked complete before the success flag is checked, so it also
        // ends on an error reply.
        GameBattleManager.GetInstance().CurBattle.battleResult.isBattleComplete = true;

        if (success)
        {
            //更新守城方信息
            var index = message.readByte();
            // Read order: plot index, win flag, then the challenger HP and MP string, which is
            // consumed even after a loss.
            var won = message.readBoolean();
            var plotData = GetPlotData(index);
            UpdateChallengerHpAndMp(message);

            //更新到内存数据
            if (won)
            {
                plotData.isPass = true;
                plotData.rewardState = ExpeditionPlotRewardState.CanGetReward;
            }

        }
        else
        {
            var errCode = message.readInt();
            switch (errCode)
            {
                // Error code -2 ends the battle without an alert; any other code shows one.
                case -2:
                    break;
                default:
                    AlertHelper.ShowAlert(errCode,null,null,null,null,null,null);
                    break;
            }
        }
    }

    /// <summary>
    /// 初始化远征战斗
    /// </summary>
    public void InitBattle(MessageBase message)
    {
        var success = message.readBoolean();
        if (success)
        {
            var index = message.readByte();

            // Builds the defenders from the rest of the message before any UI changes.
            var defenderTeam = this.InitDefenderTeam(message, index);
            // An empty defender team shows a localized alert and leaves the current screens open.
            if (defenderTeam.Count <= 0)
            {
                string str = ManualLangCommon.GetString(33008);
                AlertHelper.ShowTextAlert(str, 2);
                return;
            }
            else
            {
                // The Team and Chapter screens are closed before the battle is created.
                SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close,
                    SteinModuleId.Team, 0, null, null));
                SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close,
                    SteinModuleId.Chapter, 1, null, null));

                GameBattleManager.GetInstance().RefreshBattle(BattleType.Expedition);
                ExpeditionBattle battle = GameBattleManager.GetInstance().CurBattle as ExpeditionBattle;
                battle.index = index;
                // The challenger is always team slot 7.
                battle.InitChanllenger(GameRolePlayer.GetInstance().teamManager.GetTeam(7));
                battle.InitDefender(defenderTeam);

                ///初始化战场
                ChapterData chapter = ChapterDataForm.GetInstance().GetData(20000);
                if (chapter == null)
                    return;

                // Plot numbers are 1-based, so the scene comes from position index-1 of that
                // chapter's plot list.
                PlotData plot = chapter.plotList[index - 1];
                battle.InitBattleField(plot.sceneId);
            }
        }
        else
        {
            var errCode = message.readInt();
            AlertHelper.ShowAlert(errCode, null, null, null, null, null, null);
        }
    }

    private void UpdateChallengerHpAndMp(MessageBase message)
    {
        // The string holds groups of four numbers split by ',' or ';': position, hero id, HP, MP.
        // "1,101,500,30;2,102,0,0" sets hero 101 to 500 HP and 30 MP and hero 102 to 0 and 0.
        var hpAndMpStr = message.readUTF();
        if (string.IsNullOrEmpty(hpAndMpStr))
        {
            return;
        }

        var hpAndMpArray = hpAndMpStr.Split(new char[] { ',', ';' });
        int i = 0;
        while (i < hpAndMpArray.Length)
        {
            int posId = int.Parse(hpAndMpArray[i]);
            int heroId = int.Parse(hpAndMpArray[i + 1]);
            int hp = int.Parse(hpAndMpArray[i + 2]);
            int mp = int.Parse(hpAndMpArray[i + 3]);
            i += 4;
            // Hero ids that the player does not own are skipped.
            var gameHero = GameRolePlayer.GetInstance().heroManager.GetHero(heroId);
            if (gameHero != null)
            {
                gameHero.expeditionHp = hp;
                gameHero.expeditionMp = mp;
            }
        }
    }

    /// <summary>
    /// 初始化守城方英雄
    /// </summary>
    /// <param name="message"></param>
    public GameCombatTeam InitDefenderTeam(MessageBase message, byte index)
    {
        //怪物信息
        var plotData = GetPlotData(index);
        var roleId = plotData.roleId;
        // Every defender hero gets this one monster, built from the plot's roleId, as its owner.
        var monster = new LODMonster(roleId);

        //战队信息
        var teamSize = message.readInt();
        var defenderTeam = new GameCombatTeam();
        // Every field, including all 25 floats, is read even for heroes that are then skipped,
        // keeping the message aligned for the next hero.
        for (int i = 0; i < teamSize; i++)
        {
            //添加的英雄信息
            var heroId = message.readInt();
            var posId = message.readShort();
            var state = message.readByte();
            var quality = message.readByte();
            var whereabouts = message.readInt();
            var heroHp = message.readInt();
            var hasDeathSkill = message.readBoolean();
            var skillIdsStr = message.readUTF();
            int propertyCount = 25;
            var propertys = new float[propertyCount];
            for (int j = 0; j < propertyCount; j++)
            {
                propertys[j] = message.readFloat();
            }

            // A hero is added only when this value is positive or -1; -1 is also the value
            // ResetHeroState gives heroes at the start of an expedition.
            if (whereabouts > 0 || whereabouts == -1)
            {
                var heroData = GameHeroDataForm.GetInstance().GetData(heroId);
                var hero = new GameHero(heroData, posId, quality, state, false);
                hero.owner = monster;
                hero.InitSkillList(skillIdsStr);
                hero.InitHeroProperty(propertys);
                hero.expeditionHp = whereabouts;
                hero.expeditionMp = heroHp;
                hero.havaTriggerDeathSkill = hasDeathSkill;
                defenderTeam.Add(hero);
            }
        }
        return defenderTeam;
    }
    #endregion
}
