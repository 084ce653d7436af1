/*
 * Spawns a hero in the current combat next to the source and registers it as the source's summon.
 * A summon of type 1 joins the source's owner and stays. Any other type gets a fresh monster owner
 * and is cancelled and removed when a timer of lastTime runs out. Each summon is marked with
 * heroType 5, which the other effects use to skip death logs.
 */
using UnityEngine;

public class SummonSkillEffect : ASkillEffectBase
{
    private SteinTimer _timer;

    private ASteinCharacterBase summonSprite;

    public SummonSkillEffect()
    {
    }

    public override SkillEffectType effectType
    {
        get
        {
            return SkillEffectType.Summon;
        }
    }

    private SummonSkillEffectData EffectData
    {
        get
        {
            return this.effectData as SummonSkillEffectData;
        }
    }

    protected override void InternalInvocate()
    {
        // For a fellow, the hero is owned by the source's owner. Otherwise it is owned by a new
        // LODMonster(-1), and it is passed to AddMember with isFellow false.
        bool isFellow = this.EffectData.summonType == 1;
        LODMonster owner = new LODMonster(-1);
        HeroSimpleData heroData = this.EffectData.heroData;
        HeroData data = GameHeroDataForm.GetInstance().GetData(heroData.heroId);
        GameHero gameHero = new GameHero(data, base.ownerSkill.InternalLevel, heroData.quality, heroData.starLevel, true);
        gameHero.heroType = 5;
        if (!isFellow)
        {
            gameHero.owner = owner;
        }
        else
        {
            gameHero.owner = this.source.owner;
        }
        CharacterCampType campType = this.source.character.campType;
        Vector3 position = Vector3.zero;
        // The offset is applied along z. It is subtracted for the Enemy camp and added for any
        // other camp.
        if (campType == CharacterCampType.Enemy)
        {
            position = this.source.character.GetTransform.position - new Vector3(0f, 0f, this.EffectData.offset);
        }
        else
        {
            position = this.source.character.GetTransform.position + new Vector3(0f, 0f, this.EffectData.offset);
        }
        this.summonSprite = GameBattleManager.GetInstance().curCombat.AddMember(campType, gameHero, position, isFellow);
        this.source.character.AddSummonSprite(this.summonSprite);
        this.summonSprite.summonSpriteOwner = this.source.character;
        if (!isFellow)
        {
            // Each summon gets its own timer, so every summon is removed when its own time ends.
            ASteinCharacterBase sprite = this.summonSprite;
            this._timer = new SteinTimer();
            this._timer.OnSteinTimerEvent += delegate (SteinTimerEvent eventType, float[] paramArray)
            {
                this.HandleOnSteinTimerEvent(eventType, sprite);
            };
            this._timer.StartTimer(this.EffectData.lastTime, 0f);
        }
    }

    private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, ASteinCharacterBase sprite)
    {
        if (eventType == SteinTimerEvent.TimeUp && sprite != null)
        {
            sprite.CancelCast();
            SteinCharacterManager.GetInstance().Remove(sprite);
        }
    }
}
