/*
 * Holds the characters an owner may target, each with a weight, and a cache of their distances to
 * the owner. CharacterAI.UpdateSight adds and removes entries and calls Update each frame to
 * refresh distances; GetBestTarget passes the entries to the current filter. Adding an entry
 * subscribes to that character's CharacterEvent, so death or feigned death removes it and
 * resurrection adds it back at weight 0; removing or clearing unsubscribes. Setup supplies the
 * owner that distances are measured from.
 */
using System.Collections.Generic;
using System;

public class CharacterTargetList
{
    protected ASteinTargetFilter filter;

    private Dictionary<ASteinCharacterBase, CharacterTarget> targetsMap = new Dictionary<ASteinCharacterBase, CharacterTarget>();
    private Dictionary<ASteinCharacterBase, float> _distanceMap = new Dictionary<ASteinCharacterBase, float>();
    private ASteinCharacterBase _owner;

    public CharacterTargetList()
    {
    }

    public void Setup(ASteinCharacterBase owner)
    {
        _owner = owner;
    }

    public void Update()
    {
        UpdateDistanceMap();
    }

    public ASteinCharacterBase GetBestTarget()
    {
        // This needs a filter; Clear sets it to null.
        return filter.GetResult(targetsMap.Values);
    }

    public void SetTargetFilter(ASteinTargetFilter filter)
    {
        this.filter = filter;
    }

    public void Add(ASteinCharacterBase newTarget, int initWeights)
    {
        try
        {
            // Dictionary.Add throws on a duplicate or null key before the handler is attached, so
            // a repeated Add is only logged and never subscribes twice.
            targetsMap.Add(newTarget, new CharacterTarget(newTarget, initWeights));
            newTarget.CharacterEvent += HandleSteinCHaracterEvent;
		}
        catch(Exception e)
        {
            UnityEngine.Debug.LogError(e.ToString());
        }
    }

    void HandleSteinCHaracterEvent (SteinCharacterEventType eventType, ASteinCharacterBase character)
    {
        switch (eventType) 
		{
            case SteinCharacterEventType.CharacterDeath:
                Remove(character);
                break;
            case SteinCharacterEventType.FeignDeath:
                Remove(character);
                break;
            case SteinCharacterEventType.ResurrectionSuccess:
                // The character is re-added at weight 0; if it is still listed, Add just logs an
                // error.
                Add(character, 0);
                break;
        }
    }

    public void Remove(ASteinCharacterBase toRemove)
    {
        // Removing a character that is not listed does nothing.
        if (targetsMap.ContainsKey(toRemove))
        {
            toRemove.CharacterEvent -= HandleSteinCHaracterEvent;
            targetsMap.Remove(toRemove);
        }
    }

    public void ChangeWeight(ASteinCharacterBase target, int weightChange)
    {
        CharacterTarget result = null;
        if (targetsMap.TryGetValue(target, out result))
        {
            // The change is added to the weight; an unlisted target starts at the change, e.g.
            // ChangeWeight(x, 3) twice on a new x gives 6.
            result.weights += weightChange;
        }
        else
        {
            Add(target, weightChange);
        }
    }

    public void SetWeight(ASteinCharacterBase target, int weightChange)
    {
        CharacterTarget result = null;
        if (targetsMap.TryGetValue(target, out result))
        {
            // This overwrites rather than adds: weight 6 followed by SetWeight(x, 2) leaves 2.
            result.weights = weightChange;
        }
        else
        {
            Add(target, weightChange);
        }
    }

    public bool Contains(ASteinCharacterBase target)
    {
        return targetsMap.ContainsKey(target);
    }

    /// <summary>
    /// Unlike Clear, this keeps the filter.
    /// </summary>
    public void ClearList()
    {
        foreach (ASteinCharacterBase character in targetsMap.Keys)
            character.CharacterEvent -= HandleSteinCHaracterEvent;
        targetsMap.Clear();
    }

    public void Clear()
    {
        filter = null;
        // Handlers are detached before the map is emptied, so none stay on characters no longer
        // listed; cached distances are kept.
        foreach (ASteinCharacterBase character in targetsMap.Keys)
            character.CharacterEvent -= HandleSteinCHaracterEvent;
        targetsMap.Clear();
    }

    public int Count
    {
        get { return targetsMap.Count; }
    }

    public void UpdateDistanceMap()
    {
        // Only listed characters are refreshed; a removed one keeps its last cached distance.
        foreach (CharacterTarget target in targetsMap.Values)
        {
            if (_distanceMap.ContainsKey(target.character))
            {
                _distanceMap[target.character] = GameCombatUtils.DistanceZ(_owner, target.character);
            }
            else
            {
                _distanceMap.Add(target.character, GameCombatUtils.DistanceZ(_owner, target.character));
            }
        }
    }

    public float GetDistance(ASteinCharacterBase character)
    {
        // Characters never measured read as infinity.
        if (_distanceMap.ContainsKey(character))
        {
            return _distanceMap[character];
        }
        else
        {
            return float.PositiveInfinity;
        }
    }
}
