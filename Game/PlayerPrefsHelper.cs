/*
 * Limits saving and reading of stored strings to a fixed set of keys and passes them on to
 * SteinPlayerPrefs, which keeps them in one file. StartUp fills the key map and loads that store.
 * Until StartUp runs, the map is empty, so SaveRaw and ReadRaw reject every key with a warning.
 * Messages are stored as the hex text of a HexStrMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerPrefsHelper
{
    protected enum SteinPrefType
    {
        UserData,
        TeamData,
    }

    protected static bool _inited = false;
    protected static Dictionary<SteinPrefType, string> _keyMap = new Dictionary<SteinPrefType, string>();

    /// <summary>
    /// Must run only once, because a second call adds the same enum keys again and Dictionary.Add
    /// throws.
    /// </summary>
    public static void StartUp()
    {
        _keyMap.Add(SteinPrefType.UserData, "USER_DATA");
        _keyMap.Add(SteinPrefType.TeamData, "RoleTeamData");
        SteinPlayerPrefs.TryInit();
        _inited = true;
    }

    public static void SaveMessage(string key, HexStrMessage message)
    {
        string dataStr = message.ToHexString();
        SaveRaw(key, dataStr);
    }

    /// <summary>
    /// Unlike ReadRaw, this does not check the key against the map. An absent key or a stored empty
    /// string gives null, and text that SetData cannot parse is logged and also gives null.
    /// </summary>
    public static MessageBase ReadMessage(string messageKey)
    {
        string prefRawStr = SteinPlayerPrefs.GetString(messageKey);
        if (string.IsNullOrEmpty(prefRawStr)) { return null; }
        HexStrMessage message = new HexStrMessage();
        try
        {
            message.SetData(prefRawStr);
        }
        catch (System.Exception exception)
        {
            Debug.LogError(exception.ToString());
            return null;
        }
        return message;
    }

    public static void SaveRaw(string key, string value)
    {
        if (KeyValid(key))
        {
            SteinPlayerPrefs.SetString(key, value);
        }
    }

    public static string ReadRaw(string key)
    {
        if (KeyValid(key))
        {
            return SteinPlayerPrefs.GetString(key);
        }
        return string.Empty;
    }

    public static void Delete(string key)
    {
        SteinPlayerPrefs.DeleteKey(key);
    }

    /// <summary>
    /// Removes only the mapped keys. Each Delete goes through SteinPlayerPrefs.DeleteKey, which
    /// rewrites the whole file, so this writes the file once per key.
    /// </summary>
    public static void DeleteAll()
    {
        foreach (string keyTemp in _keyMap.Values)
        {
            Delete(keyTemp);
        }
    }

    /// <summary>
    /// Checks against the stored key strings, which are the map's values such as "USER_DATA", not
    /// the enum names.
    /// </summary>
    protected static bool KeyValid(string key)
    {
        if (_keyMap.ContainsValue(key))
        {
            return true;
        }
        Debug.LogWarning("SteinPrefType Key[" + key + "] Invalid");
        return false;
    }

    protected static bool KeyValid(SteinPrefType keyType)
    {
        if (_keyMap.ContainsKey(keyType))
        {
            return true;
        }
        Debug.LogWarning("SteinPrefType[" + keyType + "] Invalid");
        return false;
    }
    protected static string TypeToKey(SteinPrefType keyType)
    {
        if (KeyValid(keyType))
        {
            return _keyMap[keyType];
        }
        return string.Empty;
    }

}
