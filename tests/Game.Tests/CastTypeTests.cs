using Xunit;

// The cast types of the shipped skill table as the combat code reads them.
public class CastTypeTests
{
    // CharacterBase.GetUltraSkill looks for the TriggerSkill cast type; the skill controller, the energy cost and the
    // cast pause read the ultra as the ManualSkill one: a hero's manual skill is the ultra it casts at full energy.
    [Fact]
    public void TheUltraSkillIsTheHerosManualSkill()
    {
        TestSetup.LoadSkillTables();
        TestSetup.LoadHeroTables();
        GameHero hero = new GameHero(GameHeroDataForm.GetInstance().GetData(191), 10, 1, 1, true);

        CharacterSkill ultra = hero.skillList.GetSkill(SkillCastType.TriggerSkill);
        Assert.Equal(1912, ultra.id);
        Assert.Equal(SkillCastType.ManualSkill, ultra.castType);
        Assert.Equal(hero.MaxEnergy, ultra.EnergyCost);
    }
}
