/*
 * Client data loaded over WWW into a memory-stream holder and exposed as a Stream.
 */
using UnityEngine;
using System.IO;


/// <summary>
/// 客户端数据
/// </summary>
public class ClientDataResource : ASteinResourceBase {

    public ClientDataResource()
    {

    }


    protected override SteinResFileType ResHolderType
    {
        get { return SteinResFileType.MemStream; }
    }

    protected override SteinResLoaderType ResLoaderType
    {
        get { return SteinResLoaderType.WWW; }
    }

    /// <summary>
    /// Casts the current holder to WWWStreamResHolder, the holder GetResHolder builds for
    /// MemStream.
    /// </summary>
    public Stream RawFileStream
    {
        get
        {
            WWWStreamResHolder holder = _resHolder as WWWStreamResHolder;
            return holder.RawFileStream;
        }
    }


  
    /// <summary>
    /// Unlike the base, this stores the result and notifies callbacks without removing or releasing
    /// the loader.
    /// </summary>
    protected override void OnResLoaderComplete(object param)
    {
        ResHolder.SetResource(param);

        _ready = true;

        InvokeResReadyEvent();
    }

    protected override void OnResLoaderError(object param)
    {
        _ready = false;

        InvokeResReadyEvent();
    }
}
