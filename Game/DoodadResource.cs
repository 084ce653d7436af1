/*
 * Doodad asset bundle resource loaded over WWW, with a debug dump of its pending ready callbacks.
 */
using System;
using UnityEngine;

public class DoodadResource : AAssembleResourceBase
{


    public DoodadResource()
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
    /// Builds a text with the number of callbacks still pending and each callback's target and
    /// hash; the text is logged as an error only when the type is Doodad.
    /// </summary>
    public override void PrintResReadyEvent()
    {
        base.PrintResReadyEvent();
        if (ResReadyEvent != null)
        {
            string data = string.Empty;
            data = data + "[" + _resId + "][" + _resType + "]ResReadyEvent.GetInvocationList().Length" + "[" + ResReadyEvent.GetInvocationList().Length + "]\n";
            foreach (Delegate del in ResReadyEvent.GetInvocationList())
            {
                data = data + del.Target.ToString() + " Hash[" + del.Target.GetHashCode() + "]\n";

            }
            if (_resType == SteinResType.Doodad)
            {
                Debug.LogError(data);
            }
        }


    }
}
