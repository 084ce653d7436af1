using System.Collections.Generic;

/// <summary>
/// Remembers the ids of the buffs it has let through, so the same buff is not let through twice.
/// </summary>
public class SkillBuffChecker
{
    private HashSet<int> _buffIds = new HashSet<int>();

    /// <summary>
    /// True, and the id is remembered, when no buff of this id came before; false for a repeat.
    /// </summary>
    public bool CheackRepeat(SkillBuff buff)
    {
        return _buffIds.Add(buff.Id);
    }
}
