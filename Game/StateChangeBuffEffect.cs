/*
 * Puts the target into a special state on invoke and removes it on revoke. Stun also plays the hit
 * reaction and Silence shows a popup. Transformed cancels the current cast and rebuilds the body
 * from the bip and model of the owner buff's AddBuff skill effect. Its revoke rebuilds the body
 * from the hero's own bip and part map.
 */
using UnityEngine;
using System.Collections.Generic;



public class StateChangeBuffEffect : ABuffEffectBase
{
    StateChangeBuffEffectData EffectData
    {
        get
        {
            return effectData as StateChangeBuffEffectData;
        }
    }

    protected override void InternalInvocate()
    {
        target.AddSpecialState(EffectData.specialEffectType);
        if (EffectData.specialEffectType == CharacterSpecialStateType.Stun)
        {
            target.Behit();
        }
        ShowPopUpItem(target, EffectData.specialEffectType);

        if (EffectData.specialEffectType == CharacterSpecialStateType.Transformed)
        {
            // The owner buff's skill effect data must be AddBuffEffectData, since the as-cast
            // gives null for any other type.
            AddBuffEffectData addBuffEffectData = owner.skillEffect.effectData as AddBuffEffectData;
            target.character.CancelCast();
            Transformed(addBuffEffectData.bipId, addBuffEffectData.modelId);
        }
    }

    protected override void InternalRevocateEffect()
    {
        target.RemoveSpecialState(EffectData.specialEffectType);

        if (EffectData.specialEffectType == CharacterSpecialStateType.Transformed)
        {
            target.InitFromBodyparts(target.heroBipId, target.BodypardMap);
        }
    }


    public override BuffEffectType effectType
    {
        get
        {
            return BuffEffectType.StateChange;
        }
    }

    /// <summary>
    /// Builds a one-part body map, with part 0 using modelId, and loads it onto bipId.
    /// </summary>
    void Transformed(int bipId, int modelId)
    {
		int partCount = 1;
        Dictionary<int, CreatureCorporalityElementData> parts = new Dictionary<int, CreatureCorporalityElementData>();
        for (int i = 0; i < partCount; i++)
        {
            parts.Add(i, new CreatureCorporalityElementData(i, modelId));
        }
        target.InitFromBodyparts(bipId, parts);
    }

    void ShowPopUpItem(GameHero target, CharacterSpecialStateType type)
    {
        switch (type)
        {
            case CharacterSpecialStateType.Silence:
                target.ShowPopupItem(SteinCharacterModelEventType.Silence);
                break;
            default:
                break;
        }
    }
}
