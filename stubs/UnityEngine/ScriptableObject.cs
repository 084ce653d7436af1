// Part of the stand-in for the Unity engine: a data object that is not attached to a GameObject (bundle assets such as SteinResDependence).
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
