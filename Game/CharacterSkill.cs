/*
 * Wraps one static SkillData row for one hero and adds the per-hero state the row lacks: internal
 * level, enabled flag, open quality and last cast time. Most properties forward straight to the
 * row or its view data. Level, cost, cooldown and description values are computed from the
 * internal level and the owner hero. Level changes and enabling raise OnSkillDataChange so
 * listeners can refresh, and level changes also make the owner recompute its fight power.
 * ASkilllActionData and its subclasses parse up to three table strings into the timing and count
 * values each skill action type needs.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;

public delegate void UpdateSkillDataDele(UpdateSkillEvt evt, CharacterSkill data);

public class CharacterSkill//SkillData
{
    protected SkillData mainData;

    public GameHero owner;
    public RandomUtils random;
    public float endTime;

    public event UpdateSkillDataDele OnSkillDataChange; //发生变化后通知UI，更新

    /// <summary>
    /// Raises the event only when at least one listener is attached.
    /// </summary>
    protected void InvokeOnSkillDataChange(UpdateSkillEvt evt)
    {
        if (OnSkillDataChange != null)
        {
            OnSkillDataChange(evt, this);
        }
    }

    public CharacterSkill(GameHero owner, SkillData skillData, int lv = -1)
    {
        this.owner = owner;
        mainData = skillData;
        // A positive lv becomes the internal level and enables the skill. Any other value starts
        // at the table's skillLevelOffset with the skill disabled. Setting IsEnable here notifies
        // nobody, since no listener can have subscribed yet.
        _internalLevel = lv > 0 ? lv : mainData.skillLevelOffset;
        IsEnable = lv > 0;
    }

    public SkillData SkillData { get { return mainData; } }

    public int id
    {
        get
        {
            return mainData.id;
        }
    }
    public string name
    {
        get
        {
            return mainData.name;
        }
    }

    /// <summary>
    /// 技能原定等级
    /// </summary>
    public int Level
    {
        get
        {
            // Converts the internal level to the displayed one: with skillLevelOffset 5 and
            // internal level 7 this gives 3, and a skill built without lv shows 1.
            return _internalLevel - mainData.skillLevelOffset + 1;
        }
    }

    /// <summary>
    /// Raw level used by costs, descriptions and the upgrade checks; DecreaseLevel keeps it at 0 or
    /// above.
    /// </summary>
    private int _internalLevel = 1;

    /// <summary>
    /// 技能实际等级
    /// </summary>
    public int InternalLevel {
        get {
            // A negative stored value falls back to skillLevelOffset.
            return _internalLevel < 0 ? mainData.skillLevelOffset : _internalLevel;
        }
    }

    private bool _isEnable;

    public bool IsEnable {
        get {
            return _isEnable;
        }
        set {
            // Each set raises Open, even when the value does not change.
            _isEnable = value;
            InvokeOnSkillDataChange(UpdateSkillEvt.Open);
        }
    }

    public int MaxInternalLevel {
        get {
            // Follows the owner's level but never exceeds 80.
            return Mathf.Min(owner.Level, 80);
        }
    }

    public bool IsFullLevel {
        get {
            // Compares the raw field, not InternalLevel.
            return _internalLevel >= MaxInternalLevel;
        }
    }

    public int HealthCost {
        get {
            // Grows linearly with level: a base of 10 and a step of 2 cost 20 at internal level 5.
            return mainData.baseHealthCost + InternalLevel * mainData.healthCostLevelStep;
        }
    }

    public int EnergyCost {
        get {
            // Only manual skills cost energy, a flat 1000; the row's energy cost fields are not
            // read here.
            if (castType == SkillCastType.ManualSkill)
                return 1000;
            return 0;
        }
    }

    public int UplevelMoneyCost {
        get {
            // Adds 500 per level, and 1000 per level past 41, with a floor of 100. Level 1 costs
            // 100, level 10 costs 4500, and level 50 costs 24500 + 4500 = 29000.
            return Mathf.Max(100, (_internalLevel - 1) * 500 + Mathf.Max(0, ( _internalLevel - 41) * 500));
        }
    }
    public int UplevelSkillPointCost {
        get {
            return 1;
        }
    }

    #region 转发mainSkillData接口

    /// <summary>
    /// 施放的方式
    /// </summary>
    public SkillCastType castType
    {
        get
        {
            return mainData.castType;
        }
    }
    /// <summary>
    /// 技能动作类型
    /// </summary>
    public SkillActionType actionType
    {
        get
        {
            return mainData.skillActionData.actionType;
        }
    }
    public ASkilllActionData actionData
    {
        get
        {
            return mainData.skillActionData;
        }
    }

    public CharacterSpecialStateType skillConstrain
    {
        get
        {
            return mainData.castConstrain;
        }
    }
    /// <summary>
    /// 技能在战斗中的标签
    /// </summary>
    public SkillDamageType damageType
    {
        get
        {
            return mainData.damageType;
        }
    }

    public string skillDetailDes {
        get {
            // Slot 0 holds the language-string id, with -1 meaning no description; the remaining
            // slots hold per-level factors.
            float[] des = mainData.skillDetailDesFlag;
            if (des == null || des[0] == -1)
                return string.Empty;
            var str = GameSkillLangDataForm.GetInstance().GetString((int)des[0]);
            var args = new object[des.Length - 1];
            for (int i = 0, count = args.Length; i < count; i++) {
                // Each factor is multiplied by the internal level and fills the format
                // placeholders in order: factors {1.5, 10} at internal level 4 give {6, 40}.
                args[i] = des[i + 1] * InternalLevel;
            }
            str = string.Format(str, args);
            return str;
        }
    }

    public float CastDistance
    {
        get
        {
            return mainData.castDistance;
        }
    }
	#region 2013/9/6新加,储存技能的目标类型选择与参数
	public SkillTargetAreaType targetType
	{
		get
		{
			// Read from inside the target parameter block, so both target-type getters need their
			// block to be loaded.
			return mainData.targetParam.targetType;
		}
	}
	
	public ASkillTargetParamBase targetParam
	{
		get
		{
			return mainData.targetParam;
		}
	}
	
	public SkillTargetAreaType effectTargetType
	{
		get
		{
			return mainData.effectTargetParam.targetType;
		}
	}
	
	public ASkillTargetParamBase effectTargetParam
	{
		get
		{
			return mainData.effectTargetParam;
		}
	}
	#endregion
	
    /// <summary>
    /// 技能效果
    /// </summary>
    public ASkillEffectDataBase[] effectDataList
    {
        get
        {
            // Returns a new array on every call, so callers can change it without touching the
            // row's list, and each read allocates.
            return mainData.effectDataList.ToArray();
        }
    }

    /** 效果生效 用在技能树上，暂时弃用 */
    public void TriggerEffect(GameHero target)
    {
        // Iterates a copy. Each effect is built with this CharacterSkill, no running skill and
        // index 0, and the owner hero is its source.
        List<ASkillEffectDataBase> effectList = new List<ASkillEffectDataBase>();
        effectList.AddRange(mainData.effectDataList);
        foreach (ASkillEffectDataBase effectData in effectList)
        {
            ASkillEffectBase skillEffect = ASkillEffectBase.GetEffect(effectData, this, null, 0);
            if (skillEffect == null)
            {
                Debug.LogError("Create Skill Effect failed !!!");
            }
            else
            {
                skillEffect.source = owner;
                skillEffect.Invoke(target);
            }
        }
    }

    #endregion

    #region 技能表现类数据

    public int prepareAction
    {
        get
        {
            return mainData.prepareAction;
        }
    }
    public int prepareEffect
    {
        get
        {
            return mainData.prepareEffect;
        }
    }
    public float prepareTime
    {
        get
        {
            return mainData.prepareTime;
        }
    }
    public int castAction
    {
        get
        {
            return mainData.castAction;
        }
    }
    public int castEffect
    {
        get
        {
            return mainData.castEffect;
        }
    }
    public int attackEffect
    {
        get
        {
            return mainData.attackEffect;
        }
    }
    public int SpecialCastEffect
    {
        get
        {
            return mainData.SpecialCastEffect;
        }
    }
    public int scopeEffect
    {
        get
        {
            return mainData.scopeEffect;
        }
    }
    public float CastScale
    {
        get
        {
            return mainData.CastScale;
        }
    }
    public int BeHitEffect
    {
        get
        {
            return mainData.BeHitEffect;
        }
    }
    public int BulletEffect
    {
        get
        {
            return mainData.BulletEffect;
        }
    }
    public float camShakeTime
    {
        get
        {
            return mainData.camShakeTime;
        }
    }
    public int CastSound
    {
        get
        {
            // The sound getters read SkillView directly, so the row must have had SetSkillView
            // called.
            return mainData.SkillView.castSound;
        }
    }
    public int CastHeroSound
    {
        get
        {
            return mainData.SkillView.castHeroAudio;
        }
    }
    public int BeHitSound
    {
        get
        {
            return mainData.SkillView.beHitSound;
        }
    }
    public int BeHitHeroSound
    {
        get
        {
            return mainData.SkillView.beHitHeroAudio;
        }
    }
	#endregion
	
	#region 2013/7/10实现技能CD功能
	/// <summary>
	/// SteinBattleSkillManager.CastSkill sets this to Time.time. At its initial 0, the skill is
	/// ready once game time reaches CDTime.
	/// </summary>
	public float LastCastTime;// 记录上次释放时间
	public float CDDuration{
		get{
			return mainData.CDTime;
		}
	}
	
	public bool CDCompleted{ 
		get {
			// Ready when the last cast plus the cooldown is not later than now: a skill cast at 10
			// with a 5 second CD is ready from 15.
			return LastCastTime + CDDuration <= Time.time ? true : false;
		}
	}
	#endregion
	
	
	#region 2013/7/9新添加实现技能升级功能
	/// <summary>
	/// 升级
	/// </summary>
	public bool IncreaseLevel(int increase)
	{
        // No cap is applied here, because IsFullLevel and IsCanUpgrade only report limits; the
        // method always returns true.
        _internalLevel += increase;
        // Listeners hear UpLevel before the owner's fight power is recomputed.
        InvokeOnSkillDataChange(UpdateSkillEvt.UpLevel);
        owner.ReSetFightPower();
        return true;
    }
		
	public bool DecreaseLevel(int decrease)
	{
		_internalLevel -= decrease;
		// Clamped at 0, so removing more levels than the skill has leaves 0.
		if (_internalLevel < 0) {
			_internalLevel = 0;
		}
		InvokeOnSkillDataChange(UpdateSkillEvt.DecreaseLevel);
        owner.ReSetFightPower();
        // Unlike IncreaseLevel, this also re-initialises the hero's properties.
        owner.InitHeroProperty();
        return true;
    }
    #endregion

    /// <summary>
    /// With the default -1, IsOpened holds for any owner quality of -1 or more.
    /// </summary>
    private sbyte _openQuality = -1;

    public sbyte OpenQuality {
        get {
            return _openQuality;
        }
        set {
            _openQuality = value;
        }
    }

    public bool IsOpened
    {
        get {
            return owner.Quality >= _openQuality;
        }
    }

    public static sbyte GetOpenQuality(int flag) {
        // Maps a table flag to a minimum quality: flags 0 and 1 give 0, 2 gives 1, 3 gives 3, and
        // 4 or any other value gives 6.
        switch (flag) {
            case  0:
                return 0;
            case 1:
                return 0;
            case 2:
                return 1;
            case 3:
                return 3;
            case 4:
                return 6;
            default:
                return 6;
        }
    }

    /// <summary>
    /// 能否升级
    /// </summary>
    /// <returns>
    /// 0 : 可以
    /// 1 : 开启条件不满足
    /// 2 : 满级
    /// 3 : 金币不足
    /// 4 : 技能点不足  
    /// </returns>
    public int IsCanUpgrade
    {
        get
        {
            // The checks run in the documented order and the first failure wins, so a full-level
            // skill reports 2 even when coins are also short.
            if (!IsOpened) {
                return 1;
            }

            if (IsFullLevel)
            {
                return 2;
            }

            GameRolePlayer rolePlayer = GameRolePlayer.GetInstance();
            // Coins and skill points are only compared here, not spent.
            if (rolePlayer.moneyManager.GetMoneyValueByType(MoneyType.Coin) < UplevelMoneyCost)
            {
                return 3;
            }

			if (rolePlayer.skillPonitManager.Count < UplevelSkillPointCost)
            {
                return 4;
            }

            return 0;
        }
    }


    public void SetSkillEffectLog()
    {
        if (effectDataList == null)
        {
            return;
        }
        // Every entry is logged; AddBuff entries are also cast to AddBuffEffectData and log their
        // buff.
        foreach (ASkillEffectDataBase eachEffectData in effectDataList)
        {
            BattleLogBuilder.GetInstance().BuildLog(LogEntryType.SkillEffect, eachEffectData);
            if (eachEffectData.effectType == SkillEffectType.AddBuff)
            {
                AddBuffEffectData effectData = eachEffectData as AddBuffEffectData;
                effectData.SetBuffLog();
            }

        }
        
    }
}

/// <summary>
/// 用于解析配置的技能动作数据
/// </summary>
public abstract class ASkilllActionData
{

    public SkillActionType actionType;

    /// <summary>
    /// Chooses the parameter holder for an action type. Bullet, CollideBullet and Puncture share
    /// BulletSkillActionData, BulletChain and LichChain share BulletChainSkillActionData, and
    /// MaintenanceAndShift and MaintenanceAndHide share one type. Every unlisted type gets
    /// NoneSkillActionData, so the result is never null.
    /// </summary>
    public static ASkilllActionData GetActionData(SkillActionType actionType)
    {
        ASkilllActionData actionData = null;
        switch (actionType)
        {
            case SkillActionType.Normal:
                actionData = new NormalSkillActionData();
                break;
            case SkillActionType.Bullet:
            case SkillActionType.CollideBullet:
            case SkillActionType.Puncture:
                actionData = new BulletSkillActionData();
                break;
            case SkillActionType.Maintenance: //2013/8/15实现吟游诗人技音的效果
                actionData = new MaintenanceSkillActionData();
                break;
            case SkillActionType.Chain:
                actionData = new ChainSkillActionData();
                break;
            case SkillActionType.DynamicSelectTarget:   // 动态ALOE
                actionData = new DynamicSelectTargetSkillActionData();
                break;
            case SkillActionType.MaintenanceAndShift: //2014/6/5战士的特殊技能
            case SkillActionType.MaintenanceAndHide:  //2014/7/31关键时候暗影的影子可以隐藏。
                actionData = new MaintenanceAndShiftSkillActionData();
                break;
            case SkillActionType.FlakCannon: //2014/03/12五等分、仙灵使用的高射炮动作数据
                actionData = new FlakCannonSkillActionData();
                break;
            case SkillActionType.BulletChain:               // 射线子弹技能
            case SkillActionType.LichChain:                // 射线子弹技能 子弹技能
                actionData = new BulletChainSkillActionData();
                break;
            case SkillActionType.MaintenanceAndHealWhenComplete:    // 持续治疗技能
                actionData = new HealWhenCompleteSkillActionData();
                break;
            case SkillActionType.NoAction://2014/11/13 无动作技能
            case SkillActionType.Continuous:// 远程攻击_序列发射
            case SkillActionType.Resurrection: // 复活技能
            default:
                actionData = new NoneSkillActionData();
                break;
        }
        
        // The type is stored on the instance so that one class can serve several action types.
        if (actionData != null) actionData.actionType = actionType;
        return actionData;
    }

    /// <summary>
    /// Receives the three raw parameter strings from the table row; each subclass reads only the
    /// ones it needs.
    /// </summary>
    public abstract void SetupActionParam(string param1, string param2, string param3);

}

public class BulletChainSkillActionData : ASkilllActionData
{
    public float bulletSpeed;
    public int maxSelectNum;
    
    public override void SetupActionParam(string param1, string param2, string param3)
    {
        // Floats are parsed with the invariant culture, so a '.' decimal point works under any
        // device locale.
        bulletSpeed = float.Parse(param1, CultureInfo.InvariantCulture);
        maxSelectNum = int.Parse(param2);
    }
}

/// <summary>
/// 远程技能动作数据
/// </summary>
public class BulletSkillActionData : ASkilllActionData
{
    /// <summary>
    /// 子弹飞行速度
    /// </summary>
    public float bulletSpeed;

    /// <summary>
    /// 起点偏移量
    /// </summary>
    public float startOffset;

    /// <summary>
    /// 击中后继续前进的距离
    /// </summary>
    public float liveDistance;

    public override void SetupActionParam(string param1, string param2, string param3)
    {
        bulletSpeed = float.Parse(param1, CultureInfo.InvariantCulture);
        startOffset = float.Parse(param2, CultureInfo.InvariantCulture);
        liveDistance = float.Parse(param3, CultureInfo.InvariantCulture);
    }
}

/// <summary>
/// 连击技动作数据
/// </summary>
public class ChainSkillActionData : ASkilllActionData
{
    /// <summary>
    /// 施放间隔时间
    /// </summary>
    public float intervalTime;

    public int maxSelectNum;
    
    public float lastTime;

    public override void SetupActionParam(string param1, string param2, string param3)
    {
        // The interval is given in milliseconds and stored in seconds. It must fit an Int16, so at
        // most 32767 ms, and "500" becomes 0.5.
        Int16 intervalTime16 = Int16.Parse(param1);
        intervalTime = ((float)intervalTime16) / 1000;
        maxSelectNum = int.Parse(param2);
        // lastTime is also given in milliseconds and converted to seconds.
        lastTime = ((float)int.Parse(param3)) / 1000;
    }
}


public class DynamicSelectTargetSkillActionData : ASkilllActionData
{
    public string probabilityStr;

    public override void SetupActionParam(string param1, string param2, string param3)
    {
        // Kept as the raw string; only param1 is read.
        probabilityStr = param1;
    }
}

/// <summary>
/// 持续技能数据 (技能释放时间 与 持续时间)
/// </summary>
public class MaintenanceSkillActionData : ASkilllActionData
{

    public float intervalTime;
    
    public float lastTime;

    public float effectHeight;

    public override void SetupActionParam(string param1, string param2, string param3)
    {
        // A null or empty first parameter leaves all three values at 0.
        if (param1 == null || param1.Equals(string.Empty)) {
            return;
        }
        // param1 holds "lastTime,interval,height", the first two in milliseconds: "3000,500,1.2"
        // gives 3 s, 0.5 s and 1.2. Fewer than three parts throws.
        string[] paramStrs = param1.Split(',');
        lastTime = ((float)int.Parse(paramStrs[0])) / 1000;
        intervalTime = ((float)int.Parse(paramStrs[1])) / 1000f;
        effectHeight = float.Parse(paramStrs[2], CultureInfo.InvariantCulture);
    }
}

public class MaintenanceAndShiftSkillActionData : ASkilllActionData
{
    public float intervalTime;

    public float lastTime;

    public float offset;

    public override void SetupActionParam(string param1, string param2, string param3)
    {
        if (param1 == null || param1.Equals(string.Empty))
        {
            return;
        }
        // Same layout as MaintenanceSkillActionData, with the third part read as offset.
        string[] paramStrs = param1.Split(',');
        lastTime = ((float)int.Parse(paramStrs[0])) / 1000;
        intervalTime = ((float)int.Parse(paramStrs[1])) / 1000f;
        offset = float.Parse(paramStrs[2], CultureInfo.InvariantCulture);
    }
}

public class HealWhenCompleteSkillActionData : ASkilllActionData
{
    public float intervalTime;

    public float lastTime;

    public int percent;

    public override void SetupActionParam(string param1, string param2, string param3)
    {
        // Uses the three separate parameters: duration and interval in milliseconds, then a
        // whole-number percent.
        lastTime = ((float)int.Parse(param1)) / 1000;
        intervalTime = ((float)int.Parse(param2)) / 1000f;
        percent = int.Parse(param3);
    }
}


public class FlakCannonSkillActionData : ASkilllActionData
{
    public float forwardTime;

    public float intervalTime;

    public float offset;

    public float backTime;

    public override void SetupActionParam(string param1, string param2, string param3)
    {
        if (param1 == null || param1.Equals(string.Empty))
        {
            return;
        }
        // Four comma-separated parts: forward time, interval, offset and back time. All parts
        // except offset are milliseconds, so "200,100,0.5,300" gives 0.2, 0.1, 0.5 and 0.3.
        string[] paramStrs = param1.Split(',');
        forwardTime = ((float)int.Parse(paramStrs[0])) / 1000;
        intervalTime = ((float)int.Parse(paramStrs[1])) / 1000f;
        offset = float.Parse(paramStrs[2], CultureInfo.InvariantCulture);
        backTime = ((float)int.Parse(paramStrs[3])) / 1000;
    }
}

public class NoneSkillActionData : ASkilllActionData
{

    /// <summary>
    /// Action types with no parameters ignore all three strings.
    /// </summary>
    public override void SetupActionParam(string param1, string param2, string param3)
    {
    }
}

public class NormalSkillActionData : ASkilllActionData
{

    public override void SetupActionParam(string param1, string param2, string param3)
    {

    }
}
