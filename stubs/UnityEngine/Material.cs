// Part of the stand-in for the Unity engine: material state (shader, named properties); nothing is drawn with it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader;
        // The renderer this material was copied for by Renderer.material (null for a shared material).
        internal Renderer m_Owner;
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Matrix4x4> m_Matrices = new Dictionary<string, Matrix4x4>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        // For assets read from view files.
        Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        // A copy of source with its own property values.
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
            m_Matrices = new Dictionary<string, Matrix4x4>(source.m_Matrices);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
        }

        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
        public void SetVector(string propertyName, Vector4 vector) { m_Vectors[propertyName] = vector; }
        public void SetMatrix(string propertyName, Matrix4x4 matrix) { m_Matrices[propertyName] = matrix; }
        public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
    }
}
