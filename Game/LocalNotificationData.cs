using UnityEngine;

/// <summary>
/// Local notification definition; fireTime is kept as a raw string.
/// </summary>
public class LocalNotificationData : IClientData
{
    /// <summary>
    /// 列表id
    /// </summary>
    public int id;

    public string notiKey;

    public string fireTime;

    /// <summary>
    /// 消息Id
    /// </summary>
    public int contentStrId;

    /// <summary>
    /// 领取奖励语言
    /// </summary>
    public int actionStrId;

    /// <summary>
    /// 间隔类型
    /// </summary>
    public int intervalType;

    public int key
    {
        get
        {
            return id;
        }
    }
}
