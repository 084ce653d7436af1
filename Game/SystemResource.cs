/*
 * System asset bundle resource loaded over WWW, with all behaviour inherited from the base.
 */
using UnityEngine;

public class SystemResource : ASteinResourceBase
{



    public SystemResource()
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
