/*
 * iOS path provider: update storage and player documents both live in Unity's persistent data path
 * with a trailing slash; all other paths come from ResUrlUtilBase.
 */
using UnityEngine;

public class IOSResUtils : ResUrlUtilBase
{
    public IOSResUtils() : base()
    {

    }

    public override string UpdateResStoragePathRoot
    {
        get
        {
            return Application.persistentDataPath+SteinResourceCommon.LOCAL_RAW_RES_PATH_END;
        }
    }

    public override string PlayerDocPathRoot
    {
        get
        {
            return Application.persistentDataPath + SteinResourceCommon.LOCAL_RAW_RES_PATH_END;
        }
    }

}
