/*
 * Checks SkillUtils' battle math on TestSetup heroes with chosen stats. It covers hit, evade and
 * crit chances in basis points (10000 is certain), level-gap crits, base physical, magic and holy
 * damage, level-scaled final damage and heal, and life steal. It also runs a seeded hit roll and
 * bullet counts. The roll tests first reset the battle manager to a PVE battle and register each
 * hero as a fighter on a camp before any roll is made.
 */
using Xunit;
using P = HeroPropertyType;

// The battle formulas of SkillUtils, on heroes of the shipped hero table with set stats.
public class CombatFormulaTests
{
    /// <summary>
    /// Builds a level 3 skill from a bare SkillData that carries only the damage and cast types,
    /// which is all the life-steal checks read.
    /// </summary>
    static CharacterSkill Skill(GameHero owner, SkillDamageType damage, SkillCastType cast = SkillCastType.NormalAtk)
    {
        return new CharacterSkill(owner, new SkillData { damageType = damage, castType = cast }, 3);
    }

    [Fact]
    public void EvadeAndCritChancesAreInBasisPoints()
    {
        GameHero source = TestSetup.Hero(10, (P.Hit, 70f), (P.PhysicalCrit, 240f), (P.MagicCrit, 240f));
        GameHero target = TestSetup.Hero(10, (P.Evade, 100f));

        Assert.Equal(5000, SkillUtils.CalcPhiEvade(source, target));
        Assert.Equal(1600, SkillUtils.CalcPhiCrit(source, target));
        Assert.Equal(6400, SkillUtils.CalcMagicCrit(source, target));
    }

    [Theory]
    [InlineData(8, 10, 10000)]
    [InlineData(23, 10, 7500)]
    [InlineData(90, 10, 1000)]
    public void LevelCritFallsWithTheLevelGapAndIsClamped(int targetLevel, int skillLevel, int expected)
    {
        // Target level 8 against skill level 10 gives the full 10000. A gap of 13 gives 7500, and
        // a gap of 80 is held at the lower clamp of 1000.
        Assert.Equal(expected, SkillUtils.CalcLevelCrit(TestSetup.Hero(targetLevel), skillLevel));
    }

    [Fact]
    public void DamageUsesAttackAgainstDefenceLessArmourBreakWithAFloorOfOne()
    {
        GameHero source = TestSetup.Hero(10, (P.PhysicialAtt, 100f), (P.PhysicalArmor, 10f), (P.MagicAtt, 60f), (P.MagicResistance, 5f));
        GameHero target = TestSetup.Hero(10, (P.PhysicialDef, 50f), (P.MagicDef, 5f));

        // Physical defence 50 less armour break 10 leaves 40, and truncation turns 10000 / 420,
        // about 23.8, into 23. Magic defence 5 less resistance 5 leaves 0.
        Assert.Equal(23, SkillUtils.CalcPhiDamage(source, target));   // 10000 / (100 + 8*40)
        Assert.Equal(60, SkillUtils.CalcMagicDamage(source, target)); // 3600 / (60 + 0)
        Assert.Equal(30, SkillUtils.CalcHolyDamage(source));

        // This defence would drive the quotient to 0, so the expected 1 checks the floor.
        GameHero wall = TestSetup.Hero(10, (P.PhysicialDef, 100000f));
        Assert.Equal(1, SkillUtils.CalcPhiDamage(source, wall));
    }

    [Theory]
    [InlineData(DamageCalcuType.BaseRatioStepAbsolut, 15000f, 20f, false, 210)]
    [InlineData(DamageCalcuType.BaseRatioStepRatio, 10000f, 500f, false, 115)]
    [InlineData(DamageCalcuType.BastAbsolutStepAbsolut, 300f, 20f, false, 360)]
    [InlineData(DamageCalcuType.BaseRatioStepAbsolut, 15000f, 20f, true, 420)]
    public void FinalDamageScalesTheBaseBySkillLevelAndDoublesOnCrit(DamageCalcuType mode, float basic, float add, bool crit, int expected)
    {
        // Physical base damage 100: attack 100 against no defence.
        GameHero source = TestSetup.Hero(10, (P.PhysicialAtt, 100f));
        GameHero target = TestSetup.Hero(10);

        // Traced at level 3 with a base of 100. BaseRatioStepAbsolut scales 100 by 15000 basis
        // points to 150 and adds 20 per level, giving 210. BaseRatioStepRatio adds 500 basis
        // points per level to 10000, so 100 × 11500 / 10000 = 115. BastAbsolutStepAbsolut ignores
        // the base: 300 + 20 × 3 = 360. A crit doubles 210 to 420.
        Assert.Equal(expected, SkillUtils.CalcFinalDamage(source, target, SkillDamageType.Physical, crit, mode, 3, basic, add));
    }

    [Theory]
    [InlineData(DamageCalcuType.BaseRatioStepAbsolut, 5000f, 10f, 180)]
    [InlineData(DamageCalcuType.BaseRatioStepRatio, 5000f, 1000f, 168)]
    [InlineData(DamageCalcuType.BastAbsolutStepAbsolut, 50f, 10f, 84)]
    public void FinalHealAddsTheHealBonus(DamageCalcuType mode, float basic, float add, int expected)
    {
        GameHero source = TestSetup.Hero(10, (P.MagicAtt, 200f), (P.Heal, 2000f));

        // The caster heals itself at level 2 with 200 magic attack and a 2000 basis-point heal
        // bonus. BaseRatioStepRatio gives 200 × 7000 / 10000 = 140, raised by 20% to 168.
        // BastAbsolutStepAbsolut gives 50 + 10 × 2 = 70, raised to 84.
        Assert.Equal(expected, SkillUtils.CalcFinalHeal(source, source, mode, 2, basic, add));
    }

    [Fact]
    public void LifeStealIsPhysicalOnlyAndHalvedOutsideNormalAttacks()
    {
        GameHero source = TestSetup.Hero(10, (P.Vampire, 100f));

        // With 100 vampire on 80 damage, a physical normal attack returns 40, a manual physical
        // skill half that, and a magical skill nothing.
        Assert.Equal(40, SkillUtils.CalcFinalAbsorbHp(source, 80, Skill(source, SkillDamageType.Physical)));
        Assert.Equal(20, SkillUtils.CalcFinalAbsorbHp(source, 80, Skill(source, SkillDamageType.Physical, SkillCastType.ManualSkill)));
        Assert.Equal(0, SkillUtils.CalcFinalAbsorbHp(source, 80, Skill(source, SkillDamageType.Magical)));
    }

    // A skill's hit roll in a PVE battle: the roll (0..9999) below the evade chance misses, a hit
    // within the crit chance above it crits; level hits never deal damage.
    [Fact]
    public void HitRollMissesBelowEvadeAndCritsAboveIt()
    {
        GameBattleManager.GetInstance().RefreshBattle(BattleType.NormalPVE);
        GameHero source = TestSetup.Hero(10, (P.PhysicialAtt, 100f), (P.PhysicalCrit, 100000f));
        GameHero dodger = TestSetup.Hero(10, (P.MaxHp, 1000f), (P.Evade, 1000000f));
        GameHero target = TestSetup.Hero(10, (P.MaxHp, 1000f));
        TestSetup.Fighter(source, CharacterCampType.Friendly);
        TestSetup.Fighter(dodger, CharacterCampType.Enemy);
        TestSetup.Fighter(target, CharacterCampType.Enemy);
        TestSetup.LoadSkillTables();
        // The skill row comes from the loaded skill table, so LoadSkillTables must run first.
        // Seeding its RandomUtils with 7 fixes the roll sequence for the asserts below.
        CharacterSkill skill = new CharacterSkill(source, GameSkillDataForm.GetInstance().GetData(1011), 3);   // physical normal attack
        skill.random = new RandomUtils(7, source.character);
        DamageSkillEffectData hit = new DamageSkillEffectData { hitType = EffectHitType.NormalHit };

        // The dodger's evade is so large that any roll misses, so CheckHit returns false with no
        // damage.
        Assert.False(SkillUtils.CheckHit(source, dodger, SkillDamageType.Physical, skill, hit, 10000f, 0f, DamageCalcuType.BaseRatioStepAbsolut,
            out int damage, out _, out _, out bool crit, out _));
        Assert.Equal(0, damage);

        // The plain target has no evade, and the huge crit chance makes the hit crit: 100 base at
        // 10000 basis points, doubled to 200.
        Assert.True(SkillUtils.CheckHit(source, target, SkillDamageType.Physical, skill, hit, 10000f, 0f, DamageCalcuType.BaseRatioStepAbsolut,
            out damage, out _, out _, out crit, out _));
        Assert.True(crit);
        Assert.Equal(200, damage);

        // Turning the same effect into a level hit returns false with 0 damage, even against a
        // target that was just hit.
        hit.hitType = EffectHitType.LevelHit;
        Assert.False(SkillUtils.CheckHit(source, target, SkillDamageType.Physical, skill, hit, 10000f, 0f, DamageCalcuType.BaseRatioStepAbsolut,
            out damage, out _, out _, out _, out _));
        Assert.Equal(0, damage);
    }

    // Bullet counts from the skill's thresholds "t1,t2,t3": a roll below t1 gives 1, below t2 2,
    // below t3 3, else 4.
    [Theory]
    [InlineData("10000,10000,10000", 1)]
    [InlineData("0,10000,10000", 2)]
    [InlineData("0,0,10000", 3)]
    [InlineData("0,0,0", 4)]
    [InlineData("", 1)]
    public void BulletCountFollowsTheThreeThresholds(string thresholds, int expected)
    {
        // The battle reset and the fighter registration come before the roll, as in the hit-roll
        // test.
        GameBattleManager.GetInstance().RefreshBattle(BattleType.NormalPVE);
        GameHero caster = TestSetup.Hero(10);
        TestSetup.Fighter(caster, CharacterCampType.Friendly);

        // Thresholds of 10000 are always above a 0..9999 roll and thresholds of 0 never are, so
        // each row's count is fixed whatever the roll. An empty string gives 1.
        Assert.Equal(expected, SkillUtils.CalcTimesByProbability(thresholds, caster.character));
    }
}
