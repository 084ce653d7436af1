// Part of the stand-in for the Unity engine: a sound clip (blank placeholder).
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
