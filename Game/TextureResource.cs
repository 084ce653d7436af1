/*
 * Texture asset bundle resource loaded over WWW, with all behaviour inherited from the base.
 */
using UnityEngine;

public class TextureResource : ASteinResourceBase
{



    public TextureResource()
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
