// Stand-in game server: the role's name and avatar (TeamInfoModule, GameRolePlayer icon lists) and its level (exp from
// level.xml, functions opened by levelfunction.xml).
using System.Collections.Generic;
using System.Xml;

public partial class TcpServer
{
    public const short CHANGE_ROLENAME = 4;
    public const short ICON_CHANGE = 25;
    public const short ICON_LIST = 30;
    public const short ICON_UPDATE = 31;

    // GameRolePlayer.IconGroupType.
    private const byte ICON_GROUP_BASIC = 1;
    private const byte ICON_GROUP_EXTEND = 2;
    private const byte ICON_GROUP_HERO = 3;

    // The diamonds a rename costs after the first one (ChangeNameUI's prompt, text 1099).
    private const int RENAME_COST = 100;

    // Alert text ids (UI language form): not enough diamonds; the name is the role's name already.
    public const int ERROR_NO_DIAMONDS = 203;
    public const int ERROR_SAME_NAME = 1410;

    // In: UTF name. Out (CHANGE_ROLENAME, TeamInfoModule.ProcessChangeNameMessage): byte 1, int rename count; or
    // byte 0, int alert id. The first naming (of an empty name) and the first rename are free, later ones cost
    // RENAME_COST diamonds (pushed).
    private void ChangeRoleName(Connection connection, short session, MessageReader request)
    {
        string name = request.ReadUTF().Trim();
        Role role = RoleOf(connection);
        bool first = string.IsNullOrEmpty(role.name);
        bool paid = !first && role.changeNameCount > 0;
        MessageWriter reply = new MessageWriter();
        int error = name.Length == 0 || name == role.name ? ERROR_SAME_NAME : paid && role.diamonds < RENAME_COST ? ERROR_NO_DIAMONDS : 0;
        if (error != 0)
        {
            Program.Log("tcp", "rename to \"" + name + "\" refused: " + error);
            reply.WriteByte(0);
            reply.WriteInt(error);
            Send(connection, CHANGE_ROLENAME, session, reply);
            return;
        }
        if (!first)
        {
            role.changeNameCount++;
        }
        if (paid)
        {
            role.diamonds -= RENAME_COST;
            PushProperties(connection, PROPERTY_GOLD, role.diamonds);
        }
        role.name = name;
        _store.Save();
        reply.WriteByte(1);
        reply.WriteInt(role.changeNameCount);
        Send(connection, CHANGE_ROLENAME, session, reply);
        Program.Log("tcp", "renamed \"" + name + "\", renames " + role.changeNameCount + ", diamonds " + role.diamonds);
    }

    // In: int icon id, one of the role's icons (ICON_LIST). Out (ICON_CHANGE, GameRolePlayer.ProcessIconChangeMessage):
    // byte 1 changed, 0 not.
    private void ChangeRoleIcon(Connection connection, short session, MessageReader request)
    {
        int iconId = request.ReadInt();
        Role role = RoleOf(connection);
        bool held = RoleIcons(role).Contains(iconId);
        if (held)
        {
            role.iconId = iconId;
            _store.Save();
        }
        MessageWriter reply = new MessageWriter();
        reply.WriteByte((byte)(held ? 1 : 0));
        Send(connection, ICON_CHANGE, session, reply);
        Program.Log("tcp", "icon " + iconId + (held ? " set" : " refused: not the role's"));
    }

    // GameRolePlayer.ProcessIconListMessage: basic, extended and hero icons, each byte group type, short count,
    // count x int icon id. The role's icons are its heroes' heads (hero.xml heroHeadId); the basic and extended groups
    // have no data and stay empty.
    private static MessageWriter IconList(Role role)
    {
        List<int> heroIcons = RoleIcons(role);
        MessageWriter w = new MessageWriter();
        w.WriteByte(ICON_GROUP_BASIC);
        w.WriteShort(0);
        w.WriteByte(ICON_GROUP_EXTEND);
        w.WriteShort(0);
        w.WriteByte(ICON_GROUP_HERO);
        w.WriteShort((short)heroIcons.Count);
        foreach (int icon in heroIcons)
        {
            w.WriteInt(icon);
        }
        return w;
    }

    // ICON_UPDATE push, GameRolePlayer.ProcessIconUpdateMessage: byte group type, int icon id: the head of a new hero.
    private static void PushIconUpdate(Connection connection, int heroId)
    {
        MessageWriter w = new MessageWriter();
        w.WriteByte(ICON_GROUP_HERO);
        w.WriteInt(ChapterInt(ChapterRow("hero.xml", "heroId", heroId), "heroHeadId"));
        Send(connection, ICON_UPDATE, PUSH_SESSION, w);
    }

    private static List<int> RoleIcons(Role role)
    {
        List<int> icons = new List<int>();
        foreach (Hero hero in role.heroes)
        {
            icons.Add(ChapterInt(ChapterRow("hero.xml", "heroId", hero.id), "heroHeadId"));
        }
        return icons;
    }

    // Adds exp to the role: past its level's maxExp (level.xml; SteinPlayer.curExp rolls over only above it) it takes
    // the next level while level.xml has one, and each level reached opens the functions of levelfunction.xml whose
    // condition (type 0) is that level. Pushes ROLE_PROPERTY level and exp, then EXTRA_FUNCTION_UPDATE for each
    // function opened (state 2, usable). The caller saves the role.
    private static void RoleGainExp(Connection connection, Role role, int exp)
    {
        short oldLevel = role.level;
        role.exp += exp;
        XmlElement level = ChapterRow("level.xml", "level", role.level);
        while (level != null && role.exp > ChapterInt(level, "maxExp") && ChapterRow("level.xml", "level", role.level + 1) != null)
        {
            role.exp -= ChapterInt(level, "maxExp");
            role.level++;
            level = ChapterRow("level.xml", "level", role.level);
        }
        if (level != null && role.exp > ChapterInt(level, "maxExp"))
        {
            role.exp = ChapterInt(level, "maxExp");
        }
        PushProperties(connection, PROPERTY_LEVEL, role.level, PROPERTY_CUR_EXP, role.exp);
        List<string> opened = new List<string>();
        foreach (XmlElement row in ClientRows("levelfunction.xml"))
        {
            int id = ChapterInt(row, "id");
            int at = ChapterInt(row, "conditionValue");
            if (ChapterInt(row, "conditionType") == 0 && at > oldLevel && at <= role.level && !role.functions.Exists(f => f.id == id))
            {
                Function function = new Function();
                function.id = id;
                function.state = 2;
                role.functions.Add(function);
                PushFunctionUpdate(connection, id, function.state);
                opened.Add(id.ToString());
            }
        }
        Program.Log("tcp", "role exp +" + exp + ": level " + role.level + ", exp " + role.exp
            + (opened.Count > 0 ? ", functions opened " + string.Join(",", opened) : ""));
    }
}
