/// <summary>
/// Declares UI callback delegates and the container animation event enum passed to container
/// animation callbacks.
/// </summary>
public delegate void AlertDelegate(object data);
public delegate void ConfirmGetHeroCallBack();
/// <summary>
/// 容器动画事件
/// </summary>
public enum AnimEvent : sbyte
{
    Prepare = 0,
    Start = 1,
    Complete_ToSmall = 2,
    Complete_ToNormal = 3,
}
public delegate void CanSetContainerAnimDele(AnimEvent evt, ASUIItemBase item);
