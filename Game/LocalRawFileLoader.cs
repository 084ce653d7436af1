/*
 * Loader that opens a local file as a FileStream synchronously. StartLoadImpl either raises
 * Complete with the open stream, or records and logs the exception and raises Error, so Update has
 * nothing left to do. The stream stays open until Release closes it.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Stein file stream loader.
/// </summary>

public class LocalRawFileLoader : ASteinResLoaderBase
{
    #region Fields

    FileStream _fileStream;
    string _error;


    #endregion

    #region Ctor

    public LocalRawFileLoader()
    {
    }

    #endregion

    #region Methods

    internal override bool StartLoadImpl()
    {

        try
        {
            _fileStream = new FileStream(this.url, FileMode.Open, FileAccess.Read);
            // Complete is raised inside StartLoadImpl, so listeners see it before the Start event
            // raised by StartLoad.
            InvokeOnLoaderEvent(AlbenorLoaderEventType.Complete, _fileStream);
            return true;
        }
        catch (Exception ex)
        {
            _error = ex.ToString();
            Debug.LogError(ex.ToString());
            InvokeOnLoaderEvent(AlbenorLoaderEventType.Error, _fileStream);
            // Returning false keeps StartLoad from raising Start.
            return false;
        }
    }

    internal override void Update()
    {
    }

    #endregion


    #region Properties

    public override string url
    {
        get
        {
            return base.url;
        }
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                this._url = string.Empty;
            }
            else
            {
                this._url = value.Remove(0, "file://".Length);
            }
        }
    }

    public override string Error
    {
        get
        {
            return _error;
        }
    }
    #endregion

    public override void Release()
    {
        base.Release();
        if (_fileStream != null)
        {
            _fileStream.Close();
            _fileStream.Dispose();
            _fileStream = null;
        }
    }
}
