/*
 * Reads the version list from a binary buffer through MessageBase instead of text. WWW and buffer
 * input share ParsVersion, a null WWW leaves the reader unchanged, and stream input is not
 * supported.
 */
using System;
using System.IO;

using UnityEngine;

public class BinVersionReader : AVersionReader
{
    public override void ParsVersionWWW(WWW www)
    {
        if (www == null)
        {
            return;
        }
        ParsVersion(www.bytes);
    }

    public override void ParsVersionBuffer(byte[] buffer)
    {
        ParsVersion(buffer);
    }

    public override void ParseVersionStream(Stream stream)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Layout: an int count, then for each entry a byte type, an int id, a UTF md5 string and a
    /// byte flag for useRaw. No version number is read, so the version array keeps its current
    /// values.
    /// </summary>
    public void ParsVersion(byte[] buffer)
    {
        MessageBase bin = new MessageBase();
        bin.setData(buffer);
        int count = bin.readInt();
        for (var i = 0; i < count; i++)
        {
            ResVersion resVersion = new ResVersion();
            resVersion.type = (SteinResType)bin.readByte();
            resVersion.id = bin.readInt();
            resVersion.md5 = bin.readUTF();
            resVersion.useRaw = bin.ReadByteBool();
            AddVersion(resVersion);
        }
    }
}
