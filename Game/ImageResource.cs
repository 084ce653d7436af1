using UnityEngine;

public class ImageResource : ASteinResourceBase
{
    public ImageResource()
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
    /// Null when the main asset is not a Texture2D, because the as cast does not throw.
    /// </summary>
    public Texture2D Image
    {
        get
        {
            return MainRes as Texture2D;
        }
    }
}
