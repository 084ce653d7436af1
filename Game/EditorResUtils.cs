/*
 * Editor path provider: update storage sits under the configured local path in the IOS folder, and
 * player documents sit under Unity's persistent data path.
 */
using UnityEngine;

public class EditorResUtils :ResUrlUtilBase
{
    public EditorResUtils() : base()
    {

    }

    /// <summary>
    /// SERVER_RES_PLATFORM_IOS ends in '/', so relative paths can be appended directly.
    /// </summary>
    public override string UpdateResStoragePathRoot
    {
        get
        {
            return SteinResourceConfiger.GetInstance().localResPath + SteinResourceCommon.SERVER_RES_PLATFORM_IOS;
        }
    }

    public override string PlayerDocPathRoot
    {
        get
        {
            return Application.persistentDataPath;
        }
    }
}
