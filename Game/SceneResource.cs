/*
 * Scene asset bundle resource loaded over WWW, built on the assembling resource base.
 */
using UnityEngine;

public class SceneResource : AAssembleResourceBase
{


    public SceneResource()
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
