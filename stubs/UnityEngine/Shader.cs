// Part of the stand-in for the Unity engine: a shader known by name (no graphics device, so none can run).
namespace UnityEngine
{
    public class Shader : Object
    {
        public bool isSupported
        {
            get { return false; }
        }

        public static void WarmupAllShaders()
        {
        }
    }
}
