/*
 * Builds heroes with set stats and checks stat formulas, buffs, shields and over-time effects
 * without a running game. A buff reaches its target the way a cast does: an AddBuff effect wraps a
 * one-effect SkillBuffData and is invoked with the caster as its source. Effect parameters are
 * strings, as a table row gives them. Values scale with skill level 3 as base + level × growth.
 */
using Xunit;
using P = HeroPropertyType;

// Hero stats, and the skill effects and buffs that change them, as a battle applies them.
public class SkillEffectAndBuffTests
{
    static CharacterSkill Skill(GameHero owner, SkillDamageType damage = SkillDamageType.Physical)
    {
        // Level 3 is the level that every growth parameter below is multiplied by.
        return new CharacterSkill(owner, new SkillData { damageType = damage, castType = SkillCastType.ActiveSkill }, 3);
    }

    // Casts an AddBuff effect (normal hit) of a level-3 skill of the caster on the target.
    static void CastBuff(GameHero caster, GameHero target, ABuffEffectData effect, CharacterSkill skill = null)
    {
        // The 10-second duration keeps the buff active while the assertions run.
        SkillBuffData buff = new SkillBuffData { id = 1, duration = 10f };
        buff.effectList.Add(effect);
        AddBuffEffectData data = new AddBuffEffectData { effectType = SkillEffectType.AddBuff, hitType = EffectHitType.NormalHit, buffData = buff };
        ASkillEffectBase cast = ASkillEffectBase.GetEffect(data, skill ?? Skill(caster), null, 0);
        cast.source = caster;
        cast.Invoke(target);
    }

    // A buff effect row as GameBuffEffectDataForm builds it (no follow-up skill).
    static ABuffEffectData Effect(BuffEffectType type, params string[] param)
    {
        ABuffEffectData data = ABuffEffectData.CreateEffectData(type);
        data.buffEffectType = type;
        data.SetBuffEffectParam(param);
        data.triggerSkillId = -1;
        return data;
    }

    static ABuffEffectData Shield(ShieldType type, string baseValue)
    {
        // Absorb parameters: base value, growth 20 per level, 0, and the shield type byte. At
        // level 3 a shield holds base + 60.
        return Effect(BuffEffectType.Absorb, baseValue, "20", "0", ((byte)type).ToString());
    }

    // A living hero in battle with the given stats.
    static GameHero Unit(CharacterCampType camp, params (int, float)[] stats)
    {
        GameHero hero = TestSetup.Hero(10, stats);
        TestSetup.Fighter(hero, camp);
        hero.ResetLiveData();
        return hero;
    }

    static GameHero Caster(params (int, float)[] stats)
    {
        return Unit(CharacterCampType.Friendly, stats);
    }

    static GameHero Target(float maxHp, params (int, float)[] stats)
    {
        (int, float)[] all = new (int, float)[stats.Length + 1];
        stats.CopyTo(all, 0);
        // Max hp goes into the stat list as an extra entry.
        all[stats.Length] = (P.MaxHp, maxHp);
        return Unit(CharacterCampType.Enemy, all);
    }

    [Fact]
    public void MainAttributesOfTheTablesFeedTheDerivedStats()
    {
        TestSetup.LoadHeroTables();
        // Hero 101 (agility hero), quality 0, star 1: each main attribute is 20 + 1.0 * level.
        GameHero hero = new GameHero(GameHeroDataForm.GetInstance().GetData(101), 10);
        GameHeroProperty p = hero.heroProperty;

        // At level 10 each main attribute is 20 + 10 = 30, so max hp is 600 + 30 × 18 = 1140.
        Assert.Equal(600f + 30 * 18, p.GetPropertyValue(P.MaxHp), 3);
        Assert.Equal(60f + 30 + 30 * 0.4f, p.GetPropertyValue(P.PhysicialAtt), 3);
        Assert.Equal(60f + 30 * 2.4f, p.GetPropertyValue(P.MagicAtt), 3);
        Assert.Equal(20f + 30 / 7f + 30 / 14f, p.GetPropertyValue(P.PhysicialDef), 3);
        Assert.Equal(20f + 30 * 0.1f, p.GetPropertyValue(P.MagicDef), 3);
        Assert.Equal(5f + 30 * 0.4f, p.GetPropertyValue(P.PhysicalCrit), 3);
    }

    [Fact]
    public void PropertyUpdatesCompoundAndSpreadSignedChanges()
    {
        GameHero hero = TestSetup.Hero(10, (P.MaxHp, 100f), (P.PhysicialAtt, 50f), (P.PhysicalCrit, 10f));
        GameHeroProperty p = hero.heroProperty;

        // RatioSet compounds: 100 × 1.1 × 1.1 = 121.
        p.UpdateProperty(P.MaxHp, RolePropertyUpdateType.RatioSet, 0.1f);
        p.UpdateProperty(P.MaxHp, RolePropertyUpdateType.RatioSet, 0.1f);
        Assert.Equal(121f, p.GetPropertyValue(P.MaxHp), 3);
        // The call returns the signed change: half of 121 removed is −60.5.
        Assert.Equal(-60.5f, p.UpdateProperty(P.MaxHp, HeroPropertyCommon.PROP_REDUCE_TYPE_RATE, 0.5f), 3);

        // Losing 10 agility on an agility hero: attack -10 (main) - 4, crit -4.
        Assert.Equal(-10f, p.UpdateProperty(P.Agility, RolePropertyUpdateType.RealReduce, 10f));
        Assert.Equal(36f, p.GetPropertyValue(P.PhysicialAtt), 3);
        Assert.Equal(6f, p.GetPropertyValue(P.PhysicalCrit), 3);
    }

    [Fact]
    public void ChangePropertyBuffAddsItsLevelValueAndTheRevokeTakesItBack()
    {
        GameHero caster = Caster();
        GameHero target = Target(1000f, (P.PhysicialAtt, 200f), (P.MagicDef, 40f));
        // Flat: 50 + 10 × 3 = 80, so attack 200 becomes 280. Ratio (last flag 1): −3000 with no
        // growth turns magic defence 40 into 28.
        ABuffEffectData flat = Effect(BuffEffectType.ChangeProperty, "50", "10", P.PhysicialAtt.ToString(), "0");
        ABuffEffectData ratio = Effect(BuffEffectType.ChangeProperty, "-3000", "0", P.MagicDef.ToString(), "1");

        CastBuff(caster, target, flat);
        CastBuff(caster, target, ratio);
        Assert.Equal(280f, target.heroProperty.GetPropertyValue(P.PhysicialAtt), 3);
        Assert.Equal(28f, target.heroProperty.GetPropertyValue(P.MagicDef), 3);

        // Clearing the buffs reverts both changes, back to 200 and 40.
        target.ClearBuff();
        Assert.Equal(200f, target.heroProperty.GetPropertyValue(P.PhysicialAtt), 3);
        Assert.Equal(40f, target.heroProperty.GetPropertyValue(P.MagicDef), 3);
    }

    [Fact]
    public void ShieldsAbsorbTheirDamageTypeUntilUsedUpAndAreThenRemoved()
    {
        GameHero caster = Caster();
        GameHero target = Target(1000f);
        CharacterSkill physical = Skill(caster);

        CastBuff(caster, target, Shield(ShieldType.PhysicalAbsorb, "100"));   // 100 + 3*20 = 160
        Assert.Single(target.shieldList);

        // Magical damage passes the physical shield untouched.
        Assert.Equal(90, SkillUtils.ApplyAbsorb(target, Skill(caster, SkillDamageType.Magical), 90));
        // The 160 shield takes all 100 and has 60 left; the next 100 loses 60 to it, so 40 passes
        // and the shield is at 0.
        Assert.Equal(0, SkillUtils.ApplyAbsorb(target, physical, 100));
        Assert.Equal(40, SkillUtils.ApplyAbsorb(target, physical, 100));
        Assert.Equal(0f, target.shieldList[0].absorbDamageValue);

        // The spent shield stays listed until RemoveShield clears it.
        SkillUtils.RemoveShield(target);
        Assert.Empty(target.shieldList);
    }

    [Fact]
    public void FlimsyBuryingSparesTheLastPointOfHealth()
    {
        GameHero caster = Caster();
        GameHero target = Target(50f);
        CastBuff(caster, target, Shield(ShieldType.FlimsyBurying, "0"));    // 60

        // 30 damage against 50 health passes whole.
        Assert.Equal(30, SkillUtils.ApplyAbsorb(target, Skill(caster), 30));
        // 80 would be lethal, so it is cut to 49 and 1 health is left.
        Assert.Equal(49, SkillUtils.ApplyAbsorb(target, Skill(caster), 80));
    }

    [Fact]
    public void OverTimeEffectsHealShareOfHealthAndDamageThroughShields()
    {
        GameHero caster = Caster((P.PhysicialAtt, 100f));
        GameHero target = Target(800f);
        // The buff's source skill is the caster's level-3 skill, which sets the level for both
        // effects below.
        SkillBuff buff = new SkillBuff(new SkillBuffData(), Skill(caster), null);

        HOTBuffEffect hot = (HOTBuffEffect)ABuffEffectBase.GetEffect(Effect(BuffEffectType.HealOverTime, "5000", "0", "0"), buff);
        hot.target = target;
        // 5000 heals half of 800 max hp: 400.
        Assert.Equal(400f, hot.CalcuHeal());

        CastBuff(caster, target, Shield(ShieldType.PhysicalAbsorb, "0"));    // 60
        DOTBuffEffect dot = (DOTBuffEffect)ABuffEffectBase.GetEffect(Effect(BuffEffectType.DamageOverTime, "20000", "10", "0"), buff);
        dot.target = target;
        // 200 from the 20000 parameter against the caster's 100 attack, plus 10 × 3, minus the 60
        // shield, gives 170.
        Assert.Equal(200f + 30 - 60, dot.CalcuDamage());
    }
}
