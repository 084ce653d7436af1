/// <summary>
/// 引导单元ID
/// 
/// 【注：】
/// 
///     1）ID与PriorityLevel没有关系，内部默认引导单元处理优先级
///     2）ID与PriorityLevel有一定关系，引导单元数据表中，如果没有配置PriorityLevel，则使用初始化脚本中的值进行处理的；
///     3）这里定义的引导单元ID，对应引导单元数据表中ID字段；
///     4）ID的创建最好通用性，不与游戏中的某随机值关联，否则游戏中修改这个值，导致代码也需要修改；
///     5）引导单元ID，与界面中的事件不是对应关系，这里只有关键的几个步骤事件，是与引导单元ID对应的；
/// </summary>
public class GuideId
{
    // 英雄系列相关
    public const int Hero_Summon = 15;             // 抽卡引导：消耗碎片数量达到召唤上限 - 1
    public const int Hero_Equip = 18;              // 装备引导：有英雄可装备
    public const int Hero_UpQuality = 16;          // 升阶引导： 有英雄碎片可进阶
    public const int Hero_UpLvSkill = 17;          // 技能引导：有英雄等阶技能可升级
    public const int Hero_WayToGet = 100;          // 阶段引导：有英雄碎片可进阶

    // 副本系列相关
    public const int Chapter_OpenEliteBtn = 10;    // 副本/剧情引导：可开启精英副本/击杀技巧维持
    public const int Chapter_FocuseCurPlot = 19;   // 副本/剧情引导：副本复位

    // 战斗界面
    public const int Fight_Auto = 13;              // 战斗界面：教学关与剧情战斗战中，战斗结算界面，引导玩家点击自动进行游戏
    public const int Fight_CastUltra = 12;         // 战斗界面：可施放普通技能引导；

    // 登陆引导
    public const int Chest_Bronze = 1;             // 战队等级上涨时，战队界面打开时的引导
    /// <summary>
    /// Finishing this guide releases any guide held in the switch slot.
    /// </summary>
    public const int Chest_Gold = 20;              // 从资料界面到金宝箱；

    // 上一个装备
    public const int Hero_Equip_Next = 21;      // 装备返回，来引导下一个装备；如果 Hero_Equip_Next + UI.INDEX_XX 完成才进入另外一个装备引导
}
