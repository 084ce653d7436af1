/*
 * Expedition battle with exactly one challenger and one defender team, started locally through
 * InitBattleField instead of by a start message. Heroes carry expedition HP and MP across fights:
 * they are reset from stored expedition data on entry and written back when the result is
 * reported. A win or loss sends command 69 with both teams' states, the same id the base
 * dispatches to the expedition result handler.
 */
using System.Collections.Generic;
using UnityEngine;
public class ExpeditionBattle : AGameBattle
{
    /// <summary>
    /// One-based plot position within chapter 20000; SendBattleResultMessage reads plotList[index -
    /// 1].
    /// </summary>
    public byte index;
    
    public override BattleType battleType
    {
        get { return BattleType.Expedition; }
    }

    public int heroExp
    {
        get { return 0; }
    }

    public int teamExp
    {
        get { return 0; }
    }

    public bool canRestart
    {
        get { return false; }
    }

    public bool canAutoFight
    {
        get { return true; }
    }
    
    public override void SendBattleStartMessage()
    {
        return;
    }

    public void InitBattleField(int sceneId)
    {
        battleSceneResId = sceneId;
        StartBattle();
    }

    public override void StartBattle()
    {
        base.StartBattle();
		SceneModule.GetInstance().SetFirstpassTag("0");
    }


    public void InitDefender(GameCombatTeam defenderTeam)
    {
        _defenderTeamList.Clear();
        _defenderTeamList.Add(defenderTeam);
        foreach (GameHero hero in defenderTeam)
        {
            hero.ResetExpeditionLiveData();
        }
    }

    public void InitChanllenger(GameCombatTeam chanllengerTeam)
    {
        _chanllengerTeamList.Clear();
        _chanllengerTeamList.Add(chanllengerTeam);
        foreach (GameHero hero in chanllengerTeam)
        {
            hero.ResetExpeditionLiveData();
        }
    }

    protected override SteinCombatZoneData GetCombatZone
    {
        get
        {
            return SceneModule.GetInstance().GetCombatZone(0);
        }
    }

    public override void OnBattleWin()
    {
        base.OnBattleWin();
        SendBattleResultMessage(1);
    }

    public override void OnBattleLost()
    {
        base.OnBattleLost();
        SendBattleResultMessage(0);
    }

    /// <summary>
    /// Builds "roleId,heroId,expeditionHp,expeditionMp,health,energy" per unit, joined by ';' with
    /// the trailing ';' removed; health is -1 when full. A dead hero with resurrection available is
    /// revived before its health is read, and each hero's live data is stored back as expedition
    /// data.
    /// </summary>
    string GetTeamInfo(RtsTeam team)
    {
        string info = string.Empty;
        foreach (ASteinCharacterBase c in team.units)
        {
            GameHero hero = c.characterModel;
            info += GameRolePlayer.GetInstance().RoleId;
            info += ",";
            info += hero.heroId.ToString();
            info += ",";
            info += hero.expeditionHp.ToString();
            info += ",";
            info += hero.expeditionMp.ToString();
            info += ",";
            if (hero.IsDead && hero.canResurrection)
            {
                hero.TriggerResurrentSkill();
            }
            int health = hero.Health == hero.MaxHealth ? -1 : hero.Health;
            info += health.ToString();
            info += ",";
            info += hero.Energy.ToString();
            info += ";";

            hero.SetExpeditionLiveData();
        }
        if (info.Length > 0) info = info.Remove(info.Length - 1);
        return info;
    }

    /// <summary>
    /// On a win HP and MP are reset before the team info is captured; on a loss the challenger's
    /// are cleared only afterwards, so the message carries the values from before clearing. If
    /// chapter 20000 is missing nothing is sent; the battle log is attached only to wins.
    /// </summary>
    private void SendBattleResultMessage(byte winFlag)
    {
        if (winFlag!=0)
        {
            curCombat.ResetCharacterHpAndMp();
        }
        string offenseTeamInfo = GetTeamInfo(curCombat.challengerTeam);
        string defenderTeamInfo = GetTeamInfo(curCombat.defenderTeam);
        if (winFlag == 0)
        {
            curCombat.ClearHpAndMp(curCombat.challengerTeam);
        }
        MessageBase message = NetworkManager.GetInstance().GetMessage(69);
        ChapterData chapterData = ChapterDataForm.GetInstance().GetData(20000);
        if (chapterData == null)
        {
            return;
        }
        PlotData plotData = chapterData.plotList[index - 1];
        message.writeInt(plotData.plotId);
        message.writeByte(plotData.plotType);
        message.writeByte(index);
        message.writeUTF(offenseTeamInfo);
        message.writeUTF(defenderTeamInfo);
        message.writeByte(winFlag);
        if (winFlag == 1)
        {
            BattleLogBuilder.GetInstance().WriteLogMessage(message);
        }
        NetworkManager.GetInstance().SendMessage(message);
    }

    public override void OnBattleComplete()
    {
        base.OnBattleComplete();
    }

    public override void Release()
    {
        
        base.Release();
    }
}
