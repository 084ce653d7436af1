/*
 * Parses the text version format. The first field is the five-part version number, followed by
 * records of four fields: type, id, md5 and raw flag. Commas and semicolons both count as
 * separators. WWW, UTF-8 buffer and stream input all go to ParseVersionString, and null or empty
 * input leaves the reader unchanged.
 */
using System;
using System.IO;
using System.Text;

using UnityEngine;

public class TextVersionFileReader : AVersionReader
{
    public override void ParsVersionWWW(WWW www)
    {
        if (www == null)
        {
            return;
        }

        ParseVersionString(www.text);
    }

    public override void ParsVersionBuffer(byte[] buffer)
    {
        if (buffer == null)
        {
            return;
        }
        ParseVersionString(Encoding.UTF8.GetString(buffer, 0, buffer.Length));
    }

    public override void ParseVersionStream(Stream stream)
    {
        using (StreamReader sr = new StreamReader(stream))
        {
            ParseVersionString(sr.ReadToEnd());
        }
    }

    public void ParseVersionString(string infoStr)
    {
        if (string.IsNullOrEmpty(infoStr))
        {
            return;
        }
        // For example, "1.2.0.3.7;3,42,abc,1;" splits into ["1.2.0.3.7","3","42","abc","1"]. That
        // gives version 1.2.0.3.7 and one entry with type 3, id 42, md5 abc and useRaw true.
        string[] arr = infoStr.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);

        ParseVersionNum(arr[0]);

        // Steps four fields at a time from index 1, so the fields after the version must form
        // whole records.
        for (int i = 1; i < arr.Length; i += 4)
        {
            ResVersion resVersion = new ResVersion();
            resVersion.type = (SteinResType)(int.Parse(arr[i]));
            resVersion.id = int.Parse(arr[i + 1]);
            resVersion.md5 = arr[i + 2];
            resVersion.useRaw = arr[i + 3] == "1";
            AddVersion(resVersion);
        }
    }
}
