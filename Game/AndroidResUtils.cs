/*
 * Android path provider. The constructor reads the external storage root, package name, version
 * code and APK path through Android Java calls, and the overrides build the in-package,
 * update-storage and player-document roots from them. When useObb is on, resource types outside
 * the in-package list are read from the main expansion file instead of the package.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidResUtils : ResUrlUtilBase
{
    /// <summary>
    /// Types that stay inside the package even when expansion files are in use.
    /// </summary>
    protected List<SteinResType> inpackageResType = new List<SteinResType>(){SteinResType.System,SteinResType.UI,
        SteinResType.ClientData,SteinResType.Sound};

    private string _externalStoragePathRoot;
    private string _packageName;
    private int _versionCode;
    private string _packageResourcePath;

    /// <summary>
    /// If external storage is not mounted, the constructor returns early, so the package name,
    /// version code and APK path are never read and keep their default values.
    /// </summary>
    public AndroidResUtils()
    {
        const string Environment_MEDIA_MOUNTED = "mounted";
        using (AndroidJavaClass environment = new AndroidJavaClass("android.os.Environment"))
        {
            string state = environment.CallStatic<string>("getExternalStorageState");
            if (state != Environment_MEDIA_MOUNTED)
            {
                Debug.LogWarning("getExternalStorageState is not mounted");
                return;
            }
            using (AndroidJavaObject file = environment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
            {
                _externalStoragePathRoot = file.Call<string>("getPath");
            }
        }

        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            _packageName = activity.Call<String>("getPackageName");
            AndroidJavaObject packageInfo = activity.Call<AndroidJavaObject>("getPackageManager")
                .Call<AndroidJavaObject>("getPackageInfo", _packageName, 0);
            _versionCode = packageInfo.Get<int>("versionCode");

            AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
            _packageResourcePath = context.Call<String>("getPackageResourcePath");
        }
    }

    /// <summary>
    /// Same as the base except for StreamAssets, which uses a jar:file URL into the APK's assets
    /// folder built from getPackageResourcePath. A loader type with no case returns null.
    /// </summary>
    public override string InpackagePathRoot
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
                    _inpackagePathRoot = string.Format("jar:file://{0}!/assets", _packageResourcePath) + SteinResourceCommon.LOCAL_RAW_RES_PATH_END;
                    break;
            }
            return _inpackagePathRoot;
        }
    }

    /// <summary>
    /// Example: with root /storage/emulated/0 and package com.example.game this gives
    /// /storage/emulated/0/Android/data/com.example.game/files/.
    /// </summary>
    public override string UpdateResStoragePathRoot
    {
        get
        {
            return string.Format("{0}/Android/data/{1}/files", _externalStoragePathRoot, _packageName) + SteinResourceCommon.LOCAL_RAW_RES_PATH_END;
        }
    }

    /// <summary>
    /// Points to the same folder as the update storage root.
    /// </summary>
    public override string PlayerDocPathRoot
    {
        get
        {
            return string.Format("{0}/Android/data/{1}/files", _externalStoragePathRoot, _packageName) + SteinResourceCommon.LOCAL_RAW_RES_PATH_END;
        }
    }

    public override string GetInpackageResUrl(SteinResType type, int id)
    {
        if (SteinGameConfiger.GetInstance().useObb)
        {
            if (inpackageResType.Contains(type))
            {
                return base.GetInpackageResUrl(type, id);
            }
            return "jar:file://" + GetMainObbPathRoot() + ResUrlUtilBase.GetResRelativePath(type, id);
        }
        return base.GetInpackageResUrl(type, id);
    }

    /// <summary>
    /// The file name embeds the version code and package name, e.g. main.12.com.example.game.obb;
    /// the '!' separates the archive path from the entry path in the jar URL.
    /// </summary>
    private string GetMainObbPathRoot()
    {
        return string.Format("{0}/{1}/{2}/main.{3}.{4}.obb", _externalStoragePathRoot, "Android/obb", _packageName,
            _versionCode, _packageName) + "!" + SteinResourceCommon.LOCAL_RAW_RES_PATH_END;
    }

    private string GetPatchObbPathRoot()
    {
        return string.Format("{0}/{1}/{2}/patch.{3}.{4}.obb", _externalStoragePathRoot, "Android/obb", _packageName,
            _versionCode, _packageName) + "!" + SteinResourceCommon.LOCAL_RAW_RES_PATH_END;


    }

}
