/*
 * Doodad loader whose renderer neither casts nor receives shadows, while it still copies the
 * lightmap index and tiling offset from the doodad data.
 */
using UnityEngine;

public class DoodadLoaderNoShadow : DoodadLoader 
{
    protected override void ApplyLightMap(Renderer doodadRenderer)
    {
        if (doodadRenderer != null)
        {
            doodadRenderer.castShadows = false;
            doodadRenderer.receiveShadows = false;
            doodadRenderer.lightmapIndex = _doodadData.gameObjectData.renderer.lightmapIndex;
            doodadRenderer.lightmapTilingOffset = _doodadData.gameObjectData.renderer.lightmapTilingOffset;
        }
    }
}
