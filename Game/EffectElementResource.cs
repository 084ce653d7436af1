/*
 * Effect element asset bundle resource loaded over WWW; it returns false from
 * ReleaseHolderAfterLoad, a switch defined by AAssembleResourceBase.
 */
using UnityEngine;

public class EffectElementResource : AAssembleResourceBase
{

    public EffectElementResource()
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

    protected override bool ReleaseHolderAfterLoad
    {
        get
        {
            return false;
        }
    }
}
