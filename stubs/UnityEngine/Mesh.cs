// Part of the stand-in for the Unity engine: a mesh (name and bounds; no vertex data).
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Bounds bounds;
    }
}
