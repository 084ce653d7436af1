// Part of the stand-in for the Unity engine: random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static int s_Seed = System.Environment.TickCount;
        static System.Random s_Random = new System.Random(s_Seed);

        // Integer range: max is exclusive (min when max <= min).
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return s_Random.Next(min, max);
        }

        // Float range: both ends inclusive.
        public static float Range(float min, float max)
        {
            float t = (float)(s_Random.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));
            return min + (max - min) * t;
        }
    }
}
