// Part of the stand-in for the Unity engine: whether SendMessage logs an error when no method receives it.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
