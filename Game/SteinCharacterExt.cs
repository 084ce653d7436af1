using UnityEngine;

public delegate void CreatureBipChange(int bipId);
public delegate void CreatureBodypartChange(CreatureCorporalityElementData bodypartData);

/// <summary>
/// 伤害类型
/// </summary>
public enum DamageType : byte
{
    /// <summary>
    /// 物理
    /// </summary>
    PhysicHealthDamage,
    /// <summary>
    /// 魔法
    /// </summary>
    MagicHealthDamage,
    /// <summary>
    /// 能量
    /// </summary>
    EnergyDamamge,


}
/// <summary>
/// 伤害计算方式
/// </summary>
public enum DamageCalcuType : byte
{
    BaseRatioStepAbsolut = 0,
    BaseRatioStepRatio = 1,
    BastAbsolutStepAbsolut = 2,
}
/// <summary>
/// 伤害吸收类型
/// </summary>
public enum DamageAbsorbType : int
{
    Physical = 0,
    Magical = 1,
    All = 2,
}
/// <summary>
/// 效果命中类型
/// </summary>
public enum EffectHitType : byte
{
    AbsolutHit = 0,
    NormalHit = 1,
    LevelHit = 2,
}
/// <summary>
/// 效果作用对象
/// </summary>
public enum EffectTargetType : byte
{
    Target = 0,
    Self = 1,
}
