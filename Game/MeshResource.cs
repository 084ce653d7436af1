/*
 * Mesh asset bundle resource loaded over WWW; loading and reference counting come from
 * ASteinResourceBase.
 */
using UnityEngine;

/// <summary>
/// Mesh束
/// </summary>
public class MeshResource : ASteinResourceBase
{
    public MeshResource()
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
