using System;
using UnityEngine;

public partial class SkillBuffSystem : MonoBehaviour
{
    private SkillBuffChecker buffChecher = new SkillBuffChecker();

    /// <summary>
    /// 施放技能（单体或者多体）如果有buff这将会执行
    /// </summary>
    public void ExcuteBuff(SkillBuff buff)
    {
        bool canAddBuff = buffChecher.CheackRepeat(buff);

    }
}
/// <summary>
/// Buff类型
/// </summary>
public enum BuffType
{
    /// <summary>
    /// 增
    /// </summary>
    Buff = 0,
    /// <summary>
    /// 减
    /// </summary>
    Debuff = 1,
}

/// <summary>
/// 重复类型
/// </summary>
public enum BuffOverlayType
{
    /// <summary>
    /// 叠加
    /// </summary>
    Overlay = 0,
    /// <summary>
    /// 替换
    /// </summary>
    Replace = 1,
}

/// <summary>
/// 角色特殊状态（可组合）
/// </summary>
[Flags]
public enum CharacterSpecialStateType
{
    /// <summary>
    /// 正常
    /// </summary>
    None = 0,
    /// <summary>
    /// 沉默
    /// </summary>
    Silence = 1,
    /// <summary>
    /// 眩晕
    /// </summary>
    Stun = 2,
    /// <summary>
    /// 石化(眩晕+不能被选中)
    /// </summary>
    Stone = 4,
    /// <summary>
    /// 蛛网（减速）
    /// </summary>
    Web = 8,
    /// <summary>
    /// 魅惑
    /// </summary>
    Charm = 16,
    /// <summary>
    /// 束缚（眩晕+不能移动）
    /// </summary>
    Imprison = 32,
    /// <summary>
    /// 蓄力（不能移动）//施法类型 蓄力类型 不能移动
    /// </summary>
    WindUp = 64,
    /// <summary>
    /// 衰老（无法恢复生命）老化90% 4次（4*5秒=20的T秒）致死
    /// </summary>
    Aged = 128,
    /// <summary>
    /// 冰冻 BOSS不免疫
    /// </summary>
    Frozen = 256,
    /// <summary>
    /// 变形  100%对对方物理伤害(只有物理伤害)
    /// </summary>
    Transformed = 512,
    /// <summary>
    /// 物理免疫
    /// </summary>
    PhysicalImmunity = 1024,
    /// <summary>
    /// 魔法免疫
    /// </summary>
    MagicImmunity = 2048,
    /// <summary>
    /// 无敌  不选中
    /// </summary>
    Invincible = 4096,
    /// <summary>
    /// 僵直 不移动 施法
    /// </summary>
    Stiff = 8192,//僵直 施法期间 不能移动 

}
public enum CharacterSpecialStateIndex
{

    /// <summary>
    /// 沉默
    /// </summary>
    Silence = 0,
    /// <summary>
    /// 眩晕
    /// </summary>
    Stun = 1,
    /// <summary>
    /// 石化(眩晕+不能被选中)
    /// </summary>
    Stone = 2,
    /// <summary>
    /// 蛛网（减速）
    /// </summary>
    Web = 3,
    /// <summary>
    /// 魅惑
    /// </summary>
    Charm = 4,
    /// <summary>
    /// 束缚（眩晕+不能移动）
    /// </summary>
    Imprison = 5,
    /// <summary>
    /// 蓄力（不能移动）
    /// </summary>
    WindUp = 6,
    /// <summary>
    /// 衰老（无法恢复生命）老化90% 4次（4*5秒=20的T秒）致死
    /// </summary>
    Aged = 7,
    /// <summary>
    /// 冰冻 BOSS不免疫
    /// </summary>
    Frozen = 8,
    /// <summary>
    /// 变形  100%对对方物理伤害(只有物理伤害)
    /// </summary>
    Transformed = 9,
    /// <summary>
    /// 物理免疫
    /// </summary>
    PhysicalImmunity = 10,
    /// <summary>
    /// 魔法免疫
    /// </summary>
    MagicImmunity = 11,
    /// <summary>
    /// 无敌  不选中
    /// </summary>
    Invincible = 12,
    /// <summary>
    /// 僵直 不移动 施法
    /// </summary>
    Stiff = 13,//僵直 施法期间 不能移动 
}
/// <summary>
/// 战斗结果
/// </summary>
public enum CombatResult : int
{


    /// <summary>
    /// 挑战方胜利
    /// </summary>
    ChallengerWin = 0,


    /// <summary>
    /// 挑战方失败
    /// </summary>
    ChallengerLost = 1,


    /// <summary>
    /// 平手
    /// </summary>
    DrawGame = 2,


}
