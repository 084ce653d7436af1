// Part of the stand-in for the Unity engine: the screen size (1280 by 720 unless SetResolution changes it).
namespace UnityEngine
{
    public static class Screen
    {
        static int s_Width = 1280;
        static int s_Height = 720;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }

        public static Resolution currentResolution
        {
            get
            {
                Resolution r = new Resolution();
                r.width = s_Width;
                r.height = s_Height;
                return r;
            }
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }
}
