/*
 * Per-type cache of resource objects keyed by id. GetResource creates a missing entry with
 * Activator from the stored type, which must have a parameterless constructor and derive from
 * ASteinResourceBase. It initializes the new entry with Asap priority and Now release, and calls
 * OnGet on every request, new or cached. Release(resource) drops the entry, so the next request
 * builds a fresh object.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// Stein group.
/// </summary>
public class SteinRescourceGroup
{
    #region Fields
    protected Type resObjectType;

    protected SteinResType _resType;

    public Dictionary<int, ASteinResourceBase> dataMap = new Dictionary<int, ASteinResourceBase>();
    #endregion

    #region Ctor

    public SteinRescourceGroup(Type type, SteinResType dataType)
    {
        resObjectType = type;
        _resType = dataType;
    }

    #endregion

    #region Methods

    public ASteinResourceBase GetResource(int id)
    {
        ASteinResourceBase obj;

        if (!dataMap.TryGetValue(id, out obj))
        {
            obj = Activator.CreateInstance(resObjectType) as ASteinResourceBase;
            obj.Init(_resType, id, SteinResLoadPriority.Asap, SteinResReleaseType.Now);
            dataMap.Add(id, obj);
        }
        obj.OnGet();
        return obj;
    }

    public void Release()
    {
    }

    public void Release(ASteinResourceBase resource)
    {
        // Matches by id only: the entry is removed whatever object is stored under it.
        if (dataMap.ContainsKey(resource.ResId))
        {
            dataMap.Remove(resource.ResId);
        }
    }

    #endregion

}
