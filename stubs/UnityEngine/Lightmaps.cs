// Part of the stand-in for the Unity engine: scene lightmap settings (state only).
namespace UnityEngine
{
    public class LightmapData
    {
        public Texture2D lightmapFar;
        public Texture2D lightmapNear;
    }

    public static class LightmapSettings
    {
        static LightmapData[] s_Lightmaps = new LightmapData[0];

        public static LightmapsMode lightmapsMode = LightmapsMode.Single;

        // Setting null leaves no lightmaps (an empty array).
        public static LightmapData[] lightmaps
        {
            get { return s_Lightmaps; }
            set { s_Lightmaps = value ?? new LightmapData[0]; }
        }
    }

    public enum LightmapsMode
    {
        Single = 0,
        Dual = 1,
        Directional = 2
    }
}
