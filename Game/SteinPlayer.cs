/*
 * Holds the local player's account state: identity, level and experience, energy and skill points
 * with their recovery timestamps, purchase counters, chapter progress, sign-in data and a
 * MoneyManager. ReadFromMessage fills it from one server message in a fixed field order and also
 * pushes parts into the VIP, GameChapterManager, ExpeditionDataManager and ArenaDataManager
 * singletons. TryInit must run first, because the money manager it creates is used while reading.
 * Setters for name, icon, level, purchase counts and sign-in fields raise change events, and the
 * level setter reloads the level's maximum energy and experience threshold.
 */
using UnityEngine;
/// <summary>
/// 玩家通用信息父类
/// </summary>
public class SteinPlayer : ILODSprite
{
    public int roleId;//角色id
	public string userName;//账号名
    /// <summary>
    /// Public, so writing it directly skips OnIconChange; ChangeRoleIcon raises the event.
    /// </summary>
    public int _roleIconId;//角色头像

	protected string _roleName;//角色名称

    protected int _curExp;//当前经验
    public int nextLevelExp;//下个等级所需经验

    protected int _level;//等级
    public int oldLevel;           //保存上一次的等级

    /// <summary>
    /// Public so UpdateSkillPoint can pass it by ref; the skillPoint property reads and writes it
    /// without events.
    /// </summary>
    public int _skillPoint;//技能点
    public int _energy;//体力
    protected int _maxEnergy;//最大体力
    public short vipLevel;//vip等级	
	public int _payEnergyTimes; //已充值体力次数
	public int paySkillPointTimes; //已充值技能点次数
    /// <summary>
    /// CountRecoveryValue compares these against Time.time converted to milliseconds and advances
    /// them in whole recovery steps.
    /// </summary>
    public long energyRecoverTime;
    public long skillPointRecoverTime;
    private int _payCoinTimes;

    public int changeNameCount; //玩家改名次数

    public int arenaMoney;              //竞技场钻石
    public int expeditionMoney;          //远征钻石
    
    public int commonChapterId;
    public int commonPlotId;

    public int eliteChapterId;
    public int elitePlotId;

    protected byte _dailySigninTimes;      //玩家签到次数
    protected byte _dailySigninState;     //签到状态
    public GameChapterManager chapterManager;

    /// <summary>
    /// Set by TryInit and cleared by Release.
    /// </summary>
    protected bool _inited;

    public MoneyManager moneyManager;
    
    /// <summary>
    /// 头像改变事件
    /// </summary>
    public event OnIconChangeDele OnIconChange;

    /// <summary>
    /// 角色名称改变事件
    /// </summary>
    public event OnNameChangeDele OnNameChange;
    
    /// <summary>
    /// 等级变化事件
    /// </summary>
    public event IntChangeDele OnLevelChange;

    public event IntChangeDele OnPayenergyTimesChange;
    public event IntChangeDele OnPayCoinTimesChange;

 
    public event IntChangeDele OnDailysigninTimesChange;

    public event IntChangeDele OnDailysigninStateChange;

    #region 公开属性
    /// <summary>
    /// 获取或修改名称
    /// </summary>
    public string roleName
    {
        get
        {
            return _roleName;
        }
        // The event fires on every assignment, including an unchanged name and the load in
        // ReadFromMessage.
        set
        {
            _roleName = value;
            //玩家名字变化回调
            if (OnNameChange != null)
            {
                OnNameChange.Invoke(_roleName);
            }
        }
    }
    /// <summary>
    /// 获取头像Id
    /// </summary>
    public int RoleIconId
    {
        get { return _roleIconId; }
    }

    public void ChangeRoleIcon(int iconId)
    {
        _roleIconId = iconId;
        if (OnIconChange != null)
        {
            OnIconChange.Invoke(_roleIconId);
        }
    }

    public int curExp {
        get {
            return _curExp;
        }
        // At most one level-up is applied per assignment, and only when the value is strictly
        // greater than nextLevelExp. With nextLevelExp 100, setting 130 leaves 30 and raises the
        // level by one; setting 100 leaves 100; setting 250 leaves 150 after one level-up. When
        // nextLevelExp is 0 the value is stored as is.
        set
        {
            _curExp = value;
            if(nextLevelExp == 0)
            {
                return;
            }		
			if(_curExp > nextLevelExp)
			{
				_curExp -= nextLevelExp;
				// The level setter then loads the new level's threshold into nextLevelExp.
				level++;
			}
        }
    }


    /// <summary>
    /// 玩家等级
    /// </summary>
    public virtual int level
    {
        get//获取等级
        {
			return _level;
        }
        set//设置等级
        {
            // Assigning the current level does nothing: no event, no data reload and no module
            // call.
            if (_level != value)
            {
                oldLevel = _level;
                _level = value;             
                // Max energy and nextLevelExp come from the level table before listeners are
                // notified, so OnLevelChange handlers see the new values.
                CombatTeamLevelData levelData = (CombatTeamLevelData)CombatTeamLevelDataForm.GetInstance().GetData(_level);
                SetMaxEnergy(levelData.maxEnergy);
				nextLevelExp = (int)levelData.maxExp;
                if (OnLevelChange != null)
                {
                    OnLevelChange.Invoke(value);
                }
                //等级礼包
                SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.FunctionMenu, 1, null));
            }
        }
    }

    /// <summary>
    /// Used while loading: sets the level without saving oldLevel or raising OnLevelChange. If the
    /// level has no table row, it reports the error and returns, leaving the previous max energy
    /// and nextLevelExp in place.
    /// </summary>
    protected void InitLevel(short value)
    {
        this._level = value;
        CombatTeamLevelData levelData = (CombatTeamLevelData)CombatTeamLevelDataForm.GetInstance().GetData(_level);
        if (levelData == null)
        {
            ExceptionCollector.CollectErrorMessage("InitLevel [" + _level + "]Failed");
            return;
        }
        SetMaxEnergy(levelData.maxEnergy);
        nextLevelExp = levelData.maxExp;
        
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.FunctionMenu, 1, null));
    }


    /// <summary>
    /// 技能数量
    /// </summary>
    public virtual int skillPoint
    {
        get
        {
            return _skillPoint;
        }
        set
        {
			_skillPoint = value;
        }
    }


    /// <summary>
    /// 体力
    /// </summary>
    public virtual int energy
    {
        get
        {
            return _energy;
        }
        set
        {
			_energy = value;
        }
    }

    /// <summary>
    /// Overridable hook; the base only stores the value.
    /// </summary>
    protected virtual void SetMaxEnergy(int newValue)
    {
        _maxEnergy = newValue;
    }

	public int maxEnergy
	{
		get { return _maxEnergy; }
	}

	public int payEnergyTimes {
		get {
			return _payEnergyTimes;		
		}

        set {
            _payEnergyTimes = value;
            if(OnPayenergyTimesChange != null)
            {
                OnPayenergyTimesChange.Invoke(_payEnergyTimes);
            }
        }
    }

    public int payCoinTimes
    {
        get
        {
            return _payCoinTimes;
        }

        set
        {
            _payCoinTimes = value;
            if (OnPayCoinTimesChange != null)
            {
                OnPayCoinTimesChange.Invoke(_payCoinTimes);
            }
        }
    }
    public byte dailySigninTimes {
        get {
            return _dailySigninTimes;
        }
        set {
            _dailySigninTimes = value;
            if(OnDailysigninTimesChange != null)
                OnDailysigninTimesChange.Invoke(_dailySigninTimes);
        }
    }
    public byte dailySigninState {
        get {
            return _dailySigninState;
        }
        
        set {
            _dailySigninState = value;
            if(OnDailysigninStateChange != null)
            {
                OnDailysigninStateChange.Invoke(_dailySigninState);
            }
        }
    }

    /// <summary>
    /// 获取玩家角色Id
    /// </summary>
    public int RoleId
    {
        get
        {
            return this.roleId;
        }
    }
    #endregion

    /// <summary>
    /// Runs InternalInit once; after Release clears the flag, the next call runs it again.
    /// </summary>
    public void TryInit()
    {
        if (!_inited)
        {
            InternalInit();
            _inited = true;
        }
    }
    /// <summary>
    /// Each run creates a new MoneyManager, replacing any previous instance.
    /// </summary>
    protected virtual void InternalInit()
    { 
        moneyManager = new MoneyManager();
        moneyManager.InitManager();
    }

    /// <summary>
    /// Reads must stay in the same order as the message fields. InitLevel runs before curExp, so
    /// nextLevelExp is already set when the curExp setter checks for a level-up.
    /// </summary>
    public virtual void ReadFromMessage(MessageBase message)
    { 
        roleId = message.readInt();
        userName = message.readUTF();
        roleName = message.readUTF();
        changeNameCount = message.readInt();
        this._roleIconId = message.readInt();
        this.InitLevel(message.readShort());
        this.curExp = message.readInt();
        moneyManager.UpdateMoney(MoneyType.Coin, message.readInt());
        moneyManager.UpdateMoney(MoneyType.Gold, message.readInt());
        energy = message.readInt();
        skillPoint = message.readInt();
        vipLevel = message.readShort();
        // The short VIP level is narrowed to sbyte for the VIP singleton.
        VIP.GetInstance().Level = (sbyte)vipLevel;
        VIP.GetInstance().VipExp = message.readInt();
        payEnergyTimes = message.readInt();
        paySkillPointTimes = message.readInt();
        energyRecoverTime = message.readLong();
        skillPointRecoverTime = message.readLong();
        payCoinTimes = message.readInt();
        // Passes the purchase count just read to the money manager.
        moneyManager.PurchaseMoney(MoneyType.Coin, payCoinTimes);

        moneyManager.UpdateMoney(MoneyType.Arena, message.readInt());		//竞技场金钱
        moneyManager.UpdateMoney(MoneyType.Expedition, message.readInt()); //远征金钱

        // The chapter manager reads its own fields from the middle of the message, so the fields
        // after it depend on it consuming exactly its part.
        GameChapterManager.GetInstance().ReadFromMessage(message);

       dailySigninTimes = message.readByte();
       dailySigninState = message.readByte();
       ExpeditionDataManager.GetInstance().canResetTimes = message.readInt();

	
		// The value read is divided by 1000 and subtracted from 600, e.g. 120000 gives 480.
		ArenaDataManager.GetInstance().countDownTime = 600 - message.readLong() / 1000f;
    }

    /// <summary>
    /// Only clears the init flag; the money manager and every other field keep their values.
    /// </summary>
    public virtual void Release()
    {
        _inited = false;
    }

	public void UpdateSkillPoint() {
        // The cap comes from VIP entry 505; recovery is one point per 5 * 60 * 1000 = 300000.
        GameUserVipData vipData = VIP.GetInstance().Find(505);
        int skilPointMaxCount = vipData.GetMaxCount(505);
        CountRecoveryValue(ref _skillPoint, ref skillPointRecoverTime, skilPointMaxCount, 5L * 60 * 1000);
	}
	
	public void UpdateEnergy() {
        // One energy per 6 * 60 * 1000 = 360000, capped at maxEnergy.
        CountRecoveryValue(ref _energy, ref energyRecoverTime, maxEnergy, 6L * 60 * 1000);
	}

    /// <summary>
    /// value and updateTime are updated in place through ref. updateTime advances only by whole
    /// steps, so partial progress carries into the next call; a count of 0 or below changes
    /// nothing.
    /// </summary>
    private void CountRecoveryValue(ref int value, ref long updateTime, int maxValue, long singleRecoverTime)
    {
        float time = Time.time;
        // Time.time is in seconds, updateTime and the step in milliseconds. For example, at 610 s
        // with updateTime 10000 and a step of 300000, the result is 2.
        int recoverCount = (int)((time * 1000 - updateTime) / singleRecoverTime);
        if (recoverCount > 0)
        {
            updateTime += recoverCount * singleRecoverTime;
            // At or above the cap the timestamp still advances but value is untouched, so time
            // spent full stores no points; below it the gain is clipped, e.g. 48 with cap 50 and 5
            // steps ends at 50.
            if (value < maxValue) {
                value += recoverCount;
                if (value > maxValue) {
                    value = maxValue;
                }
            }
        }
    }

    /// <summary>
    /// Both methods forward to moneyManager, so TryInit must have run first.
    /// </summary>
    public void AddMoneyChangeEvent(MoneyValueChangeDele method)
    {
        moneyManager.AddMoneyValueChangeEvent(method);
    }
    public void RemoveMoneyChangeEvent(MoneyValueChangeDele method)
    {
        moneyManager.RemoveMoneyValueChangeEvent(method);
    }
}
