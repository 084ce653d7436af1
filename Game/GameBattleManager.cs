/*
 * Keeps one shared battle manager that owns the current battle, creates the battle and result
 * types for each BattleType, and passes network messages and frame updates on to that battle.
 * Startup registers it with the network manager and the divided updater, and Terminate removes it
 * again. RefreshBattle swaps in a new battle, hooks its completion and state events, and resets
 * the flags. ClearBattle and Release tear the battle down. It also relays guide events to
 * subscribers and computes PVP level bonuses that other code reads through properties.
 */
using UnityEngine;

public class GameBattleManager : IMessageListener,IUpdateListener
{
	#region define

    /// <summary>
    /// Lazily created by GetInstance; the constructor is protected, so GetInstance is the way to
    /// get the manager.
    /// </summary>
    protected static GameBattleManager _instance;

    protected AGameBattle _curBattle;
    public bool isInBattleResultUI = false;
    /// <summary>
    /// 战场里面是否还有存活单位
    /// </summary>
    public bool havaLivingSprite;
    public bool havaGuide = false;
    public bool autoBattle = false;
	#endregion

	#region builder
    
	protected GameBattleManager()
	{
	
	}

	#endregion
	#region delegate & event

    private event BattleGuideDelegate guideEvt;

	#endregion

    #region public void
    public static GameBattleManager GetInstance()
    {
        if (_instance == null)
            _instance = new GameBattleManager();

        return _instance;
    }

    /// <summary>
    /// Until this is called, no network messages or frame updates reach the current battle.
    /// </summary>
    public void Startup()
    {
        NetworkManager.GetInstance().AddMessageListener(this);
        SDevidedUpdater.AddUpdateListener(this);
    }

    public void Terminate()
    {
        NetworkManager.GetInstance().RemoveMessageListener(this);
        SDevidedUpdater.RemoveUpdateListener(this);

        // Only the guide flag is reset here; the current battle is left in place, and Release or
        // ClearBattle disposes of it.
        havaGuide = false;
    }

    public AGameBattle CurBattle
    {
        get { return _curBattle; }
    }

    public GameCombat curCombat
    {
        get { return _curBattle.curCombat; }
    }

    /// <summary>
    /// Each battle type gets a matching result object, except Guide, which reuses the PVE result.
    /// </summary>
    protected AGameBattle CreateBattle(BattleType battleType)
    {
        AGameBattle battle = null;

        switch (battleType)
        {
            case BattleType.NormalPVE:
                battle = new PVEBattle();
                battle.battleResult = new PVEBattleResult();
                break;
            case BattleType.NormalPVP:
                battle = new PVPBattle();
                battle.battleResult = new PVPBattleResult();
                break;
            case BattleType.Expedition:
                battle = new ExpeditionBattle();
                battle.battleResult = new ExpeditionBattleResult();
                break;
            case BattleType.Guide:
                battle = new GuideBattle();
                battle.battleResult = new PVEBattleResult();
                break;
        }
        return battle;
    }

    public void RefreshBattle(BattleType battleType)
    {
        // Asking for the type that is already active keeps the running battle and leaves the flags
        // untouched.
        if (_curBattle != null && _curBattle.battleType == battleType)
            return;

        if (_curBattle != null)
        {
            _curBattle.Release();
        }
        
        _curBattle = CreateBattle(battleType);

        // Handlers are attached only to the new battle, so completion and state changes of the
        // released battle no longer reach this manager.
        _curBattle.BattleCompleteEvent += HandleOnBattleComplete;

        //战场初始化时， 里面还有存活单位
        havaLivingSprite = true;
        _curBattle.battleStateChange += this.HandlebattleStateChange;

        isInBattleResultUI = false;
    }

    void HandlebattleStateChange(BattleState state)
    {
        // Both a win and a loss mean no living units remain, which clears the flag set in
        // RefreshBattle.
        if(state == BattleState.BattleLost ||
            state == BattleState.BattleWin)
        {
            havaLivingSprite = false;
        }
    }

    /// <summary>
    /// 战斗完成
    /// </summary>
    void HandleOnBattleComplete()
    {
        //关闭战斗界面操作界面
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Fight, 0, null));
    }

    public void ClearBattle()
    {
        // The index is reset to -1 before Release drops the battle, and then the main state
        // machine moves to the function-menu loading state.
        CurBattle.combatIndex = -1;
        Release();
        SteinGameCore.GetInstance().GameMainStateMachine.ChangeState(typeof(SClientStateFunctionMenuLoading), null);
    }

    public void Release()
    {
        if (_curBattle != null)
        {
            _curBattle.Release();
            _curBattle = null;
        }
    }

    public void FrameUpdate(float deltaTime)
    {
        if (_curBattle != null)
            _curBattle.FrameUpdate(deltaTime);
    }

    public bool OnMessage(MessageBase message)
    {
        if (_curBattle == null)
        {
            return false;
        }

        return _curBattle.OnMessage(message);
    }

    public bool isLastCombat
    {
        get
        {
            return CurBattle.isLastCombat;
        }
    }

    public int combatIndex
    {
        get
        {
            // With no battle this reports 0, while the other battle-backed properties read
            // CurBattle directly.
            if (CurBattle == null)
                return 0;

            return CurBattle.combatIndex;
        }
    }

    /// <summary>
    /// One entry point adds or removes a handler; pass false to unsubscribe the same delegate.
    /// </summary>
    public void AddBattleGuideEvt(BattleGuideDelegate method, bool add = true)
    {
        if (add)
        {
            guideEvt += method;
        }
        else
        {
            guideEvt -= method;
        }
    }

    public void InvokeBattleGuideEvt(BattleGuideEvtType type, object param)
    {
        if (guideEvt != null)
        {
            // Only PVE and Guide battles raise guide events: PVE passes its battle plot, Guide
            // passes null, and other types are ignored.
            switch (CurBattle.battleType)
            {
                case BattleType.NormalPVE:
                    PVEBattle pveBattle = (PVEBattle)CurBattle;
                    guideEvt.Invoke(type, pveBattle.BattlePlot, CurBattle.combatIndex, param);
                    break;
                case BattleType.Guide:
                    guideEvt.Invoke(type, null, CurBattle.combatIndex, param);
                    break;
            }
        }
    }

    /// <summary>
    /// This field and the next two are written only by UpdatePropertyAddtion and read through the
    /// properties below.
    /// </summary>
    private float _interruptPercent;//爆发概率，伤害超过15%触发爆发
    private float _healAddition;//回复加成
    private float _hpAddition;//HP加成

    /// <summary>
    /// PVP计算
    /// 计算双方阵容等级总和,除以双方成员总数,根据衍生算法求出对应伤害爆发率、回复率、以及检测hp加成
    /// </summary>
    public void UpdatePropertyAddtion()
    {
        if (CurBattle.battleType == BattleType.NormalPVP)
        {
            int totalLevel = 0;

            foreach (ASteinCharacterBase item in curCombat.challengerTeam.units)
            {
                totalLevel += item.characterModel.Level;
            }
            foreach (ASteinCharacterBase item in curCombat.defenderTeam.units)
            {
                totalLevel += item.characterModel.Level;
            }

            // Integer division gives the average level, rounded down, used as the table key; for
            // example, levels 10 and 20 against 31 give 61 / 3 = 20.
            int level = totalLevel / (curCombat.challengerTeam.Count + curCombat.defenderTeam.Count);
            var data = CombatTeamLevelDataForm.GetInstance().GetData(level);

            //爆发概率，伤害超过15%触发爆发
            _interruptPercent = data.interruptPercent;
            //回复加成
            _healAddition = data.healAddition;
            //HP加成
            _hpAddition = data.hpAddition;

            // The HP bonus is applied to the units right away, and only in PVP.
            UpdateHpAddition();
        }
        //建模战斗
        else
        {
            //爆发概率，伤害超过15%触发爆发
            _interruptPercent = 0.15f;
            //回复加成
            _healAddition = 1;
            //HP加成
            _hpAddition = 1;
        }
    }

    private void UpdateHpAddition()
    {
        foreach (ASteinCharacterBase item in curCombat.challengerTeam.units)
        {
            item.characterModel.heroProperty.UpdateProperty((int)ECharactorProperty.MaxHP, 1, _hpAddition);
        }
        foreach (ASteinCharacterBase item in curCombat.defenderTeam.units)
        {
            item.characterModel.heroProperty.UpdateProperty((int)ECharactorProperty.MaxHP, 1, _hpAddition);
        }
    }

    public float interruptPercent
    {
        get { return _interruptPercent; }
    }

    public float healAddition
    {
        get { return _healAddition; }
    }

    public float hpAddition
    {
        get { return _hpAddition; }
    }

    #endregion
}
