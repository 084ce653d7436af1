// Part of the stand-in for the Unity engine: colliders (shape state only; there is no physics world).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // World-space box around the collider's shape.
        public Bounds bounds
        {
            // This is computed even when enabled is false or the object is inactive. Unity returns
            // an empty box in those cases.
            get
            {
                Bounds local = LocalBounds();
                Vector3 lo = local.min, hi = local.max;
                Bounds world = new Bounds(transform.TransformPoint(lo), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z);
                    world.Encapsulate(transform.TransformPoint(corner));
                }
                return world;
            }
        }

        internal virtual Bounds LocalBounds()
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds LocalBounds()
        {
            return new Bounds(center, size);
        }
    }

    // The capsule's axis is the local y axis.
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Bounds LocalBounds()
        {
            // Under a non-uniform scale, bounds only transforms this box's corners. Unity keeps
            // the capsule round by scaling the radius by the larger of the two cross-axis scales,
            // so its box can be wider.
            return new Bounds(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f));
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override Bounds LocalBounds()
        {
            return sharedMesh == null ? base.LocalBounds() : sharedMesh.bounds;
        }
    }
}
