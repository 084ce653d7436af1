/*
 * Keeps a source unit, a candidate list and a result list for effect targeting. GetTargetList
 * hands out the result list object itself, so later filtering is visible through a reference taken
 * earlier. The object-type filter clears the result and has passes that append candidates by camp
 * relative to _source and by whether they are dead.
 */
using System.Collections.Generic;


/// <summary>
/// 技能效果过滤器
/// </summary>
public class EffectCastFilterBase
{
    /// <summary>
    /// Reference unit that the camp comparisons in the filter passes are made against.
    /// </summary>
    protected ASteinCharacterBase _source;
    /// <summary>
    /// 源列表
    /// </summary>
    protected List<ASteinCharacterBase> sourceList = new List<ASteinCharacterBase>();
    /// <summary>
    /// 目标列表
    /// </summary>
    protected List<ASteinCharacterBase> targetList = new List<ASteinCharacterBase>();
    /// <summary>
    /// 获得目标列表
    /// </summary>
    public List<ASteinCharacterBase> GetTargetList()
    {
        return this.targetList;
    }

}

/// <summary>
/// 作用目标类型过滤
/// </summary>
public class EffectCastObjectTypeFilter:EffectCastFilterBase
{
    /// <summary>
    /// 作用目标类型过滤
    /// </summary>
    public void CastObjectTypeFilter()
    {
        this.targetList.Clear();
    }
    private void FilterOneself()
    {
        //自己
        targetList.Add(this._source);
    }
    private void FilterFriendly()
    {
        //过滤后的存活的友方阵营目标
        foreach (ASteinCharacterBase item in sourceList)
        {
            // Keeps living candidates that share _source's camp. _source itself is included if it
            // is in sourceList and alive.
            if (item.campType == this._source.campType && !item.characterModel.IsDead)
            {
                targetList.Add(item);
            }
        }
    }
    private void FilterEnemy()
    {
        foreach (ASteinCharacterBase item in sourceList)
        {
            if (item.campType != this._source.campType && !item.characterModel.IsDead)
            {
                targetList.Add(item);
            }
        }
    }
    private void FilterAll()
    {
        // Appends every candidate with no camp or death check.
        targetList.AddRange(sourceList);
    }
    private void FilterFriendlyDeath()
    {
        foreach (ASteinCharacterBase item in sourceList)
        {
            // Keeps dead candidates of _source's camp.
            if (item.campType==this._source.campType&&item.characterModel.IsDead)
            {
                targetList.Add(item);
            }
        }
    }
    private void FilterEnemyDeath()
    {
        foreach (ASteinCharacterBase item in sourceList)
        {
            if (item.campType != this._source.campType && item.characterModel.IsDead)
            {
                targetList.Add(item);
            }
        }
    }
}
