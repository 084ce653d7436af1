/*
 * Concrete buffs that change a target's state. Initialize sets the type to Buff and, for buffs
 * that take a value, reads the first data parameter. InvokeBuff plays the buff effect, then calls
 * a delegate on castTarget's character model (or a trigger) to apply the change. OnDestroyBuff
 * calls the matching recover delegate for the camp, charm, silence and invincible buffs. Clone
 * makes a new instance, copies the parsed field and then the base state through Copy. Initialize
 * has to run before InvokeBuff, since the parsed values are only set there.
 */
using UnityEngine;
/// <summary>
/// 增加生命
/// </summary>
public class SkillBuffHealthAdd : AbsSkillBuff
{
    /// <summary>
    /// Amount passed to the health change delegate. It stays 0 when the parameter is missing or
    /// does not parse, because TryParse writes 0 on failure.
    /// </summary>
    int increaceHealth;
    public override void Initialize()
    {
        base.Initialize();
        this.buffType = BuffType.Buff;
        // Only the first data parameter is read and extra ones are ignored. A missing parameter is
        // logged with the buff id instead of throwing.
        if (buffData.dataParams.Count > 0)
        {
            int.TryParse(buffData.dataParams[0], out this.increaceHealth);
        }
        else
        {
            UnityEngine.Debug.LogError("buff(SkillBuffHealthAdd)数据不正确 buffId" + buffData._id);
        }
    }
    public override void InvokeBuff()
    {
        this.OnEffectPlay();
        // The parsed amount goes to the health change delegate on each invoke, and OnDestroyBuff
        // issues no matching recover call.
        this.castTarget.characterModel.healthChange.Invoke(this.increaceHealth);
    }

    protected override void OnDestroyBuff()
    {
        base.OnDestroyBuff();
    }
    public override AbsSkillBuff Clone()
    {
        SkillBuffHealthAdd buff = new SkillBuffHealthAdd();
        // The subclass field is copied before Copy(this) fills the shared base state, and every
        // Clone in this file follows that order.
        buff.increaceHealth = this.increaceHealth;
        buff.Copy(this);
        return buff;
    }
}
/// <summary>
/// 目标阵营转移
/// </summary>
public class SkillBuffNewCamp : AbsSkillBuff
{
    /// <summary>
    /// Cast to CharacterCampType on invoke: a parameter of 1 becomes Enemy and 2 becomes Neutral,
    /// while an unparsable value stays 0 and becomes Friendly.
    /// </summary>
    int newCamp;
    public override void Initialize()
    {
        base.Initialize();
        this.buffType = BuffType.Buff;
        if (buffData.dataParams.Count > 0)
        {
            int.TryParse(buffData.dataParams[0], out this.newCamp);
        }
        else
        {
            UnityEngine.Debug.LogError("buff(SkillBuffNewCamp)数据不正确 buffId" + buffData._id);
        }
    }
    public override void InvokeBuff()
    {
        this.OnEffectPlay();
        this.castTarget.characterModel.campChange.Invoke((CharacterCampType)this.newCamp);
    }

    protected override void OnDestroyBuff()
    {
        base.OnDestroyBuff();
        // Base cleanup runs first, then the target's camp is restored, undoing the campChange made
        // in InvokeBuff.
        this.castTarget.characterModel.campRecover.Invoke();
    }
    public override AbsSkillBuff Clone()
    {
        SkillBuffNewCamp buff = new SkillBuffNewCamp();
        buff.newCamp = this.newCamp;
        buff.Copy(this);
        return buff;
    }
}
/// <summary>
/// 魅惑
/// </summary>
public class SkillBuffCharmed : AbsSkillBuff
{
    public override void Initialize()
    {
        base.Initialize();
        this.buffType = BuffType.Buff;
    }
    public override void InvokeBuff()
    {
        this.OnEffectPlay();
        this.castTarget.characterModel.charmChange.Invoke();
    }

    protected override void OnDestroyBuff()
    {
        base.OnDestroyBuff();
        this.castTarget.characterModel.charmRecover.Invoke();
    }
    public override AbsSkillBuff Clone()
    {
        SkillBuffCharmed buff = new SkillBuffCharmed();
        buff.Copy(this);
        return buff;
    }
}
/// <summary>
/// 施法速度
/// </summary>
public class SkillBuffModifyActionSpd : AbsSkillBuff
{
    public override void Initialize()
    {
        base.Initialize();
        this.buffType = BuffType.Buff;
    }
    public override void InvokeBuff()
    {
        this.OnEffectPlay();
        // Unlike the other buffs, this one goes through the target's own trigger with a fixed key
        // and passes itself as the argument. Nothing is reverted on destroy.
        this.castTarget.trigger.Invoke("ModifyActionSpd", this);
    }

    protected override void OnDestroyBuff()
    {
        base.OnDestroyBuff();
    }
    public override AbsSkillBuff Clone()
    {
        SkillBuffModifyActionSpd buff = new SkillBuffModifyActionSpd();
        buff.Copy(this);
        return buff;
    }
}
/// <summary>
/// 沉默
/// </summary>
public class SkillBuffSilence : AbsSkillBuff
{
    public override void Initialize()
    {
        base.Initialize();
        this.buffType = BuffType.Buff;
    }
    public override void InvokeBuff()
    {
        this.OnEffectPlay();
        this.castTarget.characterModel.silenceChange.Invoke();
    }

    protected override void OnDestroyBuff()
    {
        base.OnDestroyBuff();
        this.castTarget.characterModel.silenceRecover.Invoke();
    }
    public override AbsSkillBuff Clone()
    {
        SkillBuffSilence buff = new SkillBuffSilence();
        buff.Copy(this);
        return buff;
    }
}
/// <summary>
/// 无敌状态
/// </summary>
public class SkillBuffInvincible : AbsSkillBuff
{
    public override void Initialize()
    {
        base.Initialize();
        this.buffType = BuffType.Buff;
    }
    public override void InvokeBuff()
    {
        this.OnEffectPlay();
        this.castTarget.characterModel.invincibleChange.Invoke();
    }
    protected override void OnDestroyBuff()
    {
        base.OnDestroyBuff();
        this.castTarget.characterModel.invincibleRecover.Invoke();
    }
    public override AbsSkillBuff Clone()
    {
        SkillBuffInvincible buff = new SkillBuffInvincible();
        buff.Copy(this);
        return buff;
    }
}
/// <summary>
/// 触发buff
/// </summary>
public class SkillBuffTriggerBuff : AbsSkillBuff
{
    string triggerType;
    public override void Initialize()
    {
        base.Initialize();
        this.buffType = BuffType.Buff;
        if (buffData.dataParams.Count > 0)
        {
            this.triggerType = buffData.dataParams[0];
        }
        else
        {
            UnityEngine.Debug.LogError("buff(SkillBuffTriggerBuff)数据不正确 buffId" + buffData._id);
        }
    }
    public override void InvokeBuff()
    {
        this.OnEffectPlay();
        // The trigger key comes from the first data parameter, so a buff whose data was missing
        // invokes with a null key.
        this.castTarget.characterModel.trigger.Invoke(this.triggerType, this);
    }
    protected override void OnDestroyBuff()
    {
        base.OnDestroyBuff();
        // The key is cleared after base cleanup, so a destroyed instance no longer carries its
        // trigger name. Clones made earlier keep their own copy.
        this.triggerType = null;
    }

    public override AbsSkillBuff Clone()
    {
        SkillBuffTriggerBuff buff = new SkillBuffTriggerBuff();
        buff.triggerType = this.triggerType;
        buff.Copy(this);
        return buff;
    }
}
