// Part of the stand-in for the Unity engine: result of a physics ray cast.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
    }
}
