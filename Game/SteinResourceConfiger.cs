/*
 * Scene component that holds the resource loading mode and root paths, plus ResVersion, a
 * per-resource record of type, id, hash and raw flag.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ResVersion
{
    public SteinResType type;
    public int id;
    public string md5;
    public bool useRaw;
}

public sealed class SteinResourceConfiger : MonoBehaviour
{
    private static SteinResourceConfiger _instance;

    public SteinResLoadingType DefaultLoaderType;


    public string localResPath;
    public string remoteResPath;
    public string updatePackagePath;

    /// <summary>
    /// Searches the scene whenever no instance is cached. If none exists, it logs an error and
    /// returns null, and the next call searches again.
    /// </summary>
    public static SteinResourceConfiger GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<SteinResourceConfiger>();
        }
        if (_instance == null)
        {
            Debug.LogError("No SteinResourceConfiger in scene!!!!");
        }
        return _instance;
    }
}
