// Part of the stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn: each OnGUI pass records the buttons it
// draws, and a button pressed by the host returns true once, in the next pass that draws it. GUILayout draws and clicks nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        private static readonly List<string> s_Drawing = new List<string>();
        private static readonly List<string> s_Pressed = new List<string>();
        private static string[] s_Drawn = new string[0];

        public static bool Button(Rect position, string text)
        {
            s_Drawing.Add(text);
            return s_Pressed.Remove(text);
        }

        // Not in Unity: for the host, the texts of the buttons the last OnGUI pass drew, and a press of one by its text.
        public static string[] drawnButtons
        {
            get { return s_Drawn; }
        }

        public static void Press(string text)
        {
            s_Pressed.Add(text);
        }

        // After each frame's OnGUI pass: presses of buttons that pass did not draw are dropped.
        internal static void EndPass()
        {
            s_Drawn = s_Drawing.ToArray();
            s_Drawing.Clear();
            s_Pressed.Clear();
        }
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
