/*
 * Moves its GameObject along a path with iTween. When playOnAwake is set, Awake starts at once and
 * takes its nodes either from an iTweenPath on the same object or from the path that
 * iTweenPath.GetPath finds by name. Every PlayPath overload ends in the one that passes the
 * points, orientation, local-space flag, speed, loop and ease to iTween.MoveTo.
 */
using UnityEngine;

/// <summary>
/// Simple demonstration of a some Path
/// </summary>
public class iTweenPlayPath : MonoBehaviour
{
    public bool playOnAwake = false;
    public bool playSelfPath;   //是否播放本地路径

    /// <summary>
    /// Path name after reading all configured paths
    /// </summary>
    public string pathName;
    public bool orientToPath = false;//面向移动方向
    public bool isLoacl = false;
    public float speed = 0.0f;
    public iTween.LoopType loopType = iTween.LoopType.none;
    public iTween.EaseType easeType;   //移动类型

    void Awake()
    {
        if (playOnAwake)
        {
            if (playSelfPath)
            {
                // This needs an iTweenPath on this GameObject. Its node list is copied into an
                // array for the call.
                iTweenPath p = GetComponent<iTweenPath>();
                PlayPath(p.nodes.ToArray(), orientToPath, isLoacl,speed,loopType,easeType);
            }
            else
            {
                PlayPath();
            }      
        }

    }

    public void PlayPath()
    {
        // Reads the inspector fields at call time, so changes made before the call take effect.
        PlayPath(pathName, orientToPath, isLoacl, speed, loopType, easeType);
    }

    public void PlayPath(string pathName,bool orienttopath,bool isLocal,float speed,iTween.LoopType loopType ,iTween.EaseType easeType)
    {
        Vector3[] path = iTweenPath.GetPath(pathName);
        PlayPath(path,orienttopath,isLocal,speed,loopType,easeType);
    }

    public void PlayPath(Vector3[] path, bool  orienttopath,bool isLocal, float speed, iTween.LoopType loopType, iTween.EaseType easeType)
    {
        iTween.MoveTo(gameObject, iTween.Hash(
            "path", path,
            "movetopath", false, //是否立即移动到path开始
            "orienttopath", orienttopath,
            "islocal",isLocal,
            "speed", speed,
            "looptype", loopType, //none loop pingPong
            "easetype", easeType));
    }
}
