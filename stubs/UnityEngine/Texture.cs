// Part of the stand-in for the Unity engine: textures (size only; the pixels are blank placeholders).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
    }

    public class RenderTexture : Texture
    {
    }
}
