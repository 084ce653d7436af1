/*
 * Builds resource locations from a type and an id. Static tables map each type to a folder and a
 * file extension, giving relative paths such as Mesh/12.unity3d. Subclasses supply the
 * update-storage and player-document roots and may override the in-package root. GetResUrl uses
 * SteinResVersionManager to choose between the in-package copy and the downloaded update copy, and
 * the remote URLs pick a server folder by platform.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ResUrlUtilBase
{
    /// <summary>
    /// GetResRelativePath reads both maps for the same type, so the two maps share their keys.
    /// </summary>
    protected static Dictionary<SteinResType, string> typePathMap;
    protected static Dictionary<SteinResType, string> typePostFixMap;

    static ResUrlUtilBase()
    {
        typePathMap = new Dictionary<SteinResType, string>() {
            {SteinResType.Scene,"Scene/"},{SteinResType.Doodad,"Doodad/"},
            {SteinResType.Mesh,"Mesh/"},{SteinResType.Texture,"Texture/"},
            {SteinResType.UI,"UIRes/"},{SteinResType.System,"System/"},
            {SteinResType.Image,"Image/"},{SteinResType.Prefab,"Prefab/"},
            {SteinResType.UnitySprite,"UnitySprite/"},{SteinResType.ClientData,"ClientData/"},
            {SteinResType.Sound,"Sound/"},{SteinResType.Effect,"Effect/"},
            {SteinResType.EffectElement,"EffectElement/"}
        };
        // ClientData is the only type stored as .xml; every other type is a .unity3d bundle.
        typePostFixMap = new Dictionary<SteinResType, string>() {
            {SteinResType.Scene,".unity3d"},{SteinResType.Doodad,".unity3d"},
            {SteinResType.Mesh,".unity3d"},{SteinResType.Texture,".unity3d"},
            {SteinResType.UI,".unity3d"},{SteinResType.System,".unity3d"},
            {SteinResType.Image,".unity3d"},{SteinResType.Prefab,".unity3d"},
            {SteinResType.UnitySprite,".unity3d"},{SteinResType.ClientData,".xml"},
            {SteinResType.Sound,".unity3d"},{SteinResType.Effect,".unity3d"},
            {SteinResType.EffectElement,".unity3d"}
        };
    }

    public virtual string GetResUrl(SteinResType type, int id)
    {
        if (SteinResVersionManager.IsRawRes(type, id))
        {
            return GetInpackageResUrl(type, id);
        }
        return GetUpdateResStoreUrl(type, id);
    }

    public virtual string GetInpackageResUrl(SteinResType type, int id)
    {
        return InpackagePathRoot + GetResRelativePath(type, id);
    }

    public virtual string GetUpdateResStorePath(SteinResType type, int id)
    {
        return UpdateResStoragePathRoot + GetResRelativePath(type, id);
    }

    public virtual string GetUpdateResStoreUrl(SteinResType type, int id)
    {
        return SteinResourceCommon.UrlFileHead + GetUpdateResStorePath(type, id);
    }

    public virtual string GetUpdateResStoreTypePath(SteinResType type)
    {
        return UpdateResStoragePathRoot + GetResTypePath(type);
    }


    public virtual string GetRemoteResPath(SteinResType type, int id)
    {
        return RemotePathRoot + GetResRelativePath(type, id);
    }

    /// <summary>
    /// Any platform other than iPhone and Android, the editor included, uses the IOS server folder.
    /// </summary>
    public virtual string RemotePathRoot
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    return SteinResourceCommon.HttpHead + SteinResourceConfiger.GetInstance().remoteResPath + SteinResourceCommon.SERVER_RES_PLATFORM_IOS;
                case RuntimePlatform.Android:
                    return SteinResourceCommon.HttpHead + SteinResourceConfiger.GetInstance().remoteResPath + SteinResourceCommon.SERVER_RES_PLATFORM_ANDROID;
                default:
                    return SteinResourceCommon.HttpHead + SteinResourceConfiger.GetInstance().remoteResPath + SteinResourceCommon.SERVER_RES_PLATFORM_IOS;

            }
        }
    }


    /// <summary>
    /// Same platform choice as RemotePathRoot, but based on the configured update package path.
    /// </summary>
    public virtual string UpdatePackagePath
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    return SteinResourceCommon.HttpHead + SteinResourceConfiger.GetInstance().updatePackagePath + SteinResourceCommon.SERVER_RES_PLATFORM_IOS;
                case RuntimePlatform.Android:
                    return SteinResourceCommon.HttpHead + SteinResourceConfiger.GetInstance().updatePackagePath + SteinResourceCommon.SERVER_RES_PLATFORM_ANDROID;
                default:
                    return SteinResourceCommon.HttpHead + SteinResourceConfiger.GetInstance().updatePackagePath + SteinResourceCommon.SERVER_RES_PLATFORM_IOS;
            }
        }
    }

    public abstract string UpdateResStoragePathRoot
    {
        get;
    }

    /// <summary>
    /// Returns null when DefaultLoaderType has no case here.
    /// </summary>
    public virtual string InpackagePathRoot
    {
        get
        {
            string _inpackagePathRoot = null;
            switch (SteinResourceConfiger.GetInstance().DefaultLoaderType)
            {
                case SteinResLoadingType.Local:
                    _inpackagePathRoot = SteinResourceCommon.UrlFileHead + SteinResourceConfiger.GetInstance().localResPath;
                    break;
                case SteinResLoadingType.Http:
                    _inpackagePathRoot = SteinResourceCommon.HttpHead + SteinResourceConfiger.GetInstance().remoteResPath;
                    break;
                case SteinResLoadingType.StreamAssets:
                    _inpackagePathRoot = SteinResourceCommon.UrlFileHead + Application.streamingAssetsPath + SteinResourceCommon.LOCAL_RAW_RES_PATH_END;
                    break;
            }
            return _inpackagePathRoot;
        }
    }



    public abstract string PlayerDocPathRoot
    {
        get;
    }


    /// <summary>
    /// Returns only the folder part, e.g. Texture/; an unknown type logs a warning and returns
    /// null, the value TryGetValue leaves in the out string.
    /// </summary>
    public static string GetResTypePath(SteinResType type)
    {
        string postFix = string.Empty;
        if (!typePathMap.TryGetValue(type, out postFix))
        {
            Debug.LogWarning("Trying to get UNKNOWN respath [" + type + "]");
        }
        return postFix;
    }

    /// <summary>
    /// Joins the folder, the id and the extension, e.g. (ClientData, 3) gives ClientData/3.xml.
    /// </summary>
    public static string GetResRelativePath(SteinResType type, int id)
    {
        string path = string.Empty;
        if (!typePathMap.TryGetValue(type, out path))
        {
            Debug.LogWarning("Trying to get UNKNOWN respath [" + type + "]");
        }
        return path + id + typePostFixMap[type];
    }

}
