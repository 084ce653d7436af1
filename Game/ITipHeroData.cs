/// <summary>
/// What the hero tooltip shows.
/// </summary>
public interface ITipHeroData
{
    int heroHeadId { get; }

    sbyte starLevel { get; }

    sbyte quality { get; }

    bool isBoss { get; }

    string heroName { get; }

    int level { get; }

    string desc { get; }
}
