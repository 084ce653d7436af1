using UnityEngine;

/// <summary>
/// One reward entry: what it is, how many, and how to show it.
/// </summary>
public interface IReward
{
    RewardType Type { get; }

    RewardID RewardId { get; }

    int IconId { get; }

    string IconName { get; }

    Vector2 iconSize { get; }

    string TitleName { get; }

    bool IsIcon { get; }

    bool IsUseIconId { get; }

    int Num { get; }
}
