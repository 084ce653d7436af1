/*
 * Target selection strategies that CharacterTargetList.GetBestTarget hands its entries to. Setup
 * gives each filter the owner and its list, and GetResult picks one character. The none filter
 * always returns null, the aggressive filter takes the highest weight and breaks ties with the
 * list's cached distances, and the normal filter does the same over positive weights only,
 * measuring ties live. The nested comparers order entries by weight, then by distance from self.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public abstract class ASteinTargetFilter
{
    /// <summary>
    /// Set by CharacterAI.GetTargetFilter to the style the filter was built for, Passive included.
    /// </summary>
    public CharacterAI.CombatStyle filterType;

    public abstract void Setup(ASteinCharacterBase owner, CharacterTargetList ownerTargetList);
    public abstract ASteinCharacterBase GetResult(ICollection<CharacterTarget> targets);
}

public class NoneTargetFilter : ASteinTargetFilter
{

    public override void Setup(ASteinCharacterBase owner, CharacterTargetList ownerTargetList)
    {
    }

    public override ASteinCharacterBase GetResult(ICollection<CharacterTarget> targets)
    {
        return null;
    }
}

public class AggressiveTargetFilter : ASteinTargetFilter
{
    ASteinCharacterBase _owner;
    CharacterTargetList _ownerTargetList;

    public AggressiveTargetFilter()
    {
    }

    public override void Setup(ASteinCharacterBase owner, CharacterTargetList ownerTargetList)
    {
        _owner = owner;
        _ownerTargetList = ownerTargetList;
    }

    public override ASteinCharacterBase GetResult(ICollection<CharacterTarget> targets)
    {
        if (targets.Count > 0)
        {
            CharacterTarget best = null;
            foreach (CharacterTarget character in targets)
            {
                // The first entry wins at any weight, even zero or negative.
                if (best == null)
                {
                    best = character;
                }
                else
                {
                    if (character.weights == best.weights)
                    {
                        // Distances come from the cache, and a character not yet measured reads as
                        // infinity, so a measured one wins the tie. Example: equal weights at
                        // distances 4 and 2 pick the one at 2; an exact tie keeps the earlier
                        // entry.
                        float bestDis = _ownerTargetList.GetDistance(best.character);
                        float dis = _ownerTargetList.GetDistance(character.character);
                        if (dis < bestDis)
                        {
                            best = character;
                        }
                    }
                    else if (character.weights > best.weights)
                    {
                        best = character;
                    }
                }
            }
            return best.character;
        }

       // With no candidates, a charmed owner targets itself.
       if (_owner.characterModel.isCharm)
            return _owner;

        return null;
    }

    public class TargetComparer : IComparer<CharacterTarget>
    {
        public Transform self;

        public TargetComparer()
        {

        }

        public int Compare(CharacterTarget x, CharacterTarget y)
        {
            // The order is ascending: lower weight sorts first, then the nearer entry by straight
            // 3D distance; self must be set before Compare runs.
            int result = x.weights.CompareTo(y.weights);
            if (result == 0)
            {
                float distX = Vector3.Distance(self.position, x.character.GetTransform.position);
                float distY = Vector3.Distance(self.position, y.character.GetTransform.position);
                result = distX.CompareTo(distY);
            }
            return result;
        }
    }
}

public class NormalTargetFilter : ASteinTargetFilter
{
    TargetComparer comparer;

    ASteinCharacterBase _owner;
    CharacterTargetList _ownerTargetList;

    public NormalTargetFilter()
    {
    }

    public override void Setup(ASteinCharacterBase owner, CharacterTargetList ownerTargetList)
    {
        _owner = owner;
        _ownerTargetList = ownerTargetList;
        comparer = new TargetComparer();
        // The comparer measures from the owner's transform.
        comparer.self = owner.GetTransform;
    }

    public override ASteinCharacterBase GetResult(ICollection<CharacterTarget> targets)
    {
        if (targets.Count > 0)
        {
            CharacterTarget best = null;
            foreach (CharacterTarget character in targets)
            {
                if (best == null)
                {
                    // Entries with weight 0 or less never become best: the first pick needs a
                    // weight above 0, and later ones must tie or beat it. Weights {0, 0} give
                    // null; {0, 2, 2} give the nearer of the two 2s.
                    if (character.weights > 0)
                    {
                        best = character;
                    }
                }
                else
                {
                    
                    if (character.weights == best.weights)
                    {
                        // Ties are measured live with DistanceZ, not from the list's cache.
                        float bestDis = GameCombatUtils.DistanceZ(_owner, best.character);
                        float dis = GameCombatUtils.DistanceZ(_owner, character.character);
                        if (dis < bestDis)
                        {
                            best = character;
                        }
                    }
                    else if (character.weights > best.weights)
                    {
                        best = character;
                    }
                }
            }

            // Reached when every entry has a weight of 0 or less.
            if (best == null)
                return null;

            return best.character;
        }
        return null;
    }

    public class TargetComparer : IComparer<CharacterTarget>
    {
        public Transform self;

        public TargetComparer()
        {

        }

        public int Compare(CharacterTarget x, CharacterTarget y)
        {
            int result = x.weights.CompareTo(y.weights);
            if (result == 0)
            {
                float distX = Vector3.Distance(self.position, x.character.GetTransform.position);
                float distY = Vector3.Distance(self.position, y.character.GetTransform.position);
                result = distX.CompareTo(distY);
            }
            return result;
        }
    }
}
