using UnityEngine;

/// <summary>
/// 技能碰撞器(Collider)  
/// </summary>

public delegate void SteinColliderEvent(SteinColliderEventType eventType, Collider other);

public class SteinSkillCollider : MonoBehaviour {

    public event SteinColliderEvent ColliderEvent;

    Collider _collider;

    /// <summary>
    /// Null check so raising the event with no subscriber does not throw.
    /// </summary>
    protected void InvokeColliderEvent(SteinColliderEventType eventType, Collider other)
    {
        if (ColliderEvent != null)
        {
            ColliderEvent(eventType, other);
        }
    }
    public bool IsTrigger
    {
        get { return _collider.isTrigger; }
        set { _collider.isTrigger = value; }
    }
    /// <summary>
    /// Adds a BoxCollider at wake and makes it a trigger, so only trigger callbacks fire; IsTrigger
    /// needs Awake to have run.
    /// </summary>
    public void Awake()
    {
        _collider = gameObject.AddComponent<BoxCollider>();
        _collider.isTrigger = true;
    }
    /// <summary>
    /// Unity calls the trigger callbacks only when one of the two objects has a Rigidbody.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        //step.1 发送收到碰撞到事件消息 step2此处转发消息给技能效果
        InvokeColliderEvent(SteinColliderEventType.Enter, other);
    }
    public void OnTriggerExit(Collider other)
    {
        //step.1 发送收到碰撞到离开事件消息 step2此处转发消息给技能效果
        InvokeColliderEvent(SteinColliderEventType.Exit, other);
    }
    public void OnTriggerStay(Collider other)
    {
        //step.1 发送收到碰撞到停留事件消息 step2此处转发消息给技能效果
        InvokeColliderEvent(SteinColliderEventType.Stay, other);
    }
}
/// <summary>
/// 碰撞事件类型
/// </summary>
public enum SteinColliderEventType : byte
{
    /// <summary>
    /// 击中
    /// </summary>
    Enter = 0,
    /// <summary>
    /// 离开
    /// </summary>
    Exit = 1,
    /// <summary>
    /// 停留
    /// </summary>
    Stay = 2,
}
/// <summary>
/// 碰撞物体类型
/// </summary>
public enum SteinColliderObjType : byte
{
    /// <summary>
    /// 0 技能玩家
    /// </summary>
    SkillPlayer = 0,
    /// <summary>
    /// 1 技能特效
    /// </summary>
    SkillEffect = 1,
}
