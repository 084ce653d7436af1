using UnityEngine;

/// <summary>
/// Sign-in reward for one day. The key is stored separately from day.
/// </summary>
public class DailySigninData : IClientData
{
    /// <summary>
    /// 第几天
    /// </summary>
    public int day;

    /// <summary>
    /// 每天奖励物品id列表
    /// </summary>
    public int[] dailyRewards;

    /// <summary>
    /// 是否免费奖励双倍
    /// </summary>
    public int isDoubleRewards;

    /// <summary>
    /// 每天vip等级要求
    /// </summary>
    public int vipLevelRequest;

    /// <summary>
    /// 索引编号
    /// </summary>
    public int key{ get; set; }
}
