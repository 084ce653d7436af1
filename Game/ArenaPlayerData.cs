/*
 * One arena player entry, used for both the opponent list and the rank list. Init reads id, name,
 * icon, level, fight power and rank in that exact message order, then parses the hero line-up
 * string. Init does not read guildName.
 */
using System.Collections.Generic;


public class ArenaPlayerData
{

    public int roleId;
    public short level;
    public string roleName;
    public int roleIcon;
    public int rank;
    public int fightPower;
    public string guildName;
    /// <summary>
    /// 英雄数据
    /// </summary>
    public List<HeroSimpleData> pvpHeroList = new List<HeroSimpleData>();

    public ArenaPlayerData()
    {

    }

    public virtual void Init(MessageBase message)
    {
        roleId = message.readInt();
        roleName = message.readUTF();
        roleIcon = message.readInt();
        level = message.readShort();
        fightPower = message.readInt();
        rank = message.readInt();
        string heroStr = message.readUTF();
        pvpHeroList = ArenaDataManager.ParseHeroList(heroStr);
    }
}
