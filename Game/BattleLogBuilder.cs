/*
 * Collects battle log entries in one shared instance and serializes them into a message. BuildLog
 * takes an argument array whose first element is the entry type as an int, filters it through
 * PreLogHangle, creates the matching entry, lets it read the rest of the array and appends it.
 * Init clears old entries before a battle, and addLogFlag must be set or nothing is recorded.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleLogBuilder
{
    protected static BattleLogBuilder _instance;

    /// <summary>
    /// Counts entries built since Init or the last battle-complete entry; a BattleComplete entry
    /// resets it to 0.
    /// </summary>
    int index = 0;

    /// <summary>
    /// Gate for BuildLog; while false every call returns at once without touching the list.
    /// </summary>
    public bool addLogFlag = false;

    List<ALogEntryBase> logList = new List<ALogEntryBase>();

    protected BattleLogBuilder()
    {

    }

    public static BattleLogBuilder GetInstance()
    {
        if (_instance == null)
        {
            _instance = new BattleLogBuilder();
        }

        return _instance;
    }

    public void Init()
    {
        index = 0;
        logList.Clear();
    }

    public void Release()
    {
        logList.Clear();
    }

    public void BuildLog(params object[] logData)
    {
        if (!addLogFlag)
        {
            return;
        }

        if (!PreLogHangle(logData))
        {
            return;
        }

        index++;

        // logData[0] carries the type code as a boxed int, for example (int)LogEntryType.Damage;
        // the entry reads its own data from the later elements.
        LogEntryType eventType = (LogEntryType)((int)logData[0]);
        
        if (eventType == LogEntryType.BattleComplete)
        {
            index = 0;
        }

        // Unknown types yield a NoneLogEntry, which still gets Setup but is dropped by
        // AddEntryToList.
        ALogEntryBase logEntry = CreateLogEntry(eventType);

        logEntry.Setup(logData);


        AddEntryToList(logEntry);
    }

    //日志中做一些特殊处理
    //如：某种类型的日志时某个角色发生的，这些角色是Boss或者裁判不需要记录日志
    bool PreLogHangle(params object[] logData)
    {
        // Returns false to drop the entry. Damage and death entries whose target in logData[1] has
        // heroType 5 are dropped; random-damage entries are kept only in NormalPVP battles, and
        // there only if the caster in logData[2] does not have heroType 5 and still has the skill
        // in logData[3] in its own skill list. Every other type passes.
        bool flag = true;

        LogEntryType eventType = (LogEntryType)((int)logData[0]);

        if (eventType == LogEntryType.Damage)
        {
            GameHero target = logData[1] as GameHero;

            if (target != null)
            {
                if (target.heroType == 5)
                {
                    flag = false;
                }
            }
        }
        else if (eventType == LogEntryType.Deadth)
        {
            GameHero target = logData[1] as GameHero;

            if (target != null)
            {
                if (target.heroType == 5)
                {
                    flag = false;
                }
            }
        }
        else if (eventType == LogEntryType.RandomDamage)
        {
            if (GameBattleManager.GetInstance().CurBattle.battleType == BattleType.NormalPVP)
            {
                GameHero caster = logData[2] as GameHero;
                CharacterSkill skill = logData[3] as CharacterSkill;

                if (caster != null)
                {
                    if (caster.heroType == 5)
                    {
                        flag = false;
                    }

                    // The logged skill is looked up by id in the caster's skill list; no match
                    // means the entry is dropped.
                    CharacterSkill bSkill = caster.skillList.GetSkill(skill.id);
                    if (bSkill == null)
                    {
                        flag = false;
                    }
                }
            }
            else
            {
                //教学剧情战中关闭大绝技的产生日志过滤
                flag = false;
            }
        }

        return flag;
    }

    /// <summary>
    /// Each call returns a fresh entry object, so entries never share state.
    /// </summary>
    ALogEntryBase CreateLogEntry(LogEntryType eventType)
    {
        switch (eventType)
        {
            case LogEntryType.Damage:
                return new SkillDamageLogEntry();
            case LogEntryType.CastSkill:
                return new CastSkillLogEntry();
            case LogEntryType.CombatComplete:
                return new CombatCompleteLogEntry();
            case LogEntryType.BattleComplete:
                return new BattleCompleteLogEntry();
            case LogEntryType.PropertyChange:
                return new ChangePropertyLogEntry();
            case LogEntryType.RandomDamage:
                return new RandomDamageLogEntry();
            case LogEntryType.Deadth:
                return new HeroDeathEntry();
            case LogEntryType.Property:
                return new HeroPropertyLogEntry();
            case LogEntryType.Skill:
                return new SkillLogEntry();
            case LogEntryType.SkillEffect:
                return new SkillEffectLogEntry();
            case LogEntryType.Buff:
                return new BuffLogEntry();
            case LogEntryType.BuffEffect:
                return new BuffEffectLogEntry();
            case LogEntryType.Resurrection:
                return new ResurrectionSkillLogEntry();
            case LogEntryType.EnergyUpdate:
                return new SkillEnergyLogEntry();
            default:
                return new NoneLogEntry();
        }
    }

    protected void AddEntryToList(ALogEntryBase log)
    {       
        if (log is NoneLogEntry)
        {
            return;
        }


        logList.Add(log);
    }


    public void WriteLogMessage(MessageBase logMessage)
    {
        // The count comes first so a reader knows how many entries follow; each entry then starts
        // with its own type byte.
        logMessage.writeInt(logList.Count);

        int count = 0;

        foreach (ALogEntryBase entry in logList)
        {
            count++;
            entry.WriteToMessage(logMessage);
        }
    }
}
