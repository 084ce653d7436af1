using UnityEngine;

/// <summary>
/// Simple demonstration of a some Path
/// </summary>
public class iTweenPlayTransformPath : MonoBehaviour
{
    public bool playOnAwake = false; //是否自动播放
    public bool orientToPath = false;//面向移动方向
    public bool isLoacl = false;
    public float speed = 0.0f;
    public float time = 0.0f;
    public iTween.LoopType loopType = iTween.LoopType.none;
    public iTween.EaseType easeType;   //移动类型

    /// <summary>
    /// Must be assigned before PlayPath runs; its transform is handed to iTween as pathparent along
    /// with the node transforms.
    /// </summary>
    public iTweenTransformPath path;

    void Awake()
    {
        if (playOnAwake)
        {
           PlayPath();
        }

    }


    public void PlayPath()
    {
        // Any positive speed wins and time is ignored. With speed zero or below, time sets the
        // duration instead; for example, speed 0 and time 3 runs the path in three seconds.
        if (speed > 0.0f)
            PlayPathBySpeed(path.nodes.ToArray(), orientToPath, isLoacl, speed, loopType, path.transform);
        else
        {
            PlayPathByTime(path.nodes.ToArray(), orientToPath, isLoacl, time, loopType, path.transform);
        }
    }

    /// <summary>
    /// 按照速度运动
    /// </summary>
    /// <param name="path"></param>
    /// <param name="orienttopath"></param>
    /// <param name="isLocal"></param>
    /// <param name="speed"></param>
    /// <param name="loopType"></param>
    /// <param name="pathParent"></param>
    public void PlayPathBySpeed(Transform[] path, bool orienttopath, bool isLocal, float speed, iTween.LoopType loopType, Transform pathParent)
    {
        // easeType comes from the field, not a parameter, so both play methods always use the
        // inspector ease.
        iTween.MoveTo(gameObject, iTween.Hash(
            "path", path,
            "movetopath", false, //是否立即移动到path开始
            "orienttopath", orienttopath,
            "islocal", isLocal,
            "speed", speed,
            "looptype", loopType, //none loop pingPong
            "easetype", easeType, 
            "pathparent",pathParent
            ));
    }

    /// <summary>
    /// 按照时间运动
    /// </summary>
    /// <param name="path"></param>
    /// <param name="orienttopath"></param>
    /// <param name="isLocal"></param>
    /// <param name="time"></param>
    /// <param name="loopType"></param>
    /// <param name="pathParent"></param>
    public void PlayPathByTime(Transform[] path, bool orienttopath, bool isLocal, float time, iTween.LoopType loopType, Transform pathParent)
    {
        iTween.MoveTo(gameObject, iTween.Hash(
            "path", path,
            "movetopath", false, //是否立即移动到path开始
            "orienttopath", orienttopath,
            "islocal", isLocal,
            "time", time,
            "looptype", loopType, //none loop pingPong
            "easetype", easeType,
            "pathparent",pathParent
            ));
    }

}
