/*
 * UI asset bundle resource loaded over WWW; its completion and Release overrides only call the
 * base versions.
 */
using UnityEngine;

public class UIResource : ASteinResourceBase
{



    public UIResource()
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

    protected override void OnResLoaderComplete(object param)
    {
        base.OnResLoaderComplete(param);

    }

    public override void Release()
    {


        base.Release();
    }
}
