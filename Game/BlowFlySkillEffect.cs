
/// <summary>
/// 强制击飞效果
/// </summary>
public class BlowFlySkillEffect : ASkillEffectBase
{
    /// <summary>
    /// Created on the first parabola move and reused by later invocations of this instance, so the
    /// handler is subscribed only once.
    /// </summary>
    private SteinTimer _timer;

    public override SkillEffectType effectType
    {
        get { return SkillEffectType.BlowFly; }
    }

    private BlowFlySkillEffectData EffectData
    {
        get { return effectData as BlowFlySkillEffectData; }
    }

    public BlowFlySkillEffect()
    {
    }

    protected override void InternalInvocate()
    {
        ASteinCharacterBase owner = null;
        // For up, backward and parabola moves the shift data is built around the target as the
        // moving character; every other type uses the caster.
        switch (EffectData.shiftType)
        {
            case ShiftType.UP:
            case ShiftType.BACKWARD:
            case ShiftType.PARABOLA:
                owner = target.character;
                break;
            default:
                owner = source.character;
                break;
        }
        AShiftData date = AShiftData.GetData(EffectData, owner, target.character);

        ShiftManager.GetInstance().BeginShift(source.character, target.character, date);

        // A parabola move waits totalTime seconds before chaining the follow-up skill, while other
        // moves chain it at once.
        if (EffectData.shiftType == ShiftType.PARABOLA)
        {
            StartCountDown();
        }
        else
        {
            InternalRevocate();
        }
    }

    /// <summary>
    /// 启动计时器
    /// </summary>
    private void StartCountDown()
    {
        if (EffectData.shiftType != ShiftType.PARABOLA) return;
        if (_timer == null)
        {
            _timer = new SteinTimer();
            _timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
        }
        _timer.StartTimer(EffectData.totalTime);
    }

    /// <summary>
    /// 计时器回调
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="paramArray"></param>
    private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        if (eventType == SteinTimerEvent.TimeUp)
        {
            // Skips the follow-up when triggerSkillId is -1; InternalRevocate itself also stops
            // for any id of zero or less.
            if (EffectData.triggerSkillId != -1)
            {
                InternalRevocate();
            }
        }
    }
}
