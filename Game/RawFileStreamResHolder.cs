/*
 * Holds a FileStream handed over by a loader and exposes it as the main resource and as the only
 * item of LoadAll. Named and typed loads throw NotImplementedException. Release disposes the
 * stream and clears it. SetResource logs an error and keeps the previous stream when given
 * anything other than a FileStream.
 */
using UnityEngine;
using System;
using System.IO;

public class RawFileStreamResHolder : IResourceHolder
{
    protected FileStream _fileStream;
    
    public RawFileStreamResHolder()
    {
    }

    public FileStream RawFileStream
    {
        get { return _fileStream; }
    }

    #region IResourceHolder Members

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
        // Returns a one-item array even when no stream is set, in which case the item is null.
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
        else 
        {
            Debug.LogError("RawFileStreamResHolder SetResource ERROR [" + resource + "]");
        }
    }

    public object MainRes
    {
        get { return _fileStream; }
    }

    #endregion
}
