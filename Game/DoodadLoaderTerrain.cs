/*
 * Doodad loader for terrain: the renderer receives shadows but never casts them, and the lightmap
 * index and tiling offset come from the doodad data.
 */
using UnityEngine;

public class DoodadLoaderTerrain : DoodadLoader 
{
    protected override void ApplyLightMap(Renderer doodadRenderer)
    {
        if (doodadRenderer != null)
        {
            doodadRenderer.castShadows = false;
            doodadRenderer.receiveShadows = true;
            doodadRenderer.lightmapIndex = _doodadData.gameObjectData.renderer.lightmapIndex;
            doodadRenderer.lightmapTilingOffset = _doodadData.gameObjectData.renderer.lightmapTilingOffset;
        }
    }
}
