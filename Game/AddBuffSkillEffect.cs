/*
 * Applies the configured buff to the caster when targetType is Self, and to the effect target
 * otherwise. NormalHit always lands. LevelHit lands when a roll from the skill's random source is
 * at most the level-based chance. Any other hit type counts as a miss and shows a Miss popup.
 */
using UnityEngine;

public class AddBuffSkillEffect : ASkillEffectBase
{
    public AddBuffEffectData EffectData
    {
        get { return effectData as AddBuffEffectData; }
    }

    public override SkillEffectType effectType
    {
        get { return SkillEffectType.AddBuff; }
    }

    public AddBuffSkillEffect()
    {
    }

    protected override void InternalInvocate()
    {
        GameHero heroTarget = null;
        if (((AddBuffEffectData)effectData).targetType == EffectTargetType.Self)
        {
            heroTarget = _source;
        }
        else
        {
            heroTarget = target;
        }
        // Without resolved buff data the method returns before any roll, so not even a Miss popup
        // appears.
        if (EffectData.buffData == null) return;
        bool isHit = false;
        if (effectData.hitType == EffectHitType.NormalHit)
        {
            isHit = true;
        }
        else if (effectData.hitType == EffectHitType.LevelHit)
        {
            int rnd = ownerSkill.random.Next(10000);
            int chance = SkillUtils.CalcLevelCrit(heroTarget, ownerSkill.InternalLevel);
            if (rnd <= chance)
            {
                isHit = true;
            }
        }
        if (isHit)
        {
            SkillBuff buff = new SkillBuff(EffectData.buffData, ownerSkill, this);
            // A hit on a dead hero builds the buff but does not add it.
            if (!heroTarget.IsDead)
            {
                heroTarget.AddBuff(buff);
            }
        }
        else
        {
            heroTarget.ShowPopupItem(SteinCharacterModelEventType.Miss, 0);
        }
    }
}
