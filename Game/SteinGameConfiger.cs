using UnityEngine;

/// <summary>
/// Build settings of the client, set on the scene object: operator, authorize server, version and
/// package options. The version numbers are replaced by the resource version once it is loaded.
/// </summary>
public sealed class SteinGameConfiger : MonoBehaviour
{
    private static SteinGameConfiger _instance;

    public GameOperatorType operaterType;

    public AuthorizeServerType AuthorizeServer;

    /// <summary>
    /// host:port of the authorize server used when AuthorizeServer is Local.
    /// </summary>
    public string localServerAddress;

    public int mainVersion;
    public int subVersion;
    public int miniVersion;
    public int build;
    public int resVersion;

    public bool useObb;

    public string PackageUpdatePageUrl;

    /// <summary>
    /// The client version sent at login and compared with the server's: main.sub.mini.
    /// </summary>
    public string VersionString
    {
        get { return mainVersion + "." + subVersion + "." + miniVersion; }
    }

    /// <summary>
    /// Takes the five numbers of a resource version: main, sub, mini, build, res.
    /// </summary>
    public void UpdateVersion(int[] versionNumArray)
    {
        mainVersion = versionNumArray[0];
        subVersion = versionNumArray[1];
        miniVersion = versionNumArray[2];
        build = versionNumArray[3];
        resVersion = versionNumArray[4];
    }

    /// <summary>
    /// Finds the component in the scene on the first call and caches it. It logs and returns null
    /// when none exists.
    /// </summary>
    public static SteinGameConfiger GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<SteinGameConfiger>();
        }
        if (_instance == null)
        {
            Debug.LogError("No SteinGameConfiger in scene!!!!");
        }
        return _instance;
    }
}
