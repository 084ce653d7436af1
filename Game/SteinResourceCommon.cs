/*
 * String constants for building resource paths: URL heads, per-platform server folders and the
 * trailing separator. Each folder constant ends with '/' so a relative path can be appended to it.
 */
using UnityEngine;

public class SteinResourceCommon
{
    public const string UrlFileHead = "file://";
    public const string HttpHead = "http://";

    public const string Environment_MEDIA_MOUNTED = "mounted";

    public const string SERVER_RES_PLATFORM_EDITOR = "EDITOR/";

    public const string SERVER_RES_PLATFORM_IOS = "IOS/";

    public const string SERVER_RES_PLATFORM_ANDROID = "ANDROID/";

    public const string LOCAL_RAW_RES_PATH_END = "/";


    public SteinResourceCommon()
    {
    }
}
