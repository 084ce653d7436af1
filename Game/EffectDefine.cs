/// <summary>
/// Enumerates bullet path views, effect mount modes, effect kinds and the events an effect view
/// sends to its handler.
/// </summary>
public enum BulletEffectViewType
{
    Line = 0,
    Parabola = 1,
    IgnoreDirection = 2,
}

public enum EffectMountType
{
    POSITION = 0,
    MOUNT = 1,
    /// <summary>
    /// _NUM is 2, the count of mount modes listed before it.
    /// </summary>
    _NUM = 2,
}

public enum EffectType
{
    Common = 0,
    Bullet = 1,
    ColliderBullet = 2,
    Chain = 3,
    NoTargetBullet = 4,
    Sustain = 5,
}

public delegate void EffectViewEventDelegate(EffectViewEventType eventType, object param);

public enum EffectViewEventType
{
    EndEvent = 0,
    BulletHit = 1,
    TargetChange = 2,
    GoThrough = 3,
    IntervalTrigger = 4,
}
