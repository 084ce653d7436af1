/*
 * Prefab asset bundle resource loaded over WWW, built on the assembling resource base.
 */
using UnityEngine;

/// <summary>
/// 预设束
/// </summary>
public class PrefabResource : AAssembleResourceBase
{
    public PrefabResource()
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
}
