/*
 * Static facade over one ResUrlUtilBase chosen at startup. SetUrlUtil must be called before any
 * other member, since each instance-backed member reads _util directly. The two relative-path
 * helpers call the static base methods and do not need it.
 */
using UnityEngine;

public class SteinResUrlUtils
{
    static private ResUrlUtilBase _util;

    public SteinResUrlUtils()
    {
    }

    /// <summary>
    /// Replaces the provider; later calls use the new one.
    /// </summary>
    public static void SetUrlUtil(ResUrlUtilBase util)
    {
        _util = util;
    }

    static public string UpdateResStorePathRoot
    {
        get { return _util.UpdateResStoragePathRoot; }
    }

    static public string InpackagePathRoot
    {
        get
        {
            return _util.InpackagePathRoot;
        }
    }

    static public string RemotePathRoot
    {
        get
        {
            return _util.RemotePathRoot;
        }
    }

    static public string UpdatePackagePath
    {
        get
        {
            return _util.UpdatePackagePath;
        }
    }

    static public string PlayerDocPathRoot
    {
        get
        {
            return _util.PlayerDocPathRoot;
        }
    }


    static public string GetResUrl(SteinResType type, int id)
    {
        return _util.GetResUrl(type, id);
    }

    static public string GetUpdateResStorePath(SteinResType type, int id)
    {
        return _util.GetUpdateResStorePath(type, id);
    }

    static public string GetUpdateResStoreTypePath(SteinResType type)
    {
        return _util.GetUpdateResStoreTypePath(type);
    }

    static public string GetResRelativePath(SteinResType type, int id)
    {
        return ResUrlUtilBase.GetResRelativePath(type, id);
    }


    static public string GetResTypePath(SteinResType type)
    {
        return ResUrlUtilBase.GetResTypePath(type);
    }

}
