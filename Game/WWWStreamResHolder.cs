/*
 * Holds a readable Stream as the main resource. A FileStream is kept as given, and a finished WWW
 * is wrapped in a MemoryStream over its bytes, so callers read both the same way. Named and typed
 * loads throw, LoadAll returns the stream as its only item, and Release disposes and clears it.
 */
using UnityEngine;
using System;
using System.IO;

public class WWWStreamResHolder : IResourceHolder
{
    #region Fields

    protected Stream _fileStream;


    #endregion

    #region Ctor

    public WWWStreamResHolder()
    {
    }

    #endregion

    #region Properties

    public Stream RawFileStream
    {
        get { return _fileStream; }
    }

    public object MainRes
    {
        get { return _fileStream; }
    }

    #endregion



    #region Methods

    public object Load(string resName)
    {
        throw new NotImplementedException();
    }

    public object Load(string resName, System.Type resType)
    {
        throw new NotImplementedException();
    }
    public object[] LoadAll()
    {
        return new object[]{_fileStream};
    }

    public object[] LoadAll(System.Type resType)
    {
        throw new NotImplementedException();
    }

    public void Release()
    {
        if (_fileStream != null)
        {
            _fileStream.Dispose();
            _fileStream.Close();
            _fileStream = null;
        }
    }

    public void Unload()
    {
    }

    public void SetResource(object resource)
    {
        if (resource is FileStream)
        {
            _fileStream = resource as FileStream;
        }
        else if (resource is WWW)
        {
            // The downloaded bytes are exposed through a MemoryStream.
            _fileStream = new MemoryStream((resource as WWW).bytes);
        }
        else
        {
            // Any other type is logged and the previous stream is kept.
            Debug.LogError("RawFileStreamResHolder SetResource ERROR [" + resource + "]");

        }
    }


    #endregion
}
