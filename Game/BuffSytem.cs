/// <summary>
/// Declares callback types for combat results and buff events, plus enums naming buff effect kinds
/// and battle resource node categories.
/// </summary>
public delegate void CombatResultDele(CombatResult result);
public delegate void BuffEventDele(SteinBuffEventType eventType, SkillBuff buff);
public enum BuffEffectType : int
{
    StateChange,//状态
    Absorb,//吸收
    ChangeProperty,//属性变化
    DamageConvertHealth,//伤害转成生命
    DamageOverTime,//伤害随时间变化
    HealOverTime,//治疗随时间变化
    TriggerType,//触发类型
}
public enum BattleResNode
{
    Scene,
    Doodads,
    Bip,
    BodyPart,
    Effect,
    Sound,
}
