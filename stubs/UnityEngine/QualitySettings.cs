// Part of the stand-in for the Unity engine: quality levels (Unity's default list; an index is clamped into it).
namespace UnityEngine
{
    public static class QualitySettings
    {
        static readonly string[] s_Names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int s_Level = s_Names.Length - 1;

        public static string[] names
        {
            get { return (string[])s_Names.Clone(); }
        }

        public static int GetQualityLevel()
        {
            return s_Level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            s_Level = Mathf.Clamp(index, 0, s_Names.Length - 1);
        }

        public static void IncreaseLevel(bool applyExpensiveChanges)
        {
            SetQualityLevel(s_Level + 1, applyExpensiveChanges);
        }

        public static void DecreaseLevel(bool applyExpensiveChanges)
        {
            SetQualityLevel(s_Level - 1, applyExpensiveChanges);
        }
    }
}
