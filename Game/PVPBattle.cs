/*
 * Runs a player-versus-player battle built from server data. PVPManager supplies one challenger
 * team and one defender team, then InitBattleField sets the scene, starts the battle and resets
 * the battle log. A win or a loss sends a result message with the record ID and a win flag, and
 * only a win also carries the battle log. GetHero and GetCharacter find a fighter by owner role
 * ID, scene position and camp, where the Friendly camp means the challenger side.
 */
using UnityEngine;

public class PVPBattle : AGameBattle
{
    public override BattleType battleType
    {
        get
        {
            return BattleType.NormalPVP;
        }
    }

    public override void SendBattleStartMessage()
    {
        // Message 14 is sent with nothing written into it.
        MessageBase message = NetworkManager.GetInstance().GetMessage((short)14);
        NetworkManager.GetInstance().SendMessage(message);
    }
    
    public override void StartBattle()
    {
        base.StartBattle();
    }

    public PVPBattle()
    {
    }

    protected override SteinCombatZoneData GetCombatZone
    {
        get
        {
            // Always uses the scene's combat zone at index 0.
            return SceneModule.GetInstance().GetCombatZone(0);
        }
    }

    public void InitChanllenger(GameCombatTeam chanllengerTeam)
    {
        // Each side holds exactly one team, and the team from any earlier battle is cleared first.
        this._chanllengerTeamList.Clear();
        this._chanllengerTeamList.Add(chanllengerTeam);

        foreach (GameHero hero in chanllengerTeam)
        {
            hero.ResetLiveData();
            // Only challenger heroes get resurrectionCount reset to 0; defender heroes keep their
            // current value.
            hero.resurrectionCount = 0;
        }

    }

    public void InitDefender(GameCombatTeam defenderTeam)
    {
        this._defenderTeamList.Clear();
        this._defenderTeamList.Add(defenderTeam);

        foreach (GameHero hero in defenderTeam)
        {
            hero.ResetLiveData();
        }

    }

    public void InitBattleField(int sceneId)
    {
        this.battleSceneResId = sceneId;

        this.StartBattle();

        this.battleSceneBgmId = 8;

        // The log builder is initialised at every battle setup, so the log sent on a win covers
        // only this battle.
        BattleLogBuilder.GetInstance().Init();
    }

    public override void OnBattleWin()
    {
        base.OnBattleWin();

        // The flag byte is 1 here and 0 in OnBattleLost.
        this.SendBattleResultMessage(1);
    }

    public override void OnBattleLost()
    {
        base.OnBattleLost();

        this.SendBattleResultMessage(0);
    }

    private void SendBattleResultMessage(byte winFlag)
    {
        MessageBase message = NetworkManager.GetInstance().GetMessage((short)75);
        message.writeInt(PVPManager.GetInstance().recordId);
        message.writeByte(winFlag);

        // On a win the log is written after the record ID and flag, then the builder is released.
        if(winFlag == 1)
        {
            BattleLogBuilder.GetInstance().WriteLogMessage(message);
            BattleLogBuilder.GetInstance().Release();
        }
        NetworkManager.GetInstance().SendMessage(message);
    }

    public override void OnBattleComplete()
    {
        base.OnBattleComplete();
    }
    
    public GameHero GetHero(int roleId, byte pos, byte camp)
    {
        GameHero hero = null;
        if(camp == (byte)CharacterCampType.Friendly)
        {
            // Friendly maps to the challenger team; any other camp value searches the defender
            // team.
            hero = TryGetHero(this.GetChallenger, roleId, pos);
        }
        else
        {
            hero = TryGetHero(this.GetDefender, roleId, pos);
        }
        return hero;
    }

    public ASteinCharacterBase GetCharacter(int roleId, byte pos, byte camp)
    {
        ASteinCharacterBase character = null;
        if(camp == (byte)CharacterCampType.Friendly)
        {
            character = TryGetCharacter(this.GetChallenger, roleId, pos);
        }
        else
        {
            character = TryGetCharacter(this.GetDefender, roleId, pos);
        }
        return character;
    }

    private GameHero TryGetHero(GameCombatTeam teamData, int roleId, byte pos)
    {
        GameHero hero = null;
        // Returns the first hero matching both owner role ID and position, or null. In a team
        // built by PVPManager all heroes share one owner, so with roleId 7 and pos 2 the role ID
        // selects player 7's side and the position selects the hero.
        foreach(GameHero heroInTeam in teamData)
        {
            if(heroInTeam.owner.RoleId == roleId
                && heroInTeam.scenePos == pos)
            {
                hero = heroInTeam;
                break;
            }
        }
        return hero;
    }

    private ASteinCharacterBase TryGetCharacter(GameCombatTeam teamData, int roleId, byte pos)
    {
        ASteinCharacterBase character = null;
        foreach(GameHero heroInTeam in teamData)
        {
            if(heroInTeam.owner.RoleId == roleId
                && heroInTeam.scenePos == pos)
            {
                // Same search as TryGetHero, but returns the hero's character object.
                character = heroInTeam.character;
                break;
            }
        }
        return character;
    }
}
