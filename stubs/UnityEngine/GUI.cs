// Part of the stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn and nothing is ever clicked.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
    }

    public static class GUILayout
    {
        public static void Label(string text) { }
        public static bool Button(string text) { return false; }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
    }

    public class GUIStyle
    {
    }
}
