/*
 * Holds one side of a recorded arena fight: the player's id, name, level and icon, the ranks
 * before and after the battle, and the hero line-up. Init reads the fields in message order and
 * parses the line-up with ArenaDataManager.ParseHeroList. It takes the side's win flag and camp
 * from the caller, not from the message.
 */
using System.Collections.Generic;


public class ArenaFightHistoryData
{

    public bool winFlag;
    public bool isChallengeCamp;
    public int roleId;
    public string roleName;
    public int IconId;
    public short level;
    /// <summary>
    /// 战斗前排行
    /// </summary>
    public int rankBeforeBattle;
    /// <summary>
    /// 战斗后排行
    /// </summary>
    public int rankAfterBattle;
    /// <summary>
    /// 英雄数据
    /// </summary>
    public List<HeroSimpleData> pvpHeroList = new List<HeroSimpleData>();

    public ArenaFightHistoryData()
    {

    }

    /// <summary>
    /// The caller supplies both flags; ArenaFightHistoryItemData gives the defender the opposite
    /// win flag.
    /// </summary>
    public void Init(MessageBase message, bool winFlag, bool isChallengerCampFlag)
    {

        roleId = message.readInt();
        rankBeforeBattle = message.readInt();
        rankAfterBattle = message.readInt();
        level = message.readShort();
        IconId = message.readInt();
        roleName = message.readUTF();
        string heroStr = message.readUTF();
        pvpHeroList = ArenaDataManager.ParseHeroList(heroStr);
        this.winFlag = winFlag;
        this.isChallengeCamp = isChallengerCampFlag;
    }
}
