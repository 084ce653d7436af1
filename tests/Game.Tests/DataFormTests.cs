/*
 * Loads the shipped table sets through TestSetup and reads single rows back. It checks that plain
 * fields, id lists and linked rows, such as skill effects, buffs and their inner effects, come out
 * typed and filled.
 */
using Xunit;

// The data forms reading the shipped client data (Assets/StreamingAssets/ClientData), each table
// resolving the rows of the tables loaded before it as the game's load order has them.
public class DataFormTests
{
    [Fact]
    public void HeroTablesGiveBaseStatsPerQualityAndGrowthPerStar()
    {
        TestSetup.LoadHeroTables();

        HeroData hero = GameHeroDataForm.GetInstance().GetData(101);
        Assert.Equal(1, hero.propertyType);
        Assert.Equal(new[] { 1011, 1012, 1013 }, hero.skillIds);
        Assert.Equal(0.5f, hero.ultraPauseTime);

        // Quality and star rows are keyed by the hero id plus a quality or star number.
        HeroQualityPropertyData quality = GameHeroQualityPropertyDataForm.GetInstance().GetData(101, 1);
        Assert.Equal(720f, quality.maxHp);
        Assert.Equal(72f, quality.physicalAtk);
        Assert.Equal(new[] { 1011, 1013 }, quality.useSkillList);
        Assert.Equal(new[] { 2001, 2002, 2003, 2004, 2005, 2006 }, quality.outfitIdStr);

        Assert.Equal(1.5f, GameHeroStarPropertyDataForm.GetInstance().GetData(101, 2).strengthGrowthRate);
    }

    [Fact]
    public void SkillRowsResolveTheirEffectsAndBuffs()
    {
        TestSetup.LoadSkillTables();

        SkillData skill = GameSkillDataForm.GetInstance().GetData(1012);
        Assert.Equal(SkillCastType.ManualSkill, skill.castType);
        Assert.Equal(0.3f, skill.leadTime);
        Assert.Equal(3f, skill.nextSkillInterval);
        // Assert.Single and Assert.IsType both check and return the one effect, so the test fails
        // if the row has more effects or a different type.
        DamageSkillEffectData damage = Assert.IsType<DamageSkillEffectData>(Assert.Single(skill.effectDataList));
        Assert.Equal((200f, 20f, DamageCalcuType.BaseRatioStepAbsolut, (short)-1),
            (damage.damageCalcuParam, damage.damageLevelStep, damage.damageCalcuType, damage.attenuation));

        // Effect 3 is read straight from the effect table. Its buff must arrive with its own
        // effect list already resolved, here one silence state change.
        AddBuffEffectData addBuff = Assert.IsType<AddBuffEffectData>(GameSkillEffectDataForm.GetInstance().GetData(3));
        Assert.Equal(2f, addBuff.buffData.duration);
        StateChangeBuffEffectData state = Assert.IsType<StateChangeBuffEffectData>(Assert.Single(addBuff.buffData.effectList));
        Assert.Equal(CharacterSpecialStateType.Silence, state.specialEffectType);
    }
}
