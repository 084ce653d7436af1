/*
 * On invoke, the source casts the skill from its own skill list whose id matches the effect data's
 * id. Revoke does nothing.
 */
using UnityEngine;

public class TriggerTypeBuffEffect : ABuffEffectBase
{

    public override BuffEffectType effectType
    {
        get { return BuffEffectType.TriggerType; }
    }

    public TriggerTypeBuffEffectData EffectData
    {
        get
        {
            return effectData as TriggerTypeBuffEffectData;
        }
    }

    protected override void InternalInvocate()
    {
        source.character.Cast(source.skillList.GetSkill(EffectData.id));
    }

    protected override void InternalRevocateEffect()
    {
    }
}
