/*
 * Singleton registry with one resource group per resource type. Startup registers a group for each
 * concrete resource class. GetResource finds the group by type and asks it for an id, and Release
 * sends a resource whose count reached zero back to its group. Terminate releases all groups and
 * empties the map, so Startup is needed again before further use.
 */
using System.Collections.Generic;
using UnityEngine;

public class SteinResourceManager
{
    private static SteinResourceManager _instance;

    /// <summary>
    /// Keyed by resource type and filled only by RegisterResourceType.
    /// </summary>
    private Dictionary<SteinResType, SteinRescourceGroup> folderMap = new Dictionary<SteinResType, SteinRescourceGroup>();

    private SteinResourceManager()
    {

    }

    public static SteinResourceManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SteinResourceManager();
        }
        return _instance;
    }

    /// <summary>
    /// An unregistered type, which includes every type before Startup, logs a warning and returns
    /// null.
    /// </summary>
    public ASteinResourceBase GetResource(SteinResType resType, int id)
    {
        if (!folderMap.ContainsKey(resType))
        {
            Debug.LogWarning("Try to get data with unregistered type[" + resType + "]!!");
            return null;
        }

        return folderMap[resType].GetResource(id);
    }

    /// <summary>
    /// Uses the indexer, so an unregistered type throws KeyNotFoundException instead of returning
    /// null.
    /// </summary>
    public SteinRescourceGroup GetResourceGroup(SteinResType resType)
    {
        return folderMap[resType];
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so calling Startup twice without Terminate in
    /// between throws.
    /// </summary>
    private void RegisterResourceType()
    {

        folderMap.Add(SteinResType.Mesh, new SteinRescourceGroup(typeof(MeshResource), SteinResType.Mesh));

        folderMap.Add(SteinResType.Texture, new SteinRescourceGroup(typeof(TextureResource), SteinResType.Texture));

        folderMap.Add(SteinResType.Scene, new SteinRescourceGroup(typeof(SceneResource), SteinResType.Scene));

        folderMap.Add(SteinResType.Doodad, new SteinRescourceGroup(typeof(DoodadResource), SteinResType.Doodad));

        folderMap.Add(SteinResType.Prefab, new SteinRescourceGroup(typeof(PrefabResource), SteinResType.Prefab));

        folderMap.Add(SteinResType.UI, new SteinRescourceGroup(typeof(UIResource), SteinResType.UI));

        folderMap.Add(SteinResType.System, new SteinRescourceGroup(typeof(SystemResource), SteinResType.System));

        folderMap.Add(SteinResType.Image, new SteinRescourceGroup(typeof(ImageResource), SteinResType.Image));

        folderMap.Add(SteinResType.UnitySprite, new SteinRescourceGroup(typeof(UnitySpriteResource), SteinResType.UnitySprite));

        folderMap.Add(SteinResType.ClientData, new SteinRescourceGroup(typeof(ClientDataResource), SteinResType.ClientData));

        folderMap.Add(SteinResType.Sound, new SteinRescourceGroup(typeof(SoundResource), SteinResType.Sound));

        folderMap.Add(SteinResType.Effect, new SteinRescourceGroup(typeof(EffectResource), SteinResType.Effect));

        folderMap.Add(SteinResType.EffectElement, new SteinRescourceGroup(typeof(EffectElementResource), SteinResType.EffectElement));
    }

    public void Startup(object param = null)
    {
        RegisterResourceType();
    }

    public void Terminate(object param = null)
    {
        foreach (var group in folderMap.Values)
        {
            group.Release();
        }
        folderMap.Clear();
    }

    /// <summary>
    /// Routes by the resource's own ResType; ASteinResourceBase.Release calls this when the count
    /// reaches zero.
    /// </summary>
    public void Release(ASteinResourceBase resource)
    {
        folderMap[resource.ResType].Release(resource);
    }

}
