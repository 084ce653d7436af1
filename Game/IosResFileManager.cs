/*
 * Singleton of file helpers working on raw paths: it lists .unity3d files under a folder and
 * deletes, writes and reads whole files. Failures are caught and logged to the Unity console and
 * ASteinDebugerBase instead of being thrown, so callers learn of them only through return values
 * such as a null buffer from ReadFile. CreateFileAsync starts a write that AsyncWriteCallBack ends
 * and closes when it completes.
 */
using System;
using UnityEngine;
using System.IO;
using System.Text;

public class IosResFileManager
{
    #region 静态成员 and 属性
    private static IosResFileManager _instance;

    #endregion 静态成员 and 属性

    #region ctor

    /// <summary>
    /// The constructor is public, so instances other than the one from GetInstance can also be
    /// made.
    /// </summary>
    public IosResFileManager( )
    {
    }

    #endregion ctor

    #region 公共方法 (InstanceMethods)

    public static IosResFileManager GetInstance( )
    {
        if( _instance == null )
        {
            _instance = new IosResFileManager( );
        }

        return _instance;
    }
	
	/// <summary>
	/// Logs all matched files, one per line, as a single message to both logs.
	/// </summary>
	public void PrintStreamingAssets(string path)
	{
		string[] fileList = SteinFileUtils.GetFiles(path, "*.unity3d");
		StringBuilder sb = new StringBuilder();
		foreach(string file in fileList)
		{
			sb.AppendLine(file);
		}
		Debug.Log(sb.ToString());
		ASteinDebugerBase.Log(sb.ToString());
	}

    public void RemoveFile( string path )
    {
        // A missing file is skipped silently; only a failed delete is logged.
        if( File.Exists( path ) )
        {
            try
            {
                File.Delete( path );
            }
            catch( Exception ex )
            {
                Debug.LogError( ex.ToString( ) );
				ASteinDebugerBase.Log(ex.ToString());
            }
        }
    }

    public void CreateFile(string path , byte[] fileContent )
    {
        Debug.Log("CreateFile :" + path);
        ASteinDebugerBase.Log("Create File [" + path + "]");
        // An existing file is left as it is: its content is not replaced and nothing is logged
        // beyond the create message above.
        if( File.Exists( path ) )
        {
            return;
        }

        try
        {
            // OpenOrCreate only ever creates here, because existing files returned above.
            FileStream writeStream = new FileStream( path , FileMode.OpenOrCreate , FileAccess.ReadWrite );
            writeStream.Write( fileContent , 0 , fileContent.Length );
            writeStream.Dispose( );
            writeStream.Close( );
        }
        catch( Exception ex )
        {
            Debug.LogError( ex.ToString( ) );
            ASteinDebugerBase.Log(ex.ToString());
        }
    }


    public void CreateFileAsync(string path, byte[] fileContent)
    {
        try
        {
            Debug.Log("CreateFileAsync :" + path);
            ASteinDebugerBase.Log("Create File [" + path + "]"); 
            // FileMode.Create truncates an existing file, unlike CreateFile, which skips it.
            FileStream writeStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
            // The stream is passed as the async state so the callback can end the write and close
            // it. This method returns before the data is written.
            IAsyncResult insParam = writeStream.BeginWrite(fileContent, 0, fileContent.Length, new AsyncCallback(AsyncWriteCallBack), writeStream);
        }
        catch (Exception ex)
        {
            ASteinDebugerBase.Log(ex.ToString());
            Debug.LogError(ex.ToString());
        }
    }

    public void AsyncWriteCallBack(IAsyncResult ar)
    {
        FileStream writeStream = ar.AsyncState as FileStream;
        // EndWrite rethrows any write error here, in the callback, outside the try block above.
        writeStream.EndWrite(ar);

        writeStream.Dispose();
        writeStream.Close();

        Debug.Log("AsyncWriteCallBack COmplete");
    }

    public byte[] ReadFile(string path)
    {
        // Stays null when opening or reading fails, and is returned that way.
        byte[] buff = null;
        try
        {
            FileStream readStrem = new FileStream(path, FileMode.Open, FileAccess.Read);
            // The buffer is sized from the stream length, and the whole length is read in one
            // call.
            buff = new byte[readStrem.Length];
            readStrem.Read(buff, 0, (int)readStrem.Length);
            readStrem.Dispose();
            readStrem.Close();

            return buff;

        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());

            return buff;
        }
    }
    #endregion 公共方法 (InstanceMethods)
}
