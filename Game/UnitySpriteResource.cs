/*
 * Sprite asset bundle resource that uses the sprite holder; Image is the main asset as a
 * Texture2D, or null for any other type.
 */
using UnityEngine;

public class UnitySpriteResource : ASteinResourceBase
{
    public UnitySpriteResource()
    {

    }

    protected override SteinResFileType ResHolderType
    {
        get { return SteinResFileType.SpriteAssetBundle; }
    }

    protected override SteinResLoaderType ResLoaderType
    {
        get { return SteinResLoaderType.WWW; }
    }

    public Texture2D Image
    {
        get
        {
            return MainRes as Texture2D;
        }
    }
}
