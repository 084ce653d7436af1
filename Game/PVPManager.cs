/*
 * Singleton that turns server battle-start messages into a PVP battle. InitBattle and
 * StartPVPBattle read a leading flag. On success, PrepareBattle resets the current battle as
 * NormalPVP, reads the challenger team and then the defender team from the same message, and hands
 * the rest to ArenaDataManager before the battle field is set up. For each hero it stores a seed
 * keyed by scene position per side; GetSeed reads it and SetSeed overwrites it. targetPlayerId
 * must be set before a battle is prepared, because it becomes the owner role ID of the defender
 * heroes.
 */
using System.Collections.Generic;

public class PVPManager
{
    /// <summary>
    /// Scene resource ID passed to PVPBattle.InitBattleField for every battle set up here.
    /// </summary>
    private const int sceneId = 5002;
    private static PVPManager _instance = null;

    public bool winFlag = false;
    public int targetPlayerId;
    /// <summary>
    /// Set only by a successful StartPVPBattle; InitBattle leaves it unchanged, and PVPBattle sends
    /// it back with the result.
    /// </summary>
    public int recordId;

    private Dictionary<byte, int> challengerSeedMap = new Dictionary<byte, int>();
    private Dictionary<byte, int> defenderSeedMap = new Dictionary<byte, int>();

    private PVPManager()
    {
    }

    public static PVPManager GetInstance()
    {
        if(_instance == null)
        {
            _instance = new PVPManager();
        }
        return _instance;
    }

    public void InitBattle(MessageBase message)
    {
        // A false flag here is ignored: no alert is shown and no record ID is read.
        bool read = message.readBoolean();
        if(read)
        {
            this.PrepareBattle(message);
            this.InitBattleField();
        }
    }

    public void StartPVPBattle(MessageBase message)
    {
        byte isValid = message.readByte();
        if (isValid == 1)
        {
            recordId = message.readInt();
            this.PrepareBattle(message);
            this.InitBattleField();
        }
        else
        {
            // On failure the message holds a tip ID, which is looked up through ManualLangCommon
            // and shown as a text alert.
            int tipId = message.readInt();
            string content = ManualLangCommon.GetString(tipId);
            AlertHelper.ShowTextAlert(content, 2f);
        }
    }

    private void PrepareBattle(MessageBase message)
    {
        // The seed maps are cleared first because InitTeam uses Dictionary.Add, and a position
        // left over from an earlier battle would throw.
        this.challengerSeedMap.Clear();
        this.defenderSeedMap.Clear();
        GameBattleManager.GetInstance().RefreshBattle(BattleType.NormalPVP);

        // RefreshBattle must leave a PVPBattle as CurBattle; otherwise the as-cast yields null.
        PVPBattle battle = GameBattleManager.GetInstance().CurBattle as PVPBattle;

        // Read order matters: the challenger block, then the defender block, then arena data, all
        // from one message stream.
        GameCombatTeam gct = this.InitTeam(message, this.challengerSeedMap, GameRolePlayer.GetInstance().roleId);
        battle.InitChanllenger(gct);

        GameCombatTeam dt = this.InitTeam(message, this.defenderSeedMap, this.targetPlayerId);
        battle.InitDefender(dt);

        ArenaDataManager.GetInstance().ArenaBattleStartMessage(message);

    }

    private void InitBattleField()
    {
        PVPBattle battle = GameBattleManager.GetInstance().CurBattle as PVPBattle;
        battle.InitBattleField(PVPManager.sceneId);
    }

    private GameCombatTeam InitTeam(MessageBase message, Dictionary<byte, int> seedMap, int roleId)
    {
        int memberCount = message.readInt();
        // One owner object per team carries the side's role ID, which PVPBattle matches when
        // looking up heroes.
        LODMonster nullPlayer = new LODMonster(roleId);

        GameCombatTeam gct = new GameCombatTeam();
        for(byte i = 0; i < memberCount; i++)
        {
            // Per hero the read order is role ID, scene position, seed, star level, quality, max
            // life as a short, skill data, then an int count followed by that many attribute
            // floats.
            int roleID = message.readInt();
            HeroData heroData = GameHeroDataForm.GetInstance().GetData(roleID);
            byte scenePos = message.readByte();
            int seed = message.readInt();
            byte starLevel = message.readByte();
            byte quality = message.readByte();
            short maxLife = message.readShort();
            GameHero hero = new GameHero(heroData, maxLife, quality, starLevel, false);
            hero.owner = nullPlayer;
            hero.scenePos = scenePos;
            // Two heroes with the same scene position in one team throw here, because Add refuses
            // an existing key.
            seedMap.Add(hero.scenePos, seed);

            hero.ReadSkillDataMessage(message, false);

            int valueCount = message.readInt();
            float[] changedAttrList = new float[valueCount];
            for(int j = 0; j < valueCount; j++)
            {
                changedAttrList[j] = message.readFloat();
            }
            hero.InitHeroProperty(changedAttrList);
            gct.Add(hero);
        }
        return gct;
    }

    public int GetSeed(CharacterCampType campType, byte pos)
    {
        int seed = 0;
        if(campType == CharacterCampType.Friendly)
        {
            // A position that was never loaded leaves seed at 0, so callers get 0 rather than an
            // error.
            this.challengerSeedMap.TryGetValue(pos, out seed);
        }
        else
        {
            this.defenderSeedMap.TryGetValue(pos, out seed);
        }
        return seed;
    }

    public void SetSeed(CharacterCampType campType, byte pos, int seed)
    {
        if(campType == CharacterCampType.Friendly)
        {
            // Only positions loaded by InitTeam can change; seeds for unknown positions are
            // ignored.
            if(this.challengerSeedMap.ContainsKey(pos))
            {
                this.challengerSeedMap[pos] = seed;
            }
        }
        else
        {
            if(this.defenderSeedMap.ContainsKey(pos))
            {
                this.defenderSeedMap[pos] = seed;
            }
        }
    }
}
