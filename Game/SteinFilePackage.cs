/*
 * Keeps a set of named byte parts in memory and stores them together as one file. WritePackage
 * writes the part count, then for each part its key, its byte length and its bytes, and passes the
 * result through NoCompressionPacker, which copies it unchanged. ReadPackage reverses these steps
 * and rebuilds each part through CreatePart. SteinPackagePart holds a part's bytes in a
 * MemoryStream, which GetStream creates lazily or SetData replaces.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class AlbenorFilePackage : IDisposable
{
    protected System.Uri _absUri;
    protected Dictionary<string, SteinPackagePart> partsDic = new Dictionary<string, SteinPackagePart>();

    public System.Uri absUri { get { return _absUri; } }

    public void Open(string path)
    {
        using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            ReadPackage(fileStream);
        }
    }

    /// <summary>
    /// An unknown key throws KeyNotFoundException. Keys are the strings given to CreatePart or read
    /// from the file.
    /// </summary>
    public SteinPackagePart GetPart(string uri)
    {
        Debug.Log("GetPart[" + uri + "]");
        return partsDic[uri];
    }

    public void SetRootUri(string path)
    {
        _absUri = new System.Uri(path);
    }

    /// <summary>
    /// Part keys must be unique because Dictionary.Add throws on a duplicate, so reading a package
    /// into one that already holds any of its keys also throws.
    /// </summary>
    public SteinPackagePart CreatePart(System.Uri partUri)
    {
        SteinPackagePart packagePart = new SteinPackagePart(partUri.ToString());
        partsDic.Add(partUri.ToString(), packagePart);
        return packagePart;
    }

    public SteinPackagePart CreatePart(string relativePath)
    {
        SteinPackagePart packagePart = new SteinPackagePart(relativePath);
        partsDic.Add(relativePath, packagePart);
        return packagePart;
    }

    public void WritePackage(string filePath)
    {
        using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
        {
            StreamIOBuffer sioBuffer = new StreamIOBuffer();
            sioBuffer.InitAsSendMessage();
            sioBuffer.writeInt(partsDic.Count);
            Debug.Log("WritePackage parts num [" + partsDic.Count + "]");
            // Every part needs a stream, from GetStream or SetData, before this runs, and a part
            // without one throws here. ReadPackage does not depend on the order in which parts are
            // written.
            foreach (var item in partsDic)
            {
                sioBuffer.writeUTF(item.Key.ToString());
                byte[] data = item.Value.stream.ToArray();
                sioBuffer.writeInt(data.Length);
                sioBuffer.WriteBuffer(data);
            }
            // Compress reads from the current position, so the buffer is rewound after writing;
            // otherwise nothing would be copied.
            sioBuffer.InternalStream.Position = 0;
            NoCompressionPacker.Compress(sioBuffer.InternalStream, fileStream);
            Debug.Log("Compressed[" + sioBuffer.InternalStream.Length + "][" + fileStream.Length + "]");
            fileStream.Close();
            sioBuffer.Dispose();
        }
    }

    public void ReadPackage(Stream fileStream)
    {
        using (MemoryStream memStream = new MemoryStream())
        {
            // Decompress rewinds memStream, so SetData sees the data from its start.
            NoCompressionPacker.Decompress(fileStream, memStream);
            Debug.Log("ReadPackage [" + fileStream.Length + "][" + memStream.Length + "]");
            using (StreamIOBuffer sioBuffer = new StreamIOBuffer())
            {
                sioBuffer.SetData(memStream);
                int partsNum = sioBuffer.readInt();
                Debug.Log("parts num[" + partsNum + "]");
                for (int i = 0; i < partsNum; ++i)
                {
                    string pathKey = sioBuffer.readUTF();
                    int dataLength = sioBuffer.readInt();
                    byte[] buffer = new byte[dataLength];
                    sioBuffer.ReadBuffer(buffer);

                    SteinPackagePart part = CreatePart(pathKey);
                    part.SetData(buffer);
                }
                sioBuffer.Dispose();
            }
        }
    }


    /// <summary>
    /// Once partsDic is null, calls to CreatePart, GetPart or WritePackage throw
    /// NullReferenceException, and a second Dispose does nothing.
    /// </summary>
    public void Dispose()
    {
        if (partsDic != null)
        {
            foreach (SteinPackagePart part in partsDic.Values)
            {
                part.Dispose();
            }
            partsDic.Clear();
            partsDic = null;
        }
    }
}

public class SteinPackagePart : IDisposable
{
    public string ralitiveUri;
    public string relativePath;
    public MemoryStream stream;

    public SteinPackagePart(string uri)
    {
        ralitiveUri = uri;
    }

    /// <summary>
    /// Creates an expandable stream on the first call, and bytes written to it become the part that
    /// WritePackage saves.
    /// </summary>
    public System.IO.Stream GetStream()
    {
        if (stream == null) { stream = new System.IO.MemoryStream(); }
        return stream;
    }

    public byte[] GetBuffer()
    {
        stream.Position = 0;
        return stream.ToArray();
    }
    /// <summary>
    /// The new stream wraps the given array and cannot grow, so writes through GetStream past its
    /// length throw.
    /// </summary>
    public void SetData(byte[] buffer)
    {
        stream = new MemoryStream(buffer);
    }

    public void Close()
    {
        stream.Close();
    }

    public void Dispose()
    {
        if (stream != null)
        {
            stream.Dispose();
            stream.Close();
            stream = null;
        }
    }
}
