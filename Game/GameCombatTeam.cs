using System.Collections.Generic;

/// <summary>
/// The heroes that fight on one side of a combat, in team order.
/// </summary>
public class GameCombatTeam
{
    protected List<GameHero> _heroList = new List<GameHero>();

    public int Count
    {
        get { return _heroList.Count; }
    }

    public GameHero this[int index]
    {
        get { return _heroList[index]; }
    }

    public virtual void Add(GameHero hero)
    {
        _heroList.Add(hero);
    }

    public virtual void Remove(GameHero hero)
    {
        _heroList.Remove(hero);
    }

    public IEnumerator<GameHero> GetEnumerator()
    {
        return _heroList.GetEnumerator();
    }

    public GameHero[] ToArray()
    {
        return _heroList.ToArray();
    }
}
