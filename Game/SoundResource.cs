/*
 * Sound resource that uses the simple asset holder; clip is the main asset as an AudioClip, or
 * null for any other type.
 */
using UnityEngine;

public class SoundResource : ASteinResourceBase
{
    public SoundResource()
    {

    }

    protected override SteinResFileType ResHolderType
    {
        get { return SteinResFileType.SimpleAsset; }
    }

    protected override SteinResLoaderType ResLoaderType
    {
        get { return SteinResLoaderType.WWW; }
    }

    public AudioClip clip
    {
        get
        {
            return MainRes as AudioClip;
        }
    }
}
