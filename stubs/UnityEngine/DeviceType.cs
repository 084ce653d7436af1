// Part of the stand-in for the Unity engine: SystemInfo.deviceType values.
namespace UnityEngine
{
    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }
}
