using UnityEngine;

/// <summary>
/// 功能状态更新派发包
/// </summary>
public enum FunctionStateEvt:sbyte
{
    /// <summary>
    /// 状态更新
    /// </summary>
    UpdateState = 0,
    /// <summary>
    /// 数量更新
    /// </summary>
    UpdateCount = 1,
}
/// <summary>
/// evt says whether state or count changed for the given function.
/// </summary>
public delegate void FunctionStateUpdateDele(FunctionStateEvt evt, FunctionState fun);
/// <summary>
/// 游戏功能状态
/// </summary>
public enum GameFunctionState
{
    /// <summary>
    /// 未知功能
    /// </summary>
    None=0,
    /// <summary>
    /// 未解锁
    /// </summary>
    Lock=1,
    /// <summary>
    /// 解锁
    /// </summary>
    Unlock=2,
    /// <summary>
    /// 限时开启
    /// </summary>
    TimeLimit=3,
}
/// <summary>
/// 功能类型
/// </summary>
public enum GameFunctionType
{
    /// <summary>
    /// 战斗引导
    /// </summary>
    Guide=0,//战斗引导类型 主角英雄1（78）
    /// <summary>
    /// 竞技场
    /// </summary>
    Arena=1,//竞技场类型 主角英雄2（90）
    /// <summary>
    /// 火焰洞
    /// </summary>
    BurnningCrusade=2,//烈火洞窟 （133）
    /// <summary>
    /// 商店
    /// </summary>
    Shop = 3,//商店 (133)
    /// <summary>
    /// 时空传送
    /// </summary>
    TimePortal=4,//时空传送 (133)
    /// <summary>
    /// 英雄试炼
    /// </summary>
    HeroTrail=5,//英雄试炼（133）
    /// <summary>
    /// 邮箱
    /// </summary>
    Mail=6,//邮箱（133）
    /// <summary>
    /// 主线副本
    /// </summary>
    MainCampaign=7,//主线副本（31）
    /// <summary>
    /// 支线副本
    /// </summary>
    Campaign=8,//支线副本（208）
    /// <summary>
    /// 神秘宝箱
    /// </summary>
    SummonChest = 9,//神秘宝箱（45）
    /// <summary>
    /// 装备强化
    /// </summary>
    EquipEnhance = 10,//装备强化（79）
    /// <summary>
    /// 地精商店
    /// </summary>
    GoblinShop = 11,//地精商店（75）
    /// <summary>
    /// 黑市
    /// </summary>
    BlackMarket=12,//黑市(96)
    /// <summary>
    /// 英雄列表
    /// </summary>
    HeroList=13,//英雄列表（80）
    /// <summary>
    /// 物品列表
    /// </summary>
    ItemBag=14,//物品列表
    /// <summary>
    /// 碎片列表
    /// </summary>
    FragmentBag=15,//碎片列表
    /// <summary>
    /// 任务
    /// </summary>
    Quest=16,//主角任务 （2）
    /// <summary>
    /// 奖励
    /// </summary>
    Reward=17,//主角任务2
    /// <summary>
    /// 金币充值
    /// </summary>
    BuyCoin =18,//购买金币
    /// <summary>
    /// 游戏币充值
    /// </summary>
    BuyGold = 19,//购买游戏币
    /// <summary>
    /// 购买体力
    /// </summary>
    BuyEnergy=20,//购买体力
    /// <summary>
    /// 签到
    /// </summary>
    CheckIn =21,//签到奖励
    /// <summary>
    /// 充值
    /// </summary>
    ChargeMoney = 22,
    /// <summary>
    /// 获取灵魂石
    /// </summary>
    GetSoulStone = 23,


}
