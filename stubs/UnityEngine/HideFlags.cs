// Part of the stand-in for the Unity engine: object flags (kept as state only).
using System;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideAndDontSave = 13
    }
}
