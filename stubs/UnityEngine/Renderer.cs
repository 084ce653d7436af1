// Part of the stand-in for the Unity engine: renderers (state only, nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool castShadows = true;
        public bool receiveShadows = true;
        public int lightmapIndex = -1;
        public Vector4 lightmapTilingOffset = new Vector4(1f, 1f, 0f, 0f);
        public Material[] sharedMaterials = new Material[0];

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set
            {
                if (sharedMaterials.Length == 0) sharedMaterials = new Material[1];
                sharedMaterials[0] = value;
            }
        }

        // Reading gives this renderer its own copy of each shared material it does not own yet; the copies become the shared ones.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < sharedMaterials.Length; i++)
                {
                    Material m = sharedMaterials[i];
                    if (m != null && !ReferenceEquals(m.m_Owner, this))
                    {
                        Material own = new Material(m);
                        own.name = m.name + " (Instance)";
                        own.m_Owner = this;
                        sharedMaterials[i] = own;
                    }
                }
                // Returns the renderer's own array, so writing an element changes the renderer
                // directly; Unity returns a copy of the array, which must be assigned back to take
                // effect.
                return sharedMaterials;
            }
            set { sharedMaterials = value; }
        }

        public Material material
        {
            get
            {
                Material[] m = materials;
                return m.Length > 0 ? m[0] : null;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
    }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale = 2f;
    }
}
