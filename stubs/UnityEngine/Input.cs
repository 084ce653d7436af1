// Part of the stand-in for the Unity engine: device input. There is no keyboard, mouse or touch screen, so nothing is ever pressed.
namespace UnityEngine
{
    public static class Input
    {
        public static bool multiTouchEnabled = true;

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static bool GetKeyUp(KeyCode key) { return false; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }
}
