// Replaces iTween: iTweenPath, a named list of points that iTween.MoveTo can follow, found by name with GetPath.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    private static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    private void OnEnable()
    {
        paths[pathName] = this;
    }

    private void OnDisable()
    {
        iTweenPath registered;
        if (paths.TryGetValue(pathName, out registered) && registered == this)
        {
            paths.Remove(pathName);
        }
    }

    /// <summary>
    /// The points of the enabled path of that name, or null when there is none.
    /// </summary>
    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path;
        if (paths.TryGetValue(requestedName, out path))
        {
            return path.nodes.ToArray();
        }
        Debug.LogError("iTweenPath: no path named " + requestedName);
        return null;
    }
}
