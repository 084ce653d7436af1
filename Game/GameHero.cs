/*
 * Holds one hero's configured data together with its quality- and star-dependent property data,
 * level and experience, skill list, six equipment cells and the live battle state (health, energy,
 * special states, buffs, shields, view effects), and reports changes through events to whoever
 * draws the hero. Quality, star level and level feed a GameHeroProperty object that is rebuilt
 * whenever they change, and fight power is recomputed from it afterwards. Network reads go through
 * ReadBaseDataMessage, which reads base fields, then outfits, then skills in that fixed order. In
 * battle, damage flows through the Health setter, which drives death and one-time resurrection.
 * Status effects are reference-counted per type and folded into a bit mask that CanMove, CanCast
 * and related checks read.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class GameHero
{
    /// <summary>
    /// Battle-scene object for this hero. ApplyDamage, Behit, TryStopAnimInSpecialState and
    /// HandleSpecialStateChange use it without a null check, so it must be assigned before those
    /// run.
    /// </summary>
    public ASteinCharacterBase character;
    public ILODSprite owner;//UI上头像所属的控件，也就是本对象在界面上对应的控件

    #region 英雄属性数据
    protected HeroData _data;//来源头配表的数据
    protected HeroStarPropertyData _starPropertyData;//星级属性
    protected HeroQualityPropertyData _qualityPropertyData;//品质属性
    /// <summary>
    /// Combines _data with the current quality and star rows. It is replaced, not updated, whenever
    /// quality, star or level changes, so anything holding the old instance sees stale values.
    /// </summary>
    private GameHeroProperty _heroProperty;

    protected int _curExp;
    /// <summary>
    /// Zero or less means not yet loaded; the MaxExp getter then fills it from the team level table
    /// for the current Level.
    /// </summary>
    protected int _maxExp;
    protected int _level;
    protected int _fightPower;
    protected sbyte _quality;
    protected sbyte _star;
    /// <summary>
    /// Makes InitSkillList(int) run at most once. ReadSkillDataMessage and InitSkillList(string)
    /// neither check nor set it.
    /// </summary>
    private bool isInitSkillList = false;
    /// <summary>
    /// Created on first access through the skillList property. Release sets it back to null so the
    /// next access builds an empty list.
    /// </summary>
    private CharacterSkillList _skillList;
    /// <summary>
    /// Copied from the data at construction; after that the heroType setter can change it
    /// independently of _data.
    /// </summary>
    private byte _heroType;

    #region event
    public event HeroBasePropertyUpdateDele basePropertyUpdateEvt;
    public event SteinCharacterModelEventDele OnSteinCharacterModelEvent;
    #endregion

    /// <summary>
    /// The order of the calls below matters. Equipment cells must exist before
    /// UpdateQualityAndStarData, because InitQuality clears them and sets their required items.
    /// _heroProperty and _qualityPropertyData must exist before InitSkillList, which calls
    /// HaveSkill and SetupSkillProperty.
    /// </summary>
    public GameHero(HeroData data, int level = 0, int quality = -1, int star = -1, bool initSkill = false)
    {
        this._data = data;
        // -1 is the sentinel for "use the configured value"; any other value is narrowed to sbyte.
        if (quality == -1) _quality = _data.quality;
        else _quality = (sbyte)quality;
        if (star == -1) _star = _data.starLevel;
        else _star = (sbyte)star;
        this._level = level;

        this._mainBipId = data.heroBipId;
        this._heroType = data.heroType;
        // Adds one body-part entry per index from MainBody up to, but not including, Count, and
        // all of them use the hero's model id. ChangeBodypart later edits these entries in place.
        for (int i = (int)CreatureBodypart.MainBody; i < (byte)CreatureBodypart.Count; i++)
        {
            _corporalityDic.Add(i, new CreatureCorporalityElementData(i, data.heroModelId));
        }

        InitHeroEquipment();
        UpdateQualityAndStarData();
        // With initSkill false the skill list stays empty until GetSkillList or a skill message
        // fills it.
        if (initSkill)
            InitSkillList(level);
        InitBuffManager();
        InitSpecialState();
    }

    /// <summary>
    /// Reads the base fields in a fixed order: sbyte quality, sbyte star, short level, int
    /// experience, int expedition hp, int expedition mp, then a bool. Outfit and skill blocks
    /// follow. The order must match the sender exactly. Quality data is refreshed before the outfit
    /// block because InitQuality wipes the cells that the outfit data then fills. The level is
    /// written to the field directly, so the Level setter's LevelUp event and MaxExp reload do not
    /// happen here.
    /// </summary>
    public virtual void ReadBaseDataMessage(MessageBase message)
    {
        _quality = message.readSbyte();
        _star = message.readSbyte();
        _level = message.readShort();
        _curExp = message.readInt();
        expeditionHp = message.readInt();
        expeditionMp = message.readInt();
        havaTriggerDeathSkill = message.readBoolean();
        UpdateQualityAndStarData();
        ReadOutFitMessage(message);
        ReadSkillDataMessage(message);
        fightPower = SkillUtils.CalcFightPower(this);
    }

    /// <summary>
    /// Rebuilds the quality and star rows and a fresh property object at the current level. Unlike
    /// InitHeroProperty, it applies no equipment or skill bonuses and raises no property event.
    /// </summary>
    protected void UpdateQualityAndStarData()
    {
        _qualityPropertyData = InitQuality(_quality);
        _starPropertyData = InitStar(_star);
        _heroProperty = new GameHeroProperty(_data, _qualityPropertyData, _starPropertyData);
        _heroProperty.Init(_level);
    }

    /// <summary>
    /// Looks up the quality row by hero id and quality, and falls back to an empty row when the
    /// table has none. As a side effect it empties every equipment cell and assigns the cells'
    /// required items from the row's outfit list, so any quality change drops all equipped items.
    /// </summary>
    private HeroQualityPropertyData InitQuality(sbyte quality)
    {
        HeroQualityPropertyData qualityData = GameHeroQualityPropertyDataForm.GetInstance().GetData(_data.heroId, quality);
        if (qualityData == null) qualityData = new HeroQualityPropertyData();
        ClearEquipList();
        SetHeroEquipment(qualityData.outfitIdStr);
        return qualityData;
    }

    /// <summary>
    /// Clears equipment through InitQuality and reinitialises the battle character's skill
    /// controller when one exists. InitHeroProperty then reapplies level, remaining equipment and
    /// passive skills, and raises the property-change event.
    /// </summary>
    private void OnUpdateQuality(sbyte quality)
    {
        _qualityPropertyData = InitQuality(quality);
        if (character != null)
            character.InitSkillController();
        _heroProperty = new GameHeroProperty(_data, _qualityPropertyData, _starPropertyData);
        InitHeroProperty();
        fightPower = SkillUtils.CalcFightPower(this);
    }

    /// <summary>
    /// Star rows are keyed by hero id and star level; a missing row becomes an empty default
    /// object.
    /// </summary>
    private HeroStarPropertyData InitStar(sbyte starLevel)
    {
        HeroStarPropertyData starData = GameHeroStarPropertyDataForm.GetInstance().GetData(_data.heroId, starLevel);
        if (starData == null) starData = new HeroStarPropertyData();
        return starData;
    }

    /// <summary>
    /// Keeps the current quality row and swaps only the star row before the full property rebuild.
    /// </summary>
    private void OnUpdateStarLevel(sbyte starLv)
    {
        _starPropertyData = InitStar(starLv);
        _heroProperty = new GameHeroProperty(_data, _qualityPropertyData, _starPropertyData);
        InitHeroProperty();
        fightPower = SkillUtils.CalcFightPower(this);
    }
    #endregion

    #region 技能
    /// <summary>
    /// Lazily creates the list with this hero as owner, so the property never returns null.
    /// </summary>
    public CharacterSkillList skillList
    {
        get
        {
            if (_skillList == null) _skillList = new CharacterSkillList(this);
            return _skillList;
        }
    }

    /// <summary>
    /// When the list is empty it tries to fill it at internal level -1. That fill is skipped if
    /// InitSkillList(int) has already run once.
    /// </summary>
    public CharacterSkill[] GetSkillList(bool includingNomal = false)
    {
        if (skillList.skillList.Count <= 0)
            InitSkillList(-1);
        return skillList.GetSkillList(includingNomal);
    }

    /// <summary>
    /// Walks the configured skill ids in order. Each id's position decides the quality at which it
    /// opens, and HaveSkill decides whether the current quality row unlocks it. Every skill gets
    /// the same internal level, and passives are allowed to trigger.
    /// </summary>
    protected void InitSkillList(int internalLv)
    {
        if (isInitSkillList) return;
        int[] skills = _data.skillIds;
        for (int i = 0, size = skills.Length; i < size; i++)
        {
            sbyte open = CharacterSkill.GetOpenQuality(i);
            skillList.AddSkill(skills[i], internalLv, open, HaveSkill(skills[i]), true);
        }
        isInitSkillList = true;
        _heroProperty.SetupSkillProperty();
    }

    /// <summary>
    /// Block layout: sbyte count, then count pairs of int skill id and short level. Only ids in
    /// _data.skillIds are added. An id missing from the message gets level -1, and if an id appears
    /// twice the later pair wins because the inner loop does not stop at a match. Example:
    /// configured {101,102,103} and message [(102,5)] give levels -1, 5, -1.
    /// </summary>
    public void ReadSkillDataMessage(MessageBase message, bool triggerPassive = true)
    {
        int skillNum = message.readSbyte();
        int[,] lvInfos = new int[skillNum, 2];
        for (int i = 0; i < skillNum; i++)
        {
            lvInfos[i, 0] = message.readInt();
            lvInfos[i, 1] = message.readShort();
        }
        // Empties the existing list first so the configured skills are not added a second time.
        skillList.Release();
        int[] skills = _data.skillIds;
        for (int i = 0, size = skills.Length; i < size; i++)
        {
            sbyte open = CharacterSkill.GetOpenQuality(i);
            int level = -1;
            for (int j = 0; j < skillNum; j++)
            {
                if (lvInfos[j, 0] == skills[i])
                {
                    level = lvInfos[j, 1];
                }
            }
            skillList.AddSkill(skills[i], level, open, HaveSkill(skills[i]), triggerPassive);
        }

        _heroProperty.SetupSkillProperty();
        InvokeCharacterModelEvent(SteinCharacterModelEventType.RefreshSkillList);
    }

    /// <summary>
    /// Linear search of the current quality row's skill list; requires _qualityPropertyData to be
    /// set.
    /// </summary>
    public bool HaveSkill(int id)
    {
        bool haveSkill = false;
        foreach (int skill in _qualityPropertyData.skillList)
        {
            if (id == skill)
            {
                haveSkill = true;
                break;
            }
        }
        return haveSkill;
    }

    /// <summary>
    /// Parses text of the form "id,level;id,level". int.Parse and short.Parse throw on malformed or
    /// empty parts, so an empty string fails on its single empty entry. Levels must fit in a short.
    /// The same level-matching rule as the message reader applies, but passives are not triggered
    /// and the existing list is not released first.
    /// </summary>
    public void InitSkillList(string skillStr)
    {
        string[] strList = skillStr.Split(';');
        int num = strList.Length;
        int[,] lvInfos = new int[num, 2];
        for (int i = 0; i < num; i++)
        {
            string[] idAndLevel = strList[i].Split(',');
            lvInfos[i, 0] = int.Parse(idAndLevel[0]);
            lvInfos[i, 1] = short.Parse(idAndLevel[1]);
        }
        int[] skills = _data.skillIds;
        for (int i = 0, size = skills.Length; i < size; i++)
        {
            sbyte open = CharacterSkill.GetOpenQuality(i);
            int level = -1;
            for (int j = 0; j < num; j++)
            {
                if (lvInfos[j, 0] == skills[i])
                {
                    level = lvInfos[j, 1];
                }
            }
            skillList.AddSkill(skills[i], level, open, HaveSkill(skills[i]), false);
        }

        _heroProperty.SetupSkillProperty();
    }

    /// <summary>
    /// Fires only passives that have a positive internal level and are unlocked by the current
    /// quality, then re-applies skill properties.
    /// </summary>
    public void TriggerPassiveSkill()
    {
        foreach (CharacterSkill skill in skillList.skillList)
        {
            if (skill.castType == SkillCastType.Passive && skill.InternalLevel > 0 && HaveSkill(skill.id))
            {
                skill.TriggerEffect(this);
            }
        }
        heroProperty.SetupSkillProperty();
    }

    /// <summary>
    /// Looks up the skill whose id is the configured death-trigger skill and applies its effect to
    /// this hero.
    /// </summary>
    public void TriggerResurrentSkill()
    {
        CharacterSkill skill = skillList.GetSkill(deathTriggerSkill);
        skill.TriggerEffect(this);
    }
    #endregion

    /// <summary>
    /// Every model event carries this hero as the sender, so listeners shared by several heroes can
    /// tell them apart.
    /// </summary>
    public void InvokeCharacterModelEvent(SteinCharacterModelEventType eventType, object param = null)
    {
        if (OnSteinCharacterModelEvent != null) OnSteinCharacterModelEvent(eventType, this, param);
    }

    public GameHeroProperty heroProperty
    {
        get { return _heroProperty; }
    }
    public int heroId { get { return _data.heroId; } }

    /// <summary>
    /// Full rebuild, in order: base values at the current level, stats of each equipped item,
    /// outfit setup, passive skill effects, skill properties and fight power. The PropertyChange
    /// event carries 0 and 0 because no single value changed. Equipment must be added before
    /// passives so that passive effects see the equipped totals.
    /// </summary>
    public void InitHeroProperty()
    {
        _heroProperty = new GameHeroProperty(_data, _qualityPropertyData, _starPropertyData);
        _heroProperty.Init(_level);
        InitHeroEquipProperty();
        _heroProperty.SetupOutfitProperty();
        TriggerPassiveSkill();
        _heroProperty.SetupSkillProperty();
        ReSetFightPower();
        DispatchEvent(HeroBasePropertyUpdateType.PropertyChange, 0, 0);
    }

    /// <summary>
    /// Overwrites the current property object's values from an array; fight power is not recomputed
    /// and no event is raised.
    /// </summary>
    public void InitHeroProperty(float[] propertyArr)
    {
        _heroProperty.Init(propertyArr);
    }

    public sbyte Sex { get { return _data.sex; } }

    private void DispatchEvent(HeroBasePropertyUpdateType type, int oldValue, int newValue)
    {
        if (basePropertyUpdateEvt != null) basePropertyUpdateEvt(type, oldValue, newValue);
    }

    /// <summary>
    /// 与队伍等级的经验
    /// </summary>
    public int CurExp
    {
        get { return _curExp; }
        set
        {
            // Raises CurExpUpdate even when the value does not change, and does not cap the value
            // at MaxExp.
            _curExp = value;
            InvokeCharacterModelEvent(SteinCharacterModelEventType.CurExpUpdate);
        }
    }

    public int MaxExp
    {
        get
        {
            //等级表数据
            if (_maxExp <= 0)
                _maxExp = CombatTeamLevelDataForm.GetInstance().GetData(Level).heroMaxExp;
            return _maxExp;
        }
        set { _maxExp = value; }
    }

    /// <summary>
    /// Only an actual change triggers the property rebuild, fight power and LevelUp event. MaxExp
    /// is reloaded and the Level event fires on every assignment. Example: 5 to 6 does everything;
    /// 6 to 6 only refreshes MaxExp and dispatches Level with old and new both 6.
    /// </summary>
    public int Level
    {
        get { return _level; }
        set
        {
            int oldValue = _level;
            _level = value;
            if (oldValue != _level)
            {
                InitHeroProperty();
                fightPower = SkillUtils.CalcFightPower(this);
                InvokeCharacterModelEvent(SteinCharacterModelEventType.LevelUp);
            }
            MaxExp = CombatTeamLevelDataForm.GetInstance().GetData(value).heroMaxExp;
            DispatchEvent(HeroBasePropertyUpdateType.Level, oldValue, _level);
        }
    }

    public int fightPower
    {
        get
        {
            return _fightPower;
        }
        // Dispatches the FightPower event on every assignment, including when the value is
        // unchanged.
        set
        {
            int oldValue = _fightPower;
            _fightPower = value;
            DispatchEvent(HeroBasePropertyUpdateType.FightPower, oldValue, _fightPower);
        }
    }

    public void ReSetFightPower()
    {
        fightPower = SkillUtils.CalcFightPower(this);
    }

    public int deathTriggerSkill
    {
        get { return _data.deathTriggerSkill; }
    }

    public int entryCombatTriggerSkill
    {
        get { return _data.moveToBattleTriggerSkill; }
    }

    public sbyte Quality
    {
        get { return _quality; }
    }

    public bool IsFullQuality
    {
        get
        {
            return HeroQualityGeneral.IsFullQuality(_quality);
        }
    }

    /// <summary>
    /// Does nothing when the quality is unchanged. Otherwise OnUpdateQuality runs before the
    /// QualityUpdate event, so listeners already see the cleared equipment and rebuilt properties.
    /// </summary>
    public void SetQulity(sbyte quality)
    {
        if (_quality != quality)
        {
            _quality = quality;
            OnUpdateQuality(_quality);
            InvokeCharacterModelEvent(SteinCharacterModelEventType.QualityUpdate);
        }
    }

    public bool CanUpLevelQuality
    {
        get
        {
            // True only when the quality is below the maximum and all six cells hold at least one
            // item.
            return !IsFullQuality && IsFullEquip();
        }
    }

    public sbyte StarLevel
    {
        get { return _star; }
        // Values equal to the current star or above MaxStarLevel are ignored. The new star is also
        // written into _data, so another hero later built from the same HeroData object with star
        // -1 starts from it.
        set
        {
            if (_star != value && value <= HeroPropertyCommon.MaxStarLevel)
            {
                _star = value;
                _data.starLevel = value;
                OnUpdateStarLevel(_star);
                InvokeCharacterModelEvent(SteinCharacterModelEventType.StarLevelUp);
            }
        }
    }

    public bool IsFullStarLevel
    {
        get { return StarLevel >= HeroPropertyCommon.MaxStarLevel; }
    }

    public float AgilityGrowthRate
    {
        get { return _starPropertyData.agilityGrowthRate; }
    }

    public float StrengthGrowthRate
    {
        get { return _starPropertyData.strengthGrowthRate; }
    }

    public float IntelligenceGrowthRate
    {
        get { return _starPropertyData.intelligenceGrowthRate; }
    }

    public string heroName
    {
        get { return _data.heroName; }
    }

    /// <summary>
    /// When the quality's colour-add entry is positive, the text "+N" is appended, wrapped in the
    /// quality's colour tag and a closing "[-]". Example: viewAdd 2 turns "Hero" into
    /// "Hero[&lt;colour&gt;] +2[-]". The quality indexes the map directly.
    /// </summary>
    public string GetViewName()
    {
        string name = heroName;
        int viewAdd = HeroQualityGeneral.QUALITY_COLORADD_MAP[_quality];
        if (viewAdd > 0)
        {
            string qualityStr = HeroQualityGeneral.GetQualityColorStr(_quality);
            name += "[" + qualityStr + "] +" + viewAdd + "[-]";
        }
        return name;
    }

    /// <summary>
    /// Same formatting as the instance overload, for any name and quality.
    /// </summary>
    public static string GetViewName(string mName, sbyte quality)
    {
        int viewAdd = HeroQualityGeneral.QUALITY_COLORADD_MAP[quality];
        if (viewAdd > 0)
        {
            string qualityStr = HeroQualityGeneral.GetQualityColorStr(quality);
            mName += "[" + qualityStr + "] +" + viewAdd + "[-]";
        }
        return mName;
    }

    public string headIconName
    {
        get { return _data.heroHeadId.ToString(); }
    }

    public float heroUISize
    {
        get { return _data.heroSize; }
    }

    public float heroUIRotation
    {
        get { return _data.heroUIRotation; }
    }

    public int HeadId { get { return _data.heroHeadId; } }

    public int teamSortIndex
    {
        get { return _data.teamSortIndex; }
    }

    public int coins
    {
        get { return _data.coins; }
    }

    public int SoulStoneId { get { return _data.soulStoneId; } }

    public int[] useSKillList { get { return _qualityPropertyData.useSkillList; } }

    public int[] qualitySkillList { get { return _qualityPropertyData.skillList; } }

    public byte heroType
    {
        get { return _heroType; }
        set { _heroType = value; }
    }

    /// <summary>
    /// Releases the skill list and empties each equipment cell. Events, buffs, shields and special
    /// states are left as they are.
    /// </summary>
    public virtual void Release()
    {
        if (_skillList != null)
        {
            _skillList.Release();
            _skillList = null;
        }

        if (_heroEquipmentArr != null)
        {
            foreach (HeroEquipCell cell in _heroEquipmentArr)
            {
                cell.ClearData();
            }
        }
    }
    #region 战斗中
    /// <summary>
    /// 怪物的当前血量
    /// </summary>
    protected int _curHealth;

    /// <summary>
    /// Cleared by the Health setter when a dead hero's health goes back above zero.
    /// </summary>
    public bool isFakeDeath;

    /// <summary>
    /// 当前怒气值
    /// </summary>
    protected int _curEnergy;

    public bool autoCastUltra;
    public SteinCharacterFactory.CharacterType characterType;

    /// <summary>
    /// 重置战斗中变动的属性值
    /// </summary>
    public void ResetLiveData()
    {
        _curHealth = MaxHealth;
        _curEnergy = 0;
        // The death skill is available only if the hero has not yet resurrected, a skill is
        // configured (-1 means none) and the current quality unlocks it.
        _canTriggerDeathSkill = resurrectionCount == 0 && _data.deathTriggerSkill != -1 && HaveSkill(_data.deathTriggerSkill);
        // Resets only the mask; the per-type counters in specialStateDic keep their counts, and
        // the cached control flags are not recomputed.
        characterSpecialState = CharacterSpecialStateType.None;
    }

    /// <summary>
    /// Behaviour depends on whether the hero was already dead. A dead hero that receives a positive
    /// value revives, with isFakeDeath cleared and ResurrectionSuccess raised. A living hero that
    /// drops to 0 loses its state mask, energy and buffs, then Death is raised. If the death skill
    /// is still allowed, it is consumed and Resurrection is raised. Example: 50 health minus 80
    /// damage clamps to 0 and goes down the death path.
    /// </summary>
    public int Health
    {
        get
        {
            return _curHealth;
        }

        set
        {
            if (IsDead)
            {
                SetHealth(value);
                if (_curHealth > 0)
                {
                    isFakeDeath = false;
                    InvokeCharacterModelEvent(SteinCharacterModelEventType.ResurrectionSuccess);
                }
            }
            else
            {
                SetHealth(value);
                if (_curHealth <= 0)
                {
                    characterSpecialState = CharacterSpecialStateType.None;
                    Energy = 0;
                    ClearBuff();
                    InvokeCharacterModelEvent(SteinCharacterModelEventType.Death);
                    if (canTriggerDeathSkill)
                    {
                        // Counting the resurrection here is what later makes ResetLiveData and
                        // SetExpeditionLiveData block a second death skill.
                        resurrectionCount++;
                        //只能复活一次
                        _canTriggerDeathSkill = false;
                        InvokeCharacterModelEvent(SteinCharacterModelEventType.Resurrection);
                    }
                }
            }
        }
    }

    protected void SetHealth(int newValue)
    {
        // The change check uses the value before clamping, so writing -20 at 0 health still raises
        // HealthUpdate although the value stays 0.
        bool trigger = _curHealth != newValue;
        _curHealth = newValue;
        _curHealth = Mathf.Clamp(_curHealth, 0, MaxHealth);
        if (trigger) InvokeCharacterModelEvent(SteinCharacterModelEventType.HealthUpdate);
    }

    public int MaxHealth
    {
        get
        {
            // Read live from the property object and truncated to int, so it follows every
            // rebuild.
            return (int)_heroProperty.GetPropertyValue(3);
        }
    }

    public float HealthPercent
    {
        // Float division, so a MaxHealth of 0 yields Infinity or NaN rather than an exception.
        get { return (float)_curHealth / (float)MaxHealth; }
    }


    public bool IsDead
    {
        get
        {
            return _curHealth <= 0;
        }

    }

    public int Energy
    {
        get
        {
            return _curEnergy;
        }

        set
        {
            int oldValue = _curEnergy;
            // A dead hero is always forced to 0 energy; the result is then clamped to
            // 0..MaxEnergy.
            _curEnergy = IsDead ? 0 : value;
            _curEnergy = Mathf.Clamp(_curEnergy, 0, MaxEnergy);
            
            // The battle guide is notified only when energy is full and ultra casting is allowed.
            // The CanCastUltra model event below fires on full energy regardless of that flag.
            if (CanCastUltra)
            {
                GameBattleManager.GetInstance().InvokeBattleGuideEvt(BattleGuideEvtType.CastUltra, this);
            }

            InvokeCharacterModelEvent(SteinCharacterModelEventType.EnergyUpdate);
            if (_curEnergy >= MaxEnergy)
                InvokeCharacterModelEvent(SteinCharacterModelEventType.CanCastUltra);
        }
    }

    /// <summary>
    /// Writes the field directly, bypassing the Energy setter: no forced zero for a dead hero, no
    /// battle-guide call and no CanCastUltra event. Example: 900 plus 300 clamps to 1000 and
    /// returns 1000.
    /// </summary>
    public int ChangeEnergy(int changeValue, GameHero source, CharacterSkill skill)
    {
        _curEnergy += changeValue;
        _curEnergy = Mathf.Clamp(_curEnergy, 0, MaxEnergy);
        InvokeCharacterModelEvent(SteinCharacterModelEventType.EnergyUpdate);
        return _curEnergy;
    }

    public int MaxEnergy
    {
        get { return 1000; }
    }

    public float EnergyPercent
    {
        get { return (float)Energy / (float)MaxEnergy; }
    }

    /// <summary>
    /// Extra gate on casting the ultra, independent of energy; toggled through SetCanCastUltra.
    /// </summary>
    private bool _canCastUltra = true;

    public bool CanCastUltra
    {
        get { return Energy == MaxEnergy && _canCastUltra; }
    }

    public void SetCanCastUltra(bool can)
    {
        // Repeating the same value raises no events.
        if (_canCastUltra == can)
        {
            return;
        }

        _canCastUltra = can;
        if (CanCastUltra)
        {
            GameBattleManager.GetInstance().InvokeBattleGuideEvt(BattleGuideEvtType.CastUltra, this);
        }

        InvokeCharacterModelEvent(SteinCharacterModelEventType.CanCastUltra);
    }

    /// <summary>
    /// For Attack, ReceiveDamage, EnergyIncrease and EnergyDecrease, param must be a boxed int.
    /// Unboxing null throws NullReferenceException, and unboxing another type throws
    /// InvalidCastException. A kill always grants 300 and reports 300 even if clamping added less.
    /// </summary>
    public void RecoveryEnergy(EnergyRecoveryEvent recoveryEvent, object param = null)
    {
        int oldValue = Energy;
        switch (recoveryEvent)
        {
            case EnergyRecoveryEvent.Attack:
                Energy += (int)param;
                break;
            case EnergyRecoveryEvent.Kill:
                Energy += 300;
                break;
            case EnergyRecoveryEvent.ReceiveDamage:
                Energy += (int)param;
                break;
            case EnergyRecoveryEvent.CombatEndRecovery:
                Energy += (int)_qualityPropertyData.mpRecover;
                break;
            case EnergyRecoveryEvent.EnergyIncrease:
                Energy += (int)param;
                break;
            case EnergyRecoveryEvent.EnergyDecrease:
                Energy -= (int)param;
                break;
        }
        if (recoveryEvent == EnergyRecoveryEvent.Kill)
            InvokeCharacterModelEvent(SteinCharacterModelEventType.KillReward, 300);
        else if (recoveryEvent != EnergyRecoveryEvent.Attack && recoveryEvent != EnergyRecoveryEvent.ReceiveDamage)
        {
            int change = Energy - oldValue;
            if (change > 0)
                InvokeCharacterModelEvent(SteinCharacterModelEventType.PopEnergyRecover, change);
        }
    }

    #endregion

    public HeroData Data { get { return _data; } }

    public int propertyType
    {
        get { return _data.propertyType; }
    }

    public int heroBipId
    {
        get { return _data.heroBipId; }
    }

    public byte PositionType
    {
        get { return _data.positionType; }
    }

    public int combatCapacity
    {
        get { return _data.combatCapacity; }
    }
    public int ImmuneType
    {
        get { return _data.immuneType; }
    }
    public float Speed
    {
        get { return _data.speed; }
    }
    public int PhysicalAttack
    {
        get { return (int)_qualityPropertyData.physicalAtk; }
    }
    public int MagicAttack
    {
        get { return (int)_qualityPropertyData.magicAtt; }
    }
    public float AttackIntervalModifier
    {
        get { return _heroProperty.GetPropertyValue(19); }
    }
    public int sightRange
    {
        get { return 100; }
    }

    public float ultraPauseTime
    {
        get { return _data.ultraPauseTime; }
    }

    /// <summary>
    /// 受到伤害
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="needPop">是否需要弹跳字</param>
    /// <param name="isCrit">暴击类型显示</param>
    public void ApplyDamage(int damage, bool needPop=false, bool isCrit = false)
    {
        // Heavy hits interrupt the hero. Example: MaxHealth 1000, interruptPercent 0.1 and damage
        // 150 give 0.15, which interrupts. A ManualSkill cast is exempt. Otherwise the cast is
        // cancelled, a hit reaction plays and Stiff is added unless the hero is frozen or stoned.
        if (damage / (float)MaxHealth > GameBattleManager.GetInstance().interruptPercent)
        {
            CharacterCasting skill = character.CurCharacterState as CharacterCasting;
            if (skill != null && skill.castingSkill.castType == SkillCastType.ManualSkill)
            {
                //角色处于释放超杀时 不被打断
            }
            else
            {
                character.CancelCast();
                Behit();
                if (!isStaticState)
                    AddSpecialState(CharacterSpecialStateType.Stiff);
            }
        }
        // Negative damage raises health through the same setter; only positive damage is shown as
        // a popup.
        Health = Health - damage;
        int change = SkillUtils.CalcEnergyByDamage(this, damage);
        RecoveryEnergy(EnergyRecoveryEvent.ReceiveDamage, change);
        if (needPop && damage > 0)
        {
            if (isCrit)
                InvokeCharacterModelEvent(SteinCharacterModelEventType.PopCritDamage, damage);
            else
                InvokeCharacterModelEvent(SteinCharacterModelEventType.PopDamage, damage);
        }
    }

    /// <summary>
    /// 收到吸血
    /// </summary>
    /// <param name="absorb"></param>
    public void ApplyAbsorb(int absorb)
    {
        // A dead hero ignores healing here, so absorb can never revive.
        if (IsDead) return;
        // Scaled by the battle's heal bonus and truncated; the popup shows the unscaled amount.
        // Example: absorb 100 with healAddition 0.2 heals 120 and pops 100.
        Health += (int)(absorb * (1f + GameBattleManager.GetInstance().healAddition));
        if (absorb > 0)
            InvokeCharacterModelEvent(SteinCharacterModelEventType.PopAbsorb, absorb);
    }

    public void RecoveryHpWhenCombatComplete()
    {
        // Uses the quality row's per-combat HP recovery, so it is also skipped for a dead hero.
        ApplyAbsorb((int)_qualityPropertyData.hpRecover);
    }

    public void ShowPopupItem(SteinCharacterModelEventType type, int value = 0)
    {
        InvokeCharacterModelEvent(type, value);
    }

    public void Behit()
    {
        // Frozen or stoned heroes play no hit reaction.
        if (!isStaticState)
            character.BeHit(null);
    }

    #region 形象和部件
    protected int _mainBipId;
    public int MainBipId
    {
        get { return _mainBipId; }
    }

    protected Dictionary<int, CreatureCorporalityElementData> _corporalityDic = new Dictionary<int, CreatureCorporalityElementData>();

    public Dictionary<int, CreatureCorporalityElementData> BodypardMap
    {
        get { return _corporalityDic; }
    }

    /// <summary>
    /// The bip change event fires even when bodyparts is null and the method returns early.
    /// </summary>
    public void InitFromBodyparts(int bipid, Dictionary<int, CreatureCorporalityElementData> bodyparts)
    {
        ChangeBip(bipid);
        if (bodyparts == null) return;
        foreach (CreatureCorporalityElementData parts in bodyparts.Values)
        {
            ChangeBodypart(parts.bodypartIndex, parts.resId);
        }
    }

    public event CreatureBipChange CreatureBipChangeEvent;
    public event CreatureBodypartChange CreatureBodypartChangeEvent;

    public void ChangeBip(int bipId)
    {
        _mainBipId = bipId;
        if (CreatureBipChangeEvent != null) CreatureBipChangeEvent(_mainBipId);
    }

    /// <summary>
    /// An existing entry object is mutated in place, so holders of that object see the new resource
    /// id. Unknown indices get a new entry. The change event fires in both cases.
    /// </summary>
    public void ChangeBodypart(int bodypartIndex, int resId)
    {
        CreatureCorporalityElementData data;
        if (_corporalityDic.TryGetValue(bodypartIndex, out data))
        {
            data.bodypartIndex = bodypartIndex;
            data.resId = resId;
        }
        else
        {
            data = new CreatureCorporalityElementData(bodypartIndex, resId);
            _corporalityDic.Add(bodypartIndex, data);
        }
        if (CreatureBodypartChangeEvent != null) CreatureBodypartChangeEvent(data);
    }
    #endregion

    #region buff
    
    /// <summary>
    /// Created once in the constructor; every buff method below forwards to it and needs it to
    /// exist.
    /// </summary>
    protected SteinCharacterBuffManager buffManager;
    
    public void InitBuffManager()
    {
        buffManager = new SteinCharacterBuffManager(this);
    }

    public void AddBuff(SkillBuff newBuff)
    {
        buffManager.AddBuff(newBuff);
    }

    public void RemoveBuff(SkillBuff toRemoveBuff)
    {
        buffManager.RemoveBuff(toRemoveBuff);
    }

    public void ClearBuff()
    {
        buffManager.ClearBuff();
    }

    public void UpdateBuff(float delta)
    {
        buffManager.Update(delta);
    }

    public void PauseBuff()
    {
        buffManager.Pause();
    }

    public void ResumeBuff()
    {
        buffManager.Resume();
    }
    #endregion

    #region ViewEffect
    public delegate void CharacterViewEffectDele(int effectId);
    public event CharacterViewEffectDele OnAddCharacterViewEffect;
    public event CharacterViewEffectDele OnRemoveCharacterViewEffect;

    /// <summary>
    /// Drops every subscriber of both view-effect events, not just one listener.
    /// </summary>
    public void ClearViewEffectEvent()
    {
        OnAddCharacterViewEffect = null;
        OnRemoveCharacterViewEffect = null;
    }

    /// <summary>
    /// Reference counts per effect id. Add fires only on the first play and Remove only when the
    /// count returns to 0. Example: playing effect 7 twice gives one add event and a count of 2;
    /// the second stop fires the remove event and deletes the key. Stopping an unknown id does
    /// nothing.
    /// </summary>
    protected Dictionary<int, int> viewEffectCountDic = new Dictionary<int, int>();
    public void PlayViewEffect(int effectId)
    {
        if (viewEffectCountDic.ContainsKey(effectId))
        {
            viewEffectCountDic[effectId]++;
        }
        else
        {
            viewEffectCountDic.Add(effectId, 1);
            if (OnAddCharacterViewEffect != null) OnAddCharacterViewEffect(effectId);
        }
    }

    public void StopViewEffect(int effectId)
    {
        int count = 0;
        if(viewEffectCountDic.TryGetValue(effectId, out count))
        {
            viewEffectCountDic[effectId]--;
            if (viewEffectCountDic[effectId] == 0)
            {
                if (OnRemoveCharacterViewEffect != null) OnRemoveCharacterViewEffect(effectId);
                viewEffectCountDic.Remove(effectId);
            }
        }
        else
        {
            return;
        }
    }

    #endregion

    #region 状态影响
    /// <summary>
    /// Bit mask of active special states. It is normally maintained by HandleSpecialStateChange,
    /// but ResetLiveData, ResetExpeditionLiveData and the death path assign it directly.
    /// </summary>
    public CharacterSpecialStateType characterSpecialState;

    /// <summary>
    /// A hero with any of these bits set cannot move.
    /// </summary>
    protected CharacterSpecialStateType moveConstrain = 
        CharacterSpecialStateType.Stun | CharacterSpecialStateType.Stone | 
        CharacterSpecialStateType.Web | CharacterSpecialStateType.Imprison | 
        CharacterSpecialStateType.WindUp | CharacterSpecialStateType.Frozen |
        CharacterSpecialStateType.Transformed;

    public bool CanBeSelected
    {
        get
        {
            // Imprison, WindUp or Invincible make the hero untargetable.
            CharacterSpecialStateType result = beSelectedConstrain & characterSpecialState;
            return result == CharacterSpecialStateType.None;
        }
    }

    protected CharacterSpecialStateType beSelectedConstrain =
        CharacterSpecialStateType.Imprison | CharacterSpecialStateType.WindUp | CharacterSpecialStateType.Invincible;

    public bool CanMove
    {
        get
        {
            CharacterSpecialStateType result = moveConstrain & characterSpecialState;
            return result == CharacterSpecialStateType.None;
        }
    }

    public bool CanCast(CharacterSkill toCast)
    {
        // The skill's skillConstrain lists the states it tolerates; any active bit outside that
        // set blocks the cast. Example: with only Stun active, a skill whose constraint includes
        // Stun can still be cast.
        CharacterSpecialStateType result = (CharacterSpecialStateType)((~toCast.skillConstrain) & characterSpecialState);
        return result == CharacterSpecialStateType.None;
    }


    protected CharacterSpecialStateType charmConstrain = CharacterSpecialStateType.Charm;
    public bool isCharm
    {
        get
        {
            CharacterSpecialStateType result = charmConstrain & characterSpecialState;
            return result == CharacterSpecialStateType.Charm;
        }
    }

    public bool InStateByType(CharacterSpecialStateType type)
    {
        // True only when every bit of type is set; passing None always returns true.
        CharacterSpecialStateType result = type & characterSpecialState;
        return result == type;
    }

    /// <summary>
    /// While Frozen or Stone remains, the animation is held at speed 0 unless the model is dead.
    /// When one of those two has just ended, the view action is reset to 0 unless it is 2. The
    /// previous animation speed is then restored unless the animation is paused or the saved speed
    /// is 0.
    /// </summary>
    private void TryStopAnimInSpecialState(CharacterSpecialStateType type)
    {
        if (InStateByType(CharacterSpecialStateType.Frozen) || InStateByType(CharacterSpecialStateType.Stone))
        {//冰冻和石化只要在这状态中就必须暂停动画
            if (!character.characterModel.IsDead)
                character.AnimSpeed = 0;
        }
        else
        {
            if (type == CharacterSpecialStateType.Frozen || type == CharacterSpecialStateType.Stone)
            {
                if (character.characterView.Action != 2)//不在死亡状态
                {
                    character.characterView.Action = 0;
                }
            }
            if (!character.isAnimPause && character.oldAnimSpeed != 0)
            {
                character.AnimSpeed = character.oldAnimSpeed;
            }
        }
    }

    public void AddSpecialState(CharacterSpecialStateType type)
    {
        // specialStateDic has one entry per declared enum member; any other value is not a key,
        // and the indexer throws KeyNotFoundException.
        specialStateDic[type].IncreaseCount();
    }

    public void RemoveSpecialState(CharacterSpecialStateType type)
    {
        specialStateDic[type].DecreaseCount();
    }
    /// <summary>
    /// Per-type counter that turns overlapping applications of one state into single on and off
    /// notifications. Stiff is capped at 1 and re-fires "active" on every application, which
    /// refreshes it. Other types fire "active" only on the 0 to 1 step. Decreasing below zero is
    /// ignored. Example: Stun, Stun, remove, remove fires true once and false once at the end.
    /// </summary>
    public class CharacterSpecialState
    {
        protected CharacterSpecialStateType type;
        protected int count;

        public CharacterSpecialState(CharacterSpecialStateType type)
        {
            this.type = type;
        }
        public delegate void SpecialStateChangeDele(CharacterSpecialStateType type, bool active);
        public event SpecialStateChangeDele OnSpecialStateChange;

        protected void InvokeOnSpecialStateChange(bool active)
        {
            if (OnSpecialStateChange != null) OnSpecialStateChange(type, active);
        }

        public void IncreaseCount()
        {
            if (type == CharacterSpecialStateType.Stiff)
            {
                if (count == 0)
                {
                    count++;
                }
                InvokeOnSpecialStateChange(true);
            }
            else
            {
                if (count == 0)
                {
                    InvokeOnSpecialStateChange(true);
                }
                count++;
            }
        }

        public void DecreaseCount()
        {
            if (count <= 0) return;
            count--;
            if (count == 0) InvokeOnSpecialStateChange(false);
        }
    }

    protected Dictionary<CharacterSpecialStateType, CharacterSpecialState> specialStateDic =
        new Dictionary<CharacterSpecialStateType, CharacterSpecialState>();

    /// <summary>
    /// Adds one counter per declared enum value, including None, all routed to
    /// HandleSpecialStateChange. A second call would fail on Dictionary.Add with duplicate keys, so
    /// it must only run once per hero.
    /// </summary>
    protected void InitSpecialState()
    {
        characterSpecialState = CharacterSpecialStateType.None;
        foreach (CharacterSpecialStateType type in System.Enum.GetValues(typeof(CharacterSpecialStateType)))
        {
            CharacterSpecialState state = new CharacterSpecialState(type);
            state.OnSpecialStateChange += HandleSpecialStateChange;
            specialStateDic.Add(type, state);
        }
    }

    /// <summary>
    /// On activation it sets the bit, refreshes the cached flags, stops movement when the new mask
    /// forbids it, updates the animation and cancels a cast the mask no longer allows. Charm clears
    /// the AI's target list both when it starts and when it ends. Deactivation only clears the bit,
    /// refreshes flags and animation, and handles Charm.
    /// </summary>
    protected void HandleSpecialStateChange(CharacterSpecialStateType type, bool active)
    {
        if (active)
        {
            characterSpecialState |= type;
            UpdateStateFlag();

            if (!CanMove && GameBattleManager.GetInstance().havaLivingSprite)
                character.CancelMove();
            TryStopAnimInSpecialState(type);

            if (character.CurCharacterState is CharacterCasting)
            {
                CharacterCasting cs = character.CurCharacterState as CharacterCasting;
                if (!CanCast(cs.castingSkill))
                {
                    character.CancelCast();
                }
            }

            if (type == CharacterSpecialStateType.Charm)
            {
                character.charAI.targetList.ClearList();
            }
           
        }
        else
        {
            characterSpecialState &= ~type;
            UpdateStateFlag();
            TryStopAnimInSpecialState(type);
            if (type == CharacterSpecialStateType.Charm)
            {
                character.charAI.targetList.ClearList();
            }
        }
    }

    /// <summary>
    /// Recomputes the three cached flags from the mask. They change only when this runs, so direct
    /// writes to characterSpecialState leave them stale until the next state change.
    /// </summary>
    private void UpdateStateFlag()
    {
        // Controlled means Stun, Stone, Imprison, Frozen, Transformed or Stiff.
        CharacterSpecialStateType controlledState = CharacterSpecialStateType.Stun | CharacterSpecialStateType.Stone | CharacterSpecialStateType.Imprison | 
            CharacterSpecialStateType.Frozen | CharacterSpecialStateType.Transformed | CharacterSpecialStateType.Stiff;
        CharacterSpecialStateType result = controlledState & characterSpecialState;
        if (result > 0)
        {
            _isControlledState = true;
        }
        else
        {
            _isControlledState = false;
        }

        // Limited means Silence or Web.
        CharacterSpecialStateType limitedState = CharacterSpecialStateType.Silence | CharacterSpecialStateType.Web;
        result = limitedState & characterSpecialState;
        if (result > 0)
        {
            _isLimitedState = true;
        }
        else
        {
            _isLimitedState = false;
        }

        // Static means Stone or Frozen; it suppresses hit reactions and the Stiff added by heavy
        // damage.
        CharacterSpecialStateType staticState = CharacterSpecialStateType.Stone | CharacterSpecialStateType.Frozen;
        result = staticState & characterSpecialState;
        if (result > 0)
        {
            _isStaticState = true;
        }
        else
        {
            _isStaticState = false;
        }
    }

    private bool _isControlledState = false;
    public bool isControlledState
    {
        get { return _isControlledState; }
    }

    private bool _isLimitedState = false;
    public bool isLimitedState
    {
        get { return _isLimitedState; }
    }

    private bool _isStaticState = false;
    public bool isStaticState
    {
        get { return _isStaticState; }
    }
    #endregion

    #region 道具使用
    public bool CanUseItem(AItem toUse)
    {
        // toUse must be a Consumable, otherwise the cast yields null and reading ConsumableData
        // throws.
        Consumable consumable = toUse as Consumable;
        byte goodsType = consumable.ConsumableData.subType;
        bool bCanUse = true;
        switch (goodsType)
        {
            case (byte)ConsumableSubType.GainExp:
                // Experience items are refused only when the hero is at the player's level with
                // full experience; every other subtype is allowed.
                if (Level == GameRolePlayer.GetInstance().level && CurExp == MaxExp)
                {
                    bCanUse = false;
                }
                break;
        }

        return bCanUse;
    }

    public void UseItem(AItem toUse)
    {
        Consumable consumable = toUse as Consumable;
        byte goodsType = consumable.ConsumableData.subType;
        switch (goodsType)
        {
            case (byte)ConsumableSubType.GainExp:
                // Adds the item's value through CurExp, which raises CurExpUpdate but neither caps
                // the value nor levels the hero up.
                CurExp += consumable.ConsumableData.effectValue;
                break;
        }
    }

    #endregion

    #region 护盾

    /// <summary>
    /// Kept sorted by shieldType in ascending order after every add. List.Sort is unstable, so
    /// shields with equal types may change relative order.
    /// </summary>
    public List<AbsorbBuffEffect> shieldList = new List<AbsorbBuffEffect>();

    private class ShieldCompare : IComparer<AbsorbBuffEffect>
    {
        public int Compare(AbsorbBuffEffect x, AbsorbBuffEffect y)
        {
            if (x.shieldType > y.shieldType)
                return 1;
            else if(x.shieldType < y.shieldType)
                return -1;
            return 0;
        }
    }

    public void AddShield(AbsorbBuffEffect effect)
    {
        shieldList.Add(effect);
        shieldList.Sort(new ShieldCompare());
    }

    public void RemoveShield(AbsorbBuffEffect effect)
    {
        shieldList.Remove(effect);
    }

    public void ClearShield()
    {
        shieldList.Clear();
    }

    #endregion

    #region 装备
    protected const int HERO_EQUIP_NUM = 6;
    protected HeroEquipCell[] _heroEquipmentArr = new HeroEquipCell[HERO_EQUIP_NUM];
    public HeroEquipCell[] EquipmentArr { get { return _heroEquipmentArr; } }

    /// <summary>
    /// Each cell's GridId equals its array index, so a cell can report its slot back.
    /// </summary>
    protected void InitHeroEquipment()
    {
        for (int i = 0; i < HERO_EQUIP_NUM; ++i)
        {
            _heroEquipmentArr[i] = new HeroEquipCell();
            _heroEquipmentArr[i].GridId = i;
            _heroEquipmentArr[i].SetOwnerHero(this);
        }
    }

    public void ClearEquipList()
    {
        for (int i = 0; i < _heroEquipmentArr.Length; i++)
        {
            HeroEquipCell cell = _heroEquipmentArr[i];
            // Removes every item the cell holds, whatever its count.
            cell.RemoveItem(cell.ItemNum);
        }
        InvokeCharacterModelEvent(SteinCharacterModelEventType.EquipChange);
    }

    public bool IsFullEquip()
    {
        for (int i = 0; i < _heroEquipmentArr.Length; i++)
        {
            HeroEquipCell cell = _heroEquipmentArr[i];
            if (cell.ItemNum <= 0) return false;
        }
        return true;
    }

    /// <summary>
    /// Entry i sets the required item of cell i. More than HERO_EQUIP_NUM entries index past the
    /// array, and fewer entries leave the later cells' requirements unchanged.
    /// </summary>
    protected void SetHeroEquipment(int[] equipmentIdList)
    {
        for (int i = 0; i < equipmentIdList.Length; i++)
        {
            _heroEquipmentArr[i].SetRequireItemData(equipmentIdList[i]);
        }
    }

    /// <summary>
    /// An out-of-range pos gives a null cell, which then fails when dereferenced. Equipping builds
    /// an Equipment from the cell's required item data, not from the player's inventory, and gives
    /// up when that data is not equipment.
    /// </summary>
    public void SetEquip(int pos, bool isEquip, int enchantPoint = 0)
    {
        HeroEquipCell cell = FindEquipCell(pos);
        if (isEquip)
        {
            ItemData itemData = cell.Data;
            Equipment equipment = AItem.GetItem(itemData) as Equipment;
            if (equipment == null) return;
            equipment.curEnchantPoint = enchantPoint;
            Equip(pos, equipment);
        }
        else
        {
            UnEquip(cell);
        }
    }

    /// <summary>
    /// Stats are added only when the cell accepts the item; addType 0 adds and 2 subtracts, as the
    /// enchant path chooses 0 for a gain and 2 for a loss.
    /// </summary>
    protected virtual void Equip(int equipCellIndex, Equipment equip)
    {
        HeroEquipCell cell = _heroEquipmentArr[equipCellIndex];
        if (cell.AddItem(equip))
        {
            UpdateHeroEquipProperty(0, equip);
            ReSetFightPower();
        }
    }

    protected void UnEquip(HeroEquipCell cell)
    {
        // If the popped item is not an Equipment, the cast gives null and UpdateHeroEquipProperty
        // returns without changing stats.
        Equipment equip = cell.PopItem() as Equipment;
        UpdateHeroEquipProperty(2, equip);
        ReSetFightPower();
    }

    private void UpdateHeroEquipProperty(int addType, Equipment equip, bool triggerEvt = true)
    {
        if (equip == null) return;
        // Applies each of the 25 property types, and for enchantable items adds the bonus for the
        // item's current enchant points in the same direction.
        for (int propType = 0; propType < 25; propType++)
        {
            heroProperty.UpdateProperty(propType, addType, equip.GetPropertyValue(propType));
            if (equip.IsCanEnchant)
            {
                if (equip.curEnchantPoint > 0)
                {
                    heroProperty.UpdateProperty(propType, addType, equip.GetEnchantPropertyValue(propType, equip.curEnchantPoint));
                }
            }
        }
        if (triggerEvt) InvokeCharacterModelEvent(SteinCharacterModelEventType.EquipChange);
    }

    /// <summary>
    /// Runs inside InitHeroProperty on a freshly built property object, with events suppressed;
    /// empty cells are skipped and non-equipment items are logged.
    /// </summary>
    private void InitHeroEquipProperty()
    {
        for (int i = 0; i < _heroEquipmentArr.Length; i++)
        {
            HeroEquipCell cell = _heroEquipmentArr[i];
            if (cell.ItemNum <= 0) continue;
            Equipment equip = cell.GetItem() as Equipment;
            if (equip != null)
                UpdateHeroEquipProperty(0, equip, false);
            else
                Debug.Log("InitHeroEquipProperty equip==null: ====== i[" + i + "]");
        }
    }

    public void UpdateEquipState()
    {
        for (int i = 0; i < _heroEquipmentArr.Length; i++)
        {
            HeroEquipCell cell = _heroEquipmentArr[i];
            cell.UpdateCellState();
        }
    }

    /// <summary>
    /// Debug dump; refreshes cell states first so the logged state is current.
    /// </summary>
    public void PrintEquip()
    {
        UpdateEquipState();
        for (int i = 0; i < _heroEquipmentArr.Length; i++)
        {
            int goodsId = _heroEquipmentArr[i].Data.goodsId;
            int num = GameRolePlayer.GetInstance().itemManager.HaveItem(goodsId);
            Debug.Log("Hero[" + heroId + "] equip[" + i + "]need[" + goodsId + "][" + _heroEquipmentArr[i].Data.goodsName + "] num[" + _heroEquipmentArr[i].ItemNum + "/" + num + "] iconId[" + _heroEquipmentArr[i].Data.icon + "]state[" + _heroEquipmentArr[i].State + "]");
        }
    }

    /// <summary>
    /// Block layout: sbyte count, then count entries of sbyte cell position and short enchant
    /// points. Every cell is unequipped first, which subtracts its stats from the current property
    /// object, and the listed cells are then equipped with their points.
    /// </summary>
    public void ReadOutFitMessage(MessageBase message)
    {
        sbyte num = message.readSbyte();

        //先卸掉所有
        for (int i = 0; i < _heroEquipmentArr.Length; ++i)
        {
            SetEquip(i, false);
        }
        //再装备
        for (int i = 0; i < num; ++i)
        {
            sbyte pos = message.readSbyte();
            short pt = message.readShort();
            SetEquip(pos, true, pt);
        }
        heroProperty.SetupOutfitProperty();
        UpdateEquipState();
    }

    private HeroEquipCell FindEquipCell(int pos)
    {
        if (pos < 0 || pos >= _heroEquipmentArr.Length)
            return null;
        return _heroEquipmentArr[pos];
    }

    /// <summary>
    /// Applies only the difference between old and new points to the current stats, then
    /// InitHeroProperty rebuilds all values from scratch.
    /// </summary>
    public void SetEnchantPoint(int pos, int point)
    {
        HeroEquipCell cell = FindEquipCell(pos);
        int oldPoint = cell.curEnchantPoint;
        Equipment equip = cell.GetItem() as Equipment;
        cell.curEnchantPoint = point;
        UpdateEquipEnchantProperty(equip, oldPoint, point);
    }

    private void UpdateEquipEnchantProperty(Equipment equip, int oldPos, int newPos)
    {
        if (equip == null) return;
        // Example: going from 2 to 5 points gives +3, type 0, and the enchant value for 3 points
        // is added. Going from 5 to 2 gives -3 and type 2. Equal points return early.
        int addValue = newPos - oldPos;
        if (addValue == 0) return;
        int changeType = addValue > 0 ? 0 : 2;
        for (int propType = 0; propType < 25; propType++)
        {
            heroProperty.UpdateProperty(propType, changeType, equip.GetEnchantPropertyValue(propType, addValue));
        }
        InitHeroProperty();
    }

    /// <summary>
    /// Returns the lowest-index cell in the HaveEquip_CanEquip state, or null if there is none.
    /// </summary>
    public HeroEquipCell FindCanEquip()
    {
        for (int i = 0, size = _heroEquipmentArr.Length; i < size; i++)
        {
            HeroEquipCell cell = _heroEquipmentArr[i];
            if (cell.State == EquipCellState.HaveEquip_CanEquip)
                return cell;
        }
        return null;
    }

    /// <summary>
    /// Returns the lowest-index cell that reports a way to obtain its item, or null if there is
    /// none.
    /// </summary>
    public HeroEquipCell FindWayToGet()
    {
        for (int i = 0, size = _heroEquipmentArr.Length; i < size; i++)
        {
            HeroEquipCell cell = _heroEquipmentArr[i];
            if (cell.IsHaveWayToGet())
                return cell;
        }
        return null;
    }
    #endregion
    #region 复活id
    public bool canResurrection
    {
        get
        {
            // True only while the death skill is still available and its configured action is a
            // resurrection.
            if (canTriggerDeathSkill)
            {
                SkillData sd = GameSkillDataForm.GetInstance().GetData(_data.deathTriggerSkill);
                if (sd.skillActionData.actionType == SkillActionType.Resurrection)
                {
                    return true;
                }
            }

            return false;
        }
    }
    #endregion

    private bool _canTriggerDeathSkill;
    public bool canTriggerDeathSkill
    {
        get { return _canTriggerDeathSkill; }
        set { _canTriggerDeathSkill = value; }
    }

    #region 复活次数
    public byte scenePos;
    /// <summary>
    /// Incremented on each death that triggers the death skill. ResetLiveData does not reset it,
    /// and any non-zero value blocks the death skill there.
    /// </summary>
    public int resurrectionCount = 0;
    #endregion

    public int[] HeroSoundList {
        get {
            return _data.heroSoundList;
        }
    }
    public int GetHeroSound(int type) {
        // type indexes the configured sound array directly and throws when out of range.
        return _data.heroSoundList[type];
    }

    /// <summary>
    /// -1 stands for full health; SetExpeditionLiveData writes it and ResetExpeditionLiveData reads
    /// it.
    /// </summary>
    public int expeditionHp;
    public int expeditionMp;
    public bool havaTriggerDeathSkill;

    /// <summary>
    /// Restores the saved expedition values. Energy is written directly, with no clamp and no
    /// event. The death skill is additionally blocked if an earlier fight in the expedition already
    /// used it.
    /// </summary>
    public void ResetExpeditionLiveData() {
        if (expeditionHp == -1)
            _curHealth = MaxHealth;
        else
            _curHealth = expeditionHp;
        _curEnergy =  expeditionMp;
        _canTriggerDeathSkill = resurrectionCount == 0 && _data.deathTriggerSkill != -1 && HaveSkill(_data.deathTriggerSkill);
        _canTriggerDeathSkill &= !havaTriggerDeathSkill;
        characterSpecialState = CharacterSpecialStateType.None;
    }

    /// <summary>
    /// Saves the state for the next fight. Example: 1000 of 1000 health stores -1, and 400 stores
    /// 400. A non-zero resurrection count records that the death skill was used.
    /// </summary>
    public void SetExpeditionLiveData() {
        if (_curHealth == MaxHealth)
            expeditionHp = -1;
        else 
            expeditionHp = _curHealth;
        expeditionMp = _curEnergy;
        havaTriggerDeathSkill = resurrectionCount == 0 ? false : true;
    }

    public bool isBoss;

    public void AttackSpeedChange()
    {
        if (character != null)
        {
            // Drives the animation speed from the same property value that AttackIntervalModifier
            // returns; does nothing when no battle character is attached.
            character.AnimSpeed = heroProperty.GetPropertyValue(19);
        }
    }
}
