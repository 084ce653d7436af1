/*
 * Fighters are made from a test hero with 100 max HP and a given health and attack, placed at a z
 * position on one line; self is a friendly at z 0, so distance to a target is its absolute z. The
 * list tests give weighted targets to a CharacterTargetList through a filter wired by Use. The
 * selection tests put units into the battle manager's current PVE combat, parse the area's params
 * and read the selection's targetList. Combat replaces the shared current battle, so each
 * selection test builds its own before selecting.
 */
using Xunit;

// Target choice: a fighter's AI picking from its weighted target list (CharacterTargetList with the
// aggressive or the normal filter), and a skill's target selection over the units of the combat.
public class TargetFilterTests
{
    readonly ASteinCharacterBase self = Fighter(CharacterCampType.Friendly, 0f);
    readonly CharacterTargetList list = new CharacterTargetList();

    static ASteinCharacterBase Fighter(CharacterCampType camp, float z, int health = 100, float attack = 0f)
    {
        GameHero hero = TestSetup.Hero(10, (HeroPropertyType.MaxHp, 100f), (HeroPropertyType.PhysicialAtt, attack));
        hero.ResetLiveData();
        // Health is set after ResetLiveData, so a fighter can hold less than its 100 max HP, or 0
        // for a dead one.
        hero.Health = health;
        return TestSetup.Fighter(hero, camp, z);
    }

    // A PVE combat holding the given units in their camps' teams.
    static void Combat(params ASteinCharacterBase[] units)
    {
        GameBattleManager.GetInstance().RefreshBattle(BattleType.NormalPVE);
        GameCombat combat = new GameCombat();
        GameBattleManager.GetInstance().CurBattle.curCombat = combat;
        // Friendly units join the challenger team and every other camp joins the defender team.
        foreach (ASteinCharacterBase unit in units)
        {
            (unit.campType == CharacterCampType.Friendly ? combat.challengerTeam : combat.defenderTeam).units.Add(unit);
        }
    }

    static ASkillTargetBase Select(ASkillTargetBase selection, ASteinCharacterBase caster, SkillTargetAreaType area, params string[] param)
    {
        // The area type decides which param object is made and how the strings are parsed, so the
        // same Select serves every selection test.
        ASkillTargetParamBase targetParam = ASkillTargetParamBase.GetTargetParam(area);
        targetParam.ParseParams(param);
        selection.Setup(caster, targetParam, area);
        selection.SelectTarget();
        return selection;
    }

    void Use(ASteinTargetFilter filter)
    {
        // The list is set up for self first, then the filter gets self and the list, and only then
        // does the list take the filter.
        list.Setup(self);
        filter.Setup(self, list);
        list.SetTargetFilter(filter);
    }

    [Fact]
    public void AggressiveFilterTakesTheHeaviestThenTheNearest()
    {
        Use(new AggressiveTargetFilter());
        ASteinCharacterBase far = Fighter(CharacterCampType.Enemy, -9f);
        ASteinCharacterBase near = Fighter(CharacterCampType.Enemy, 4f);
        ASteinCharacterBase nearest = Fighter(CharacterCampType.Enemy, -2f);
        list.Add(far, 5);
        list.Add(near, 3);
        list.Add(nearest, 0);
        list.Update();

        // Weights are far 5, near 3, nearest 0, so far wins. ChangeWeight adds: near goes 3+2=5
        // and ties far, and near, 4 away, beats far, 9 away. SetWeight puts nearest at 5, a
        // three-way tie won at distance 2; removing it leaves near again.
        Assert.Same(far, list.GetBestTarget());
        list.ChangeWeight(near, 2);
        Assert.Same(near, list.GetBestTarget());
        list.SetWeight(nearest, 5);
        Assert.Same(nearest, list.GetBestTarget());

        list.Remove(nearest);
        Assert.Same(near, list.GetBestTarget());
    }

    [Fact]
    public void AggressiveFilterWithoutTargetsGivesNobody()
    {
        Use(new AggressiveTargetFilter());
        // With no targets at all the best target is null rather than an exception.
        Assert.Null(list.GetBestTarget());
    }

    [Fact]
    public void NormalFilterIgnoresTargetsWithoutWeight()
    {
        Use(new NormalTargetFilter());
        ASteinCharacterBase idle = Fighter(CharacterCampType.Enemy, 1f);
        ASteinCharacterBase far = Fighter(CharacterCampType.Enemy, 8f);
        ASteinCharacterBase near = Fighter(CharacterCampType.Enemy, -3f);
        list.Add(idle, 0);
        // A target with weight 0 is not picked by the normal filter, even when it is the only one.
        Assert.Null(list.GetBestTarget());

        list.Add(far, 2);
        list.Add(near, 2);
        // Far and near tie at 2 and near, 3 away, beats far, 8 away; ChangeWeight -3 takes near to
        // -1, so far is picked.
        Assert.Same(near, list.GetBestTarget());
        list.ChangeWeight(near, -3);
        Assert.Same(far, list.GetBestTarget());
    }

    [Fact]
    public void LowHealthSelectionLooksAtTheAskedCampOnly()
    {
        ASteinCharacterBase weakFriend = Fighter(CharacterCampType.Friendly, 1f, 30);
        ASteinCharacterBase enemy = Fighter(CharacterCampType.Enemy, 5f, 60);
        ASteinCharacterBase weakerEnemy = Fighter(CharacterCampType.Enemy, 6f, 40);
        ASteinCharacterBase deadEnemy = Fighter(CharacterCampType.Enemy, 7f, 0);
        // Healths are self 20, weakFriend 30, enemies 60, 40 and a dead 0. EnemyLowHealth skips
        // the dead enemy and takes 40; FriendLowHealthPercent takes self at 20%; the All area
        // expects weakFriend at 30%, so the caster is not its pick even though it is lower.
        self.characterModel.Health = 20;
        Combat(self, weakFriend, enemy, weakerEnemy, deadEnemy);

        Assert.Same(weakerEnemy, Assert.Single(Select(new HealthTarget(), self, SkillTargetAreaType.EnemyLowHealth).targetList));
        Assert.Same(self, Assert.Single(Select(new HealthTarget(), self, SkillTargetAreaType.FriendLowHealthPercent).targetList));
        Assert.Same(weakFriend, Assert.Single(Select(new HealthTarget(), self, SkillTargetAreaType.AllLowHealthPercent).targetList));
    }

    [Fact]
    public void NearestAndFarthestEnemyGoByDistanceAlongTheLine()
    {
        ASteinCharacterBase friend = Fighter(CharacterCampType.Friendly, 0.5f);
        ASteinCharacterBase near = Fighter(CharacterCampType.Enemy, -2f);
        ASteinCharacterBase far = Fighter(CharacterCampType.Enemy, 9f);
        ASteinCharacterBase middle = Fighter(CharacterCampType.Enemy, 4f);
        Combat(self, friend, near, far, middle);

        // The friend at 0.5 is nearer than any enemy but is skipped; enemies sit 2, 9 and 4 away.
        // EnemyAll keeps the order the units were added to the combat, not their distance.
        Assert.Same(near, Select(new EnemySingleTarget(), self, SkillTargetAreaType.EnemyMostClose).targetList[0]);
        Assert.Same(far, Select(new EnemySingleTarget(), self, SkillTargetAreaType.EnemyMostFaraway).targetList[0]);
        Assert.Equal(new[] { near, far, middle }, Select(new EveryoneInTeamTarget(), self, SkillTargetAreaType.EnemyAll).targetList);
    }

    [Fact]
    public void PropertySelectionTakesTheLowestOrHighestValue()
    {
        ASteinCharacterBase weak = Fighter(CharacterCampType.Enemy, 1f, 100, 10f);
        ASteinCharacterBase strong = Fighter(CharacterCampType.Enemy, 2f, 100, 90f);
        ASteinCharacterBase middle = Fighter(CharacterCampType.Enemy, 3f, 100, 50f);
        Combat(self, weak, strong, middle);
        string attack = HeroPropertyType.PhysicialAtt.ToString();

        // With PhysicialAtt as the property, a second param of "0" takes the lowest attack (weak,
        // 10) and "1" the highest (strong, 90).
        Assert.Same(weak, Select(new PropertyTarget(), self, SkillTargetAreaType.EnemyProperty, attack, "0", "0").targetList[0]);
        Assert.Same(strong, Select(new PropertyTarget(), self, SkillTargetAreaType.EnemyProperty, attack, "1", "0").targetList[0]);
    }
}
