/*
 * Keeps the buffs on one hero. AddBuff binds and starts a buff, and Update ticks every buff, then
 * drops the ones queued for removal. The queue is filled by RemoveBuff, by time-up events and by
 * the owner's death, so no buff leaves the list while it is being iterated.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色BUFF管理器.
/// </summary>
public class SteinCharacterBuffManager
{
    protected GameHero _owner;

    protected List<SkillBuff> _buffList = new List<SkillBuff>();
    protected List<SkillBuff> _toRemoveList = new List<SkillBuff>();

    public SteinCharacterBuffManager(GameHero owner)
    {
        _owner = owner;
        _owner.OnSteinCharacterModelEvent += HandleOnSteinCharacterModelEvent;
    }

    /// <summary>
    /// On the owner's death every buff runs its removal, and the list entries are dropped on the
    /// next Update.
    /// </summary>
    void HandleOnSteinCharacterModelEvent(SteinCharacterModelEventType eventType, GameHero model, object param)
    {
        switch (eventType)
        {
            case SteinCharacterModelEventType.Death:
                foreach (SkillBuff buff in _buffList)
                {
                    RemoveBuff(buff);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 添加BUFF.
    /// </summary>
    /// <param name="newBuff">新的BUFF.</param>
    public void AddBuff(SkillBuff newBuff)
    {
        _buffList.Add(newBuff);

        newBuff.Setup(_owner);
        newBuff.BuffEvent += HandleBuffEvent;

        newBuff.OnBuffAdd();

        // 开始UPDATE
        newBuff.Start();
    }

    public void RemoveBuff(SkillBuff toRemove)
    {
        toRemove.OnBuffRemove();

        _toRemoveList.Add(toRemove);


    }

    /// <summary>
    /// Unlike RemoveBuff, this empties both lists at once and drops any queued removals.
    /// </summary>
    public void ClearBuff()
    {
        foreach (SkillBuff buff in _buffList)
        {
            buff.OnBuffRemove();
        }

        _buffList.Clear();
        _toRemoveList.Clear();
    }

    /// <summary>
    /// A buff queued twice is removed once, because the second Remove finds nothing.
    /// </summary>
    public void Update(float deltaTime)
    {
        foreach (SkillBuff buff in _buffList)
        {
            buff.FrameUpdate(deltaTime);
        }

        foreach (SkillBuff buff in _toRemoveList)
        {
            _buffList.Remove(buff);
        }
        _toRemoveList.Clear();
    }

    void HandleBuffEvent(SteinBuffEventType eventType, SkillBuff buff)
    {
        switch (eventType)
        {
            case SteinBuffEventType.TimeUp:
                _toRemoveList.Add(buff);
                break;
            default:
                break;
        }
    }

    public void Pause()
    {
        foreach (SkillBuff buff in _buffList)
        {
            buff.Pause();
        }
    }

    public void Resume()
    {
        foreach (SkillBuff buff in _buffList)
        {
            buff.Resume();
        }
    }
}
