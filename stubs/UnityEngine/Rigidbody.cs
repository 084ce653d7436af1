// Part of the stand-in for the Unity engine: rigid body settings (no physics is simulated).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float drag;
        public bool freezeRotation;
        public bool useGravity = true;
    }
}
