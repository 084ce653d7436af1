/*
 * Keeps string key/value pairs in a static dictionary backed by the file PlayerConfig under
 * SteinResUrlUtils.PlayerDocPathRoot. The file holds the hex text of a HexStrMessage: a count
 * followed by key and value pairs. Every public call first loads the file once through TryInit,
 * and every set or delete rewrites the whole file.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;

public class SteinPlayerPrefs
{
    protected static Dictionary<string, string> dataDic = new Dictionary<string, string>();
    protected static bool _inited = false;
    public static void TryInit()
    {
        // Loads at most once per run, and a missing or empty file leaves the dictionary empty. If
        // the file repeats a key, Add throws before _inited is set, so the next call tries again
        // after clearing.
        if (_inited) { return; }
        if (File.Exists(SteinResUrlUtils.PlayerDocPathRoot + "/PlayerConfig"))
        {
            string dataStr = SteinFileUtils.ReadStringFromFile(SteinResUrlUtils.PlayerDocPathRoot + "/PlayerConfig");
            if (!string.IsNullOrEmpty(dataStr))
            {
                HexStrMessage message = new HexStrMessage();
                message.SetData(dataStr);
                dataDic.Clear();
                int count = message.readInt();
                for (int i = 0; i < count; ++i)
                {
                    dataDic.Add(message.readUTF(), message.readUTF());
                }
            }
        }
        _inited = true;
    }
    protected static void InternalSave()
    {
        HexStrMessage message = new HexStrMessage();
        message.InitAsSendMessage();
        message.writeInt(dataDic.Count);
        foreach (var data in dataDic)
        {
            message.writeUTF(data.Key);
            message.writeUTF(data.Value);
        }
        SteinFileUtils.EnsurePath(SteinResUrlUtils.PlayerDocPathRoot);
        SteinFileUtils.WriteStringToFile(SteinResUrlUtils.PlayerDocPathRoot + "/PlayerConfig", message.ToHexString());
    }
    /// <summary>
    /// An absent key returns null, not an empty string.
    /// </summary>
    public static string GetString(string key)
    {
        TryInit();
        if (dataDic.ContainsKey(key)) { return dataDic[key]; }
        return null;
    }
    /// <summary>
    /// Calls TryInit first, so the file contents are loaded before the set.
    /// </summary>
    public static void SetString(string key, string value)
    {
        TryInit();
        if (dataDic.ContainsKey(key)) { dataDic[key] = value; }
        else { dataDic.Add(key, value); }
        InternalSave();
    }
    /// <summary>
    /// The file is rewritten even when the key was absent.
    /// </summary>
    public static void DeleteKey(string key)
    {
        TryInit();
        if (dataDic.ContainsKey(key)) { dataDic.Remove(key); }
        InternalSave();
    }


}
