/*
 * Effect asset bundle resource whose main asset lists the prefab, mesh and texture ids it depends
 * on.
 */
using UnityEngine;

public class EffectResource : AAssembleResourceBase
{

    public EffectResource()
    {

    }

    protected override SteinResFileType ResHolderType
    {
        get { return SteinResFileType.AssetBundle; }
    }

    protected override SteinResLoaderType ResLoaderType
    {
        get { return SteinResLoaderType.WWW; }
    }

    /// <summary>
    /// Reads the dependency list from the holder's main asset, and logs and stops if there is none.
    /// The pending count is set to the sum of all three id arrays before any load is queued, e.g. 2
    /// prefabs, 1 mesh and 3 textures give 6. TrySetResReady is called after the loads are queued.
    /// </summary>
    protected override void LoadDependence()
    {
        _dependenceData = _resHolder.MainRes as SteinResDependence;
        if (_dependenceData == null)
        {
            Debug.LogError("AAssembleResourceBase [" + _resId + "] has no _dependenceData");
            return;
        }

        depResLoadingCount = _dependenceData.prefabIds.Length + _dependenceData.meshIds.Length
          + _dependenceData.textureIds.Length;
        LoadDepRes(SteinResType.EffectElement, _dependenceData.prefabIds, _preResList);
        LoadDepRes(SteinResType.Mesh, _dependenceData.meshIds, _meshResList);
        LoadDepRes(SteinResType.Texture, _dependenceData.textureIds, _texResList);


        TrySetResReady();
    }

}
