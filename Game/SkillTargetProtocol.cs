/*
 * Implements skill target selection: each ASkillTargetBase subclass fills targetList in
 * SelectTarget according to areaType, and IsValid reports whether the result can be used. Setup
 * must run first. It stores the caster and its parsed area parameters, plus the selection source:
 * the caster, except for EnemyAroundTargt, where it is the caster's AI target. The shared helpers
 * gather living, selectable units from both teams of the current combat and split them into
 * friendly and enemy sets relative to the source. That split is inverted while the caster is
 * charmed. Subclasses then narrow these sets by health, z distance, area, property value or the
 * caster's previous target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 目标选择逻辑
/// </summary>
public abstract class ASkillTargetBase
{
    #region 属性
    /// <summary>
    /// 施法目标 相对于自己来说的目标选择类型
    /// </summary>
    public SkillTargetAreaType areaType;
    /// <summary>
    /// 区域参数
    /// </summary>
    protected ASkillTargetParamBase skillTargetParam;

    /// <summary>
    /// 目标列表
    /// </summary>
    public List<ASteinCharacterBase> targetList = new List<ASteinCharacterBase>();
    /// <summary>
    /// 施法技能拥有者
    /// </summary>
    protected ASteinCharacterBase caster;
    /// <summary>
    /// 目标选取源
    /// </summary>
    protected ASteinCharacterBase source;
    /// <summary>
    /// 施法技能数据
    /// </summary>
    protected CharacterSkill skillData;
    #endregion
    /// <summary>
    /// Fills targetList for the current areaType; callers read targetList afterwards and check
    /// IsValid. Some subclasses replace the list object instead of clearing it, so a reference
    /// taken before a call may not see the new result.
    /// </summary>
    public abstract void SelectTarget();

    /// <summary>
    /// Must be called before SelectTarget, since the helpers read caster and source. The parameter
    /// object is the one GetTargetParam built for the area type, and subclasses cast it to the
    /// concrete class they expect.
    /// </summary>
    public void Setup(ASteinCharacterBase caster, ASkillTargetParamBase skillTargetParam, SkillTargetAreaType areaType)
    {
        this.caster = caster;
        this.skillTargetParam = skillTargetParam;
        this.areaType = areaType;
        // For every area type except EnemyAroundTargt, selection is centred on the caster itself.
        if (areaType != SkillTargetAreaType.EnemyAroundTargt)
        {
            this.source = caster;
            return;
        }
        //目标自己周围的敌人 取目标为源
        this.source = caster.charAI.target;
    }


    /// <summary>
    /// 过滤阵营类型
    /// </summary>
    protected List<ASteinCharacterBase> FilterCamp(List<ASteinCharacterBase> targetList, CharacterCampType type)
    {
        // Builds a new list in input order and leaves the caller's list untouched. An empty input
        // gives an empty result.
        List<ASteinCharacterBase> tempTargetList = new List<ASteinCharacterBase>();
        foreach (ASteinCharacterBase item in targetList)
        {
            if (item.campType == type)
            {
                tempTargetList.Add(item);
            }
        }
        return tempTargetList;
    }
    /// <summary>
    /// 获取战场上的全体有效目标 
    /// </summary>
    protected List<ASteinCharacterBase> GetAllTarget()
    {
        // Returns a fresh list on each call, challenger units first and then defender units, so
        // callers may sort or trim it freely. Dead units and units that cannot be selected are
        // skipped in both teams.
        List<ASteinCharacterBase> T = new List<ASteinCharacterBase>();
        foreach (ASteinCharacterBase item in GameBattleManager.GetInstance().curCombat.challengerTeam.units)
        {
            if (!item.characterModel.IsDead && item.characterModel.CanBeSelected)
            {
                T.Add(item);
            }
        }
        foreach (ASteinCharacterBase item in GameBattleManager.GetInstance().curCombat.defenderTeam.units)
        {
            if (!item.characterModel.IsDead && item.characterModel.CanBeSelected)
            {
                T.Add(item);
            }
        }
        return T;
    }
    /// <summary>
    /// 获取施法位置友方阵营有效目标
    /// </summary>
    protected List<ASteinCharacterBase> GetFriendlyTarget()
    {
        List<ASteinCharacterBase> T = new List<ASteinCharacterBase>();
        foreach (ASteinCharacterBase item in GetAllTarget())
        {
            // When source is null every unit is skipped and the result is empty.
            if (source != null)
            {
                //如果魅惑了怪  2014.3.6技能表 敌对玩家阵营目标必须是施法对象(逻辑上如果自己魅惑的是自己技能不能指标自己的话,这个列表永远是不存在目标)
                if (caster.characterModel.isCharm)
                {
                    // While the caster is charmed the sides flip: its friends are units outside
                    // the source's camp, with the caster excluded by spriteId. Example: a charmed
                    // caster in the Enemy camp, being its own source, counts every selectable
                    // non-Enemy unit as a friend.
                    if (item.campType != source.campType && item.spriteId != caster.spriteId)
                    {
                        T.Add(item);
                    }
                }
                else
                {
                    // In the normal case, friends are units sharing the source's camp. That
                    // includes the caster when the caster is the source.
                    if (item.campType == source.campType)
                    {
                        T.Add(item);
                    }
                } 
            }      
        }
        return T;

    }
    /// <summary>
    /// 获取施法位置敌对阵营有效目标
    /// </summary>
    protected List<ASteinCharacterBase> GetEnemyTarget()
    {
        List<ASteinCharacterBase> T = new List<ASteinCharacterBase>();
        foreach (ASteinCharacterBase item in GetAllTarget())
        {
            if (source != null)
            {
                //如果魅惑了怪  2014.3.6技能表 敌对怪阵营目标不包括自己
                if (caster.characterModel.isCharm)
                {
                    // Charmed mirror of the friendly rule: enemies are the source's own camp minus
                    // the caster, so a charmed unit turns on its former allies.
                    if (item.campType == source.campType && item.spriteId != caster.spriteId)
                    {
                        T.Add(item);
                    }
                }
                else
                {
                    if (item.campType != source.campType)
                    {
                        T.Add(item);
                    }
                } 
            }
           
        }
        return T;
    } 
    /// <summary>
    /// Reports whether the last SelectTarget produced something usable. Several subclasses return
    /// true regardless of the list.
    /// </summary>
    public abstract bool IsValid();
}
/// <summary>
/// 攻击生命最低的单位
/// </summary>
public class HealthTarget : ASkillTargetBase
{
    #region 攻击生命最低的单位
    #endregion	
    /// <summary>
    /// Clears the previous result and dispatches by area type. Enemy or friend sets are ranked by
    /// absolute health (mode 0) or health percent (mode 1), and AllLowHealthPercent ranks every
    /// living unit by percent. Any other area type leaves targetList empty.
    /// </summary>
    public override void SelectTarget()
    {
        targetList.Clear();
        switch (areaType)
        {
            case SkillTargetAreaType.EnemyLowHealth:
                HpFilter(GetEnemyTarget(), 0);
                break;
            case SkillTargetAreaType.EnemyLowHealthPercent:
                HpFilter(GetEnemyTarget(), 1);
                break;
            case SkillTargetAreaType.FriendLowHealth:
                HpFilter(GetFriendlyTarget(), 0);
                break;
            case SkillTargetAreaType.FriendLowHealthPercent:
                HpFilter(GetFriendlyTarget(), 1);
                break;
            case SkillTargetAreaType.AllLowHealthPercent:
                HpFilter(GetAllTarget(), 1);
                break;
        }
    }
    /// <summary>
    /// 血量过滤
    /// </summary>
    void HpFilter(List<ASteinCharacterBase> list, byte type)
    {
        
        if (list.Count <= 0)
        {
            return;
        }
        // Mode 0 sorts ascending by Health, any other value by HealthPercent. Units at 300, 120
        // and 500 health sort as 120, 300, 500, and the 120 unit is chosen. List.Sort is not
        // stable, so the order among tied units is unspecified.
        if (type == 0)
        {
            list.Sort(LowHealthCompare);
        }
        else
        {
            list.Sort(LowHealthPercentCompare);       
        }
        // Removing the caster after the sort keeps the order, so list[0] is the next lowest; if
        // the caster was the only unit, nothing is added.
        if (areaType == SkillTargetAreaType.AllLowHealthPercent)
        {
            if(list.Contains(caster))
            list.Remove(caster);
        }
        if (list.Count <= 0)
        {
            return;
        }
        // Only the single lowest unit is taken, so this selector yields at most one target.
        targetList.Add(list[0]);
        
    }
    public override bool IsValid()
    {
        return targetList.Count > 0;
    }
    private int LowHealthCompare(ASteinCharacterBase X, ASteinCharacterBase Y)
    {
        // A null on either side compares as equal instead of being read.
        if (X == null || Y == null)
        {
            return 0;
        }
        if (X.characterModel.Health < Y.characterModel.Health)
        {
            return -1;
        }
        if (X.characterModel.Health > Y.characterModel.Health)
        {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// Same ordering as LowHealthCompare but on HealthPercent, so the unit with the smaller percent
    /// ranks first regardless of absolute health.
    /// </summary>
    private int LowHealthPercentCompare(ASteinCharacterBase X, ASteinCharacterBase Y)
    {
        if (X == null || Y == null)
        {
            return 0;
        }
        if (X.characterModel.HealthPercent < Y.characterModel.HealthPercent)
        {
            return -1;
        }
        if (X.characterModel.HealthPercent > Y.characterModel.HealthPercent)
        {
            return 1;
        }
        return 0;
    }
}
/// <summary>
/// 距离最近或最远的敌方单位
/// </summary>
public class EnemySingleTarget : ASkillTargetBase
{
    public override void SelectTarget()
    {
        List<ASteinCharacterBase> enemyList = GetEnemyTarget();
        // Orders enemies by z distance to the caster, nearest first; float CompareTo makes equal
        // distances compare as 0.
        enemyList.Sort((ASteinCharacterBase X, ASteinCharacterBase Y) =>
        {
            float xDistance = GameCombatUtils.DistanceZ(caster, X);
            float yDistance = GameCombatUtils.DistanceZ(caster, Y);
            return xDistance.CompareTo(yDistance);
        });
        targetList.Clear();
        if (enemyList.Count <= 0)
        {
            return;
        }
        // EnemyMostClose takes the first (nearest) entry. Any other area type given to this class
        // takes the last entry, the farthest enemy.
        if (areaType == SkillTargetAreaType.EnemyMostClose)
        {
            targetList.Add(enemyList[0]);
        }
        else
        {
            targetList.Add(enemyList[enemyList.Count - 1]);
        }
    }

    /// <summary>
    /// Requires a non-null first entry; an empty enemy set leaves targetList empty and fails here.
    /// </summary>
    public override bool IsValid()
    {
        if (targetList.Count == 0 || targetList[0] == null)
        {
            return false;
        }
        return true;
    }
}
/// <summary>
/// 攻击阵营内所有单位
/// </summary>
public class EveryoneInTeamTarget : ASkillTargetBase
{
    #region 攻击阵营内所有单位
    #endregion	
    /// <summary>
    /// Assigns a new list instead of clearing the old one. For area types other than EnemyAll,
    /// FriendAll and All, the previous result is kept unchanged.
    /// </summary>
    public override void SelectTarget()
    {
        switch (areaType)
        {
            case SkillTargetAreaType.EnemyAll:
                targetList = GetEnemyTarget();
                break;
            case SkillTargetAreaType.FriendAll:
                targetList = GetFriendlyTarget();
                break;
            case SkillTargetAreaType.All:
                targetList = GetAllTarget();
                break;
           

        }
    }

    public override bool IsValid()
    {
        return targetList.Count > 0;
    }
}
/// <summary>
/// 无指定目标
/// </summary>
public class NoneTarget : ASkillTargetBase
{
	#region 无指定目标
	#endregion	
	public override void SelectTarget()
	{
		
	}

    /// <summary>
    /// Skills without a target always count as valid, and SelectTarget leaves targetList as it is.
    /// </summary>
    public override bool IsValid()
    {
        return true;
    }
   
}
/// <summary>
/// 攻击范围内敌方随机单位
/// </summary>
public class AroundCharacterTarget : ASkillTargetBase
{
    #region 攻击范围内敌方随机单位
    /// <summary>
    /// Parameter object cast from skillTargetParam on each SelectTarget. AreaFilter reads its
    /// distances, so it must be set before AreaFilter runs.
    /// </summary>
    SkillTargetDistanceParam distanceParam;
    /// <summary>
    /// Candidates inside the area, rebuilt on every SelectTarget, in the challenger-then-defender
    /// order that GetAllTarget produces.
    /// </summary>
    List<ASteinCharacterBase> characterList = new List<ASteinCharacterBase>();
    #endregion	
    public override void SelectTarget()
    {
        // Setup must be given a SkillTargetDistanceParam, as GetTargetParam does for the around
        // types, since distanceParam is read below.
        distanceParam = skillTargetParam as SkillTargetDistanceParam;
        // characterList is cleared first, so a second SelectTarget on the same instance starts
        // from fresh candidates.
        characterList.Clear();
        AreaFilter();
        targetList.Clear();
        // AroundSelf takes the first maxTargetNumber candidates in list order: 5 candidates with a
        // maximum of 3 gives the first 3. A maximum of 0 or below adds none.
        if (areaType == SkillTargetAreaType.AroundSelf)
        {
            for (byte i = 0; i < characterList.Count && i < distanceParam.maxTargetNumber; i++)
            {
                targetList.Add(characterList[i]);
            }
        }
        else
        {
            // For the enemy area types, a negative maximum means every candidate in the area is
            // taken.
            if (distanceParam.maxTargetNumber < 0)
            {
                for (byte i = 0; i < characterList.Count; i++)
                {
                    targetList.Add(characterList[i]);
                }
            }
            else
            {
                // Otherwise one candidate is picked at random, whatever the zero or positive
                // maximum is.
                if (characterList.Count > 0)
                {
                    // The range 0 to 10000 is split into equal slots, one per candidate. With 4
                    // candidates the step is 2500, so slot i starts at i*2500.
                    float step = 10000f / characterList.Count;
                    // A seed drawn through RandomUtils for the caster starts a new RandomUtils
                    // instance, and its Next(10000) value is the point mapped into a slot.
                    int seed = RandomUtils.Range(0, 10000, caster);

                    RandomUtils random = new RandomUtils(seed, caster);
                    int target = random.Next(10000);
                    int index = 0;

                    // Walks from the highest slot down and stops at the first slot whose start
                    // lies below the drawn value. With 4 candidates, a draw of 6000 fails 7500,
                    // passes 5000 and picks index 2. A draw of 0 passes no slot, so index keeps
                    // its default of 0.
                    for (int i = characterList.Count - 1; i >= 0; i--)
                    {
                        if (target > i * step)
                        {
                            index = i;
                            break;
                        }
                    }

                    targetList.Add(characterList[index]);
                    
                }
                
            }
        }
    }
    /// <summary>
    /// 区域过滤
    /// </summary>
    void AreaFilter()
    {
        // Without a caster no candidates are added, and the selection ends empty.
        if (caster == null)
        {
            Debug.LogError("Cannot select target,becauce source is null");
            return;
        }
        List<ASteinCharacterBase> tempList;
        // EnemyAroundSelf takes enemies of the caster-centred source. EnemyAroundTargt takes units
        // friendly to the source, which there is the caster's AI target; unless the caster is
        // charmed, these are that target's allies, the caster's enemies. AroundSelf uses every
        // living, selectable unit.
        if (areaType == SkillTargetAreaType.EnemyAroundSelf)
        {
            tempList = GetEnemyTarget();
        }
        else if (areaType == SkillTargetAreaType.EnemyAroundTargt)
        {
            tempList = GetFriendlyTarget();
        }
        else
        {
            tempList = GetAllTarget();
        }
        foreach (ASteinCharacterBase item in tempList)
        {
            // Keeps units that GameCombatUtils places inside the skill line defined by caster,
            // source and the forward and backward distances.
            if (GameCombatUtils.IsInSkillAreaLine(caster, source, item, distanceParam.forewardDistance, distanceParam.backwardDistance, false))
            {
                this.characterList.Add(item);
            }
        }
    }
    /// <summary>
    /// 是否在范围内
    /// </summary>
    bool IsInArea(ASteinCharacterBase target)
    {
        Vector3 casterPos = caster.characterView.transform.position;
        Vector3 targetPos = target.characterView.transform.position;
        Vector3 zVec = targetPos - casterPos;
        bool inArea = true;
        if (caster.campType == CharacterCampType.Friendly)
        {
            //目标在自己前边
            if (zVec.z > 0)
            {
                if (zVec.z > -this.distanceParam.backwardDistance)
                {
                    inArea = false;
                }
            }
            //目标在自己后边
            else if (zVec.z < 0)
            {
                if (-zVec.z > this.distanceParam.forewardDistance)
                {
                    inArea = false;
                }
            }
        }
        else
        {
            //目标在自己前边
            if (zVec.z > 0)
            {
                if (zVec.z > this.distanceParam.forewardDistance)
                {
                    inArea = false;
                }
            }
            //目标在自己后边
            else if (zVec.z < 0)
            {
                if (zVec.z < this.distanceParam.backwardDistance)
                {
                    inArea = false;
                }
            }
        }
        return inArea;

    }

    public override bool IsValid()
    {
        return targetList.Count > 0;
    }
}
/// <summary>
/// 攻击己方前面的怪物
/// </summary>
public class FrontOfCharacterTarget : ASkillTargetBase
{
	#region 攻击己方前面的怪物
    /// <summary>
    /// Caster used by this class. It is set only through SetupTarget, not by Setup, so SetupTarget
    /// must run before SelectTarget.
    /// </summary>
    private ASteinCharacterBase _caster;
    /// <summary>
    /// Units of both teams taken by InitData, dead ones included; liveness and selectability are
    /// checked in SelectTarget.
    /// </summary>
    private List<ASteinCharacterBase> characterList = new List<ASteinCharacterBase>();
	#endregion
    public void SetupTarget(ASteinCharacterBase caster)
    {
        this._caster = caster;
        // Loads the candidate units right after storing the caster.
        InitData();
    }
	public override void SelectTarget()
	{
        List<ASteinCharacterBase> forwardList = new List<ASteinCharacterBase>();
        // An Enemy-side caster treats larger z as its front and keeps Friendly units there; any
        // other caster treats smaller z as its front and keeps Enemy units. Example: an Enemy
        // caster at z 4 keeps a Friendly unit at z 6 and drops one at z 2.
        if (_caster.campType == CharacterCampType.Enemy)
        {
            foreach (ASteinCharacterBase item in characterList)
            {
                if (!item.characterModel.IsDead && item.characterModel.CanBeSelected && item.GetTransform.position.z > _caster.GetTransform.position.z)
                {
                    forwardList.Add(item);
                }

            }
            // targetList is replaced by the filtered list, so each call yields a fresh result
            // object.
            targetList = FilterCamp(forwardList, CharacterCampType.Friendly);
        }
        else
        {
            foreach (ASteinCharacterBase item in characterList)
            {
                if (!item.characterModel.IsDead && item.characterModel.CanBeSelected && item.GetTransform.position.z < _caster.GetTransform.position.z)
                {
                    forwardList.Add(item);
                }
            }
            targetList = FilterCamp(forwardList, CharacterCampType.Enemy);
        }
	}
    void InitData()
    {
        characterList.AddRange(GameBattleManager.GetInstance().curCombat.challengerTeam.units);
        characterList.AddRange(GameBattleManager.GetInstance().curCombat.defenderTeam.units);
    }   

    /// <summary>
    /// Always true, even when targetList ends up empty.
    /// </summary>
    public override bool IsValid()
    {
        return true;
    }

}
/// <summary>
/// 攻击属性不一致的敌人怪物
/// </summary>
public class HeroPropertyTypeTarget : ASkillTargetBase
{
    #region 攻击属性不一致的敌人怪物
    #endregion	
    private SkillTargetHeroPropertyParam heroPropertyTypeParam;
    private List<ASteinCharacterBase> characterList = new List<ASteinCharacterBase>();
    /// <summary>
    /// Keeps enemies within the area whose propertyType differs from the configured
    /// heroPropertyType; characterList is rebuilt on each call.
    /// </summary>
    public override void SelectTarget()
    {
        // Cast to the hero property parameter that GetTargetParam builds for HeroPropertyType;
        // AreaFilter below reads its distances.
        heroPropertyTypeParam = skillTargetParam as SkillTargetHeroPropertyParam;
        characterList.Clear();
        AreaFilter();
        targetList.Clear();
        if (characterList.Count > 0)
        {
            foreach (ASteinCharacterBase item in characterList)
            {
                // Skips a unit whose propertyType equals the configured value. With
                // heroPropertyType 2, only enemies of other property types remain.
                if (item.characterModel.propertyType != heroPropertyTypeParam.heroPropertyType)
                {
                    targetList.Add(item);

                }
            }
        }
    }
    /// <summary>
    /// 区域过滤
    /// </summary>
    void AreaFilter()
    {
        if (caster == null)
        {
            Debug.LogError("Cannot select target,becauce source is null");
            return;
        }
        List<ASteinCharacterBase> tempList;      
            // Only enemies relative to the source are considered, so the charm inversion in
            // GetEnemyTarget applies here too.
            tempList = GetEnemyTarget();        
        foreach (ASteinCharacterBase item in tempList)
        {
            if (GameCombatUtils.IsInSkillAreaLine(caster, source, item, heroPropertyTypeParam.forewardDistance, heroPropertyTypeParam.backwardDistance, false))
            {
                this.characterList.Add(item);
            }
        }
    }

    public override bool IsValid()
    {
        return true;
    }
}
/// <summary>
/// 单体目标
/// </summary>
public class SingleCharacterTarget : ASkillTargetBase
{
	#region 单体目标
	#endregion
    /// <summary>
    /// View of the single slot: reading gives null when nothing is set, and writing adds the first
    /// entry or overwrites it. The setter therefore never grows the list beyond one entry.
    /// </summary>
    public ASteinCharacterBase target
    {
        get
        {
            if (targetList.Count == 0)
            {
                return null;
            }
            return targetList[0];
        }
        set
        {
            if (targetList.Count == 0)
            {
                targetList.Add(value);
            }
            else
            {
                targetList[0] = value;
            }
        }
    }
	/// <summary>
	/// The target is chosen outside this class by assigning it, so SelectTarget leaves the list
	/// untouched.
	/// </summary>
	public override void SelectTarget()
	{
		
	}

    /// <summary>
    /// Invalid when no target was assigned or a null was assigned.
    /// </summary>
    public override bool IsValid()
    {
        if (targetList.Count == 0 || targetList[0] == null)
        {
            return false;
        }
        return true;
    }
}
/// <summary>
/// 最近距离
/// </summary>
public class DistanceTarget : ASkillTargetBase
{
    #region 最近距离
    EffectCastObjectTypeFilter _castObjectTypeFilter;
    ASteinCharacterBase _source;
    #endregion
	public override void SelectTarget()
	{
         targetList.Clear();
         List<ASteinCharacterBase> list = new List<ASteinCharacterBase>();
         list.AddRange(GameBattleManager.GetInstance().curCombat.challengerTeam.units);
         list.AddRange(GameBattleManager.GetInstance().curCombat.defenderTeam.units);
         _castObjectTypeFilter.CastObjectTypeFilter();
         DistanceFilter(_castObjectTypeFilter.GetTargetList());
	}
    /// <summary>
    /// Linear scan for the nearest unit. Only a strictly smaller distance replaces the current
    /// pick, so on a tie the earlier unit in the list wins. An empty list adds nothing.
    /// </summary>
    void DistanceFilter(List<ASteinCharacterBase> list)
    {
        if (list.Count <= 0)
        {
            return;
        }
        ASteinCharacterBase tempCharacter = list[0];
        foreach (ASteinCharacterBase item in list)
        {
            if (GetDistance(item) < GetDistance(tempCharacter))
            {
                tempCharacter = item;
            }
        }
        targetList.Add(tempCharacter); 
    }
    void InitData()
    {
        _castObjectTypeFilter = new EffectCastObjectTypeFilter();
    }
    /// <summary>
    /// Planar distance on local x and y, so offsets of 3 and 4 give 5; z is not used.
    /// </summary>
    float GetDistance(ASteinCharacterBase target)
    {
        Vector3 sourcePos = _source.characterView.transform.localPosition;
        Vector3 targetPos = target.characterView.transform.localPosition;
        float distanceSquare = Mathf.Pow(sourcePos.x - targetPos.x, 2) + Mathf.Pow(sourcePos.y - targetPos.y, 2);
        float distance = Mathf.Sqrt(distanceSquare);
        return distance;
    }

    public override bool IsValid()
    {
        return targetList.Count > 0;
    }
}
/// <summary>
/// 作用位置目标
/// </summary>
public class KeepSameTarget : ASkillTargetBase
{
	#region KeepSameTarget
	#endregion	
	/// <summary>
	/// Prefers the unit targeted last so the skill stays on it. Falls back to the caster's current
	/// target when there is no last target or it has died, and the fallback is added even if it is
	/// null.
	/// </summary>
	public override void SelectTarget()
	{
        targetList.Clear();
        if (caster.lastTarget == null)
        {
            targetList.Add(caster.target);
            return;
        }
        if (caster.lastTarget.characterModel.IsDead)
        {
            targetList.Add(caster.target);
            return;
        }
        targetList.Add(caster.lastTarget);
	}

    public override bool IsValid()
    {
        return true;
    }
}
/// <summary>
/// 最大 最小属性值
/// </summary>
public class PropertyTarget : ASkillTargetBase
{
	#region 攻击单位属性最大或者最小的敌方单位
    /// <summary>
    /// Property id copied from the parameters on each SelectTarget. PropertyCompare reads this
    /// field, so it must be set before the list is sorted.
    /// </summary>
    int  type;
    #endregion
    public override void SelectTarget()
    {
        targetList.Clear();
        SkillTargetPropertyParam propertyParam = skillTargetParam as SkillTargetPropertyParam;
        type = propertyParam.propertyId;
        // FriendProperty ranks friends; every other area type given to this class ranks enemies.
        if (areaType == SkillTargetAreaType.FriendProperty)
        {
            PropertyFilter(GetFriendlyTarget(), propertyParam.type);
        }
        else
        {
            PropertyFilter(GetEnemyTarget(), propertyParam.type);
        }
    }
    /// <summary>
    /// 属性过滤
    /// </summary>
    void PropertyFilter(List<ASteinCharacterBase> list, byte type)
    {
       
        // An empty candidate set is only logged and leaves targetList empty.
        if (list.Count <= 0)
        {
            Debug.Log("no target can be selected");
            return;
        }
        // Sorts ascending by property value. The byte parameter, which shadows the field, picks
        // the end: 0 takes the smallest value, anything else the largest. Values 40, 90 and 65
        // sort to 40, 65, 90, so 0 picks 40 and 1 picks 90.
        list.Sort(PropertyCompare);
        if (type == 0)
        {
            targetList.Add(list[0]);
        }
        else
        {
            targetList.Add(list[list.Count - 1]);
        }
        
    }

    public override bool IsValid()
    {
        return true;
    }
    private int PropertyCompare(ASteinCharacterBase X, ASteinCharacterBase Y)
    {
        if (X == null || Y == null)
        {
            return 0;
        }
        // Reads the property identified by the type field from each unit's heroProperty.
        float xVale = X.characterModel.heroProperty.GetPropertyValue(type);
        float yValue = Y.characterModel.heroProperty.GetPropertyValue(type);
        if (xVale < yValue)
        {
            return -1;
        }
        if (xVale > yValue)
        {
            return 1;
        }
        return 0;
    }
}

/// <summary>
/// MonoBehaviour with empty Start and Update, so it does no per-frame work.
/// </summary>
public class SkillTargetProtocol : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
