// Part of the stand-in for the Unity engine: memory figures, in bytes, from the .NET garbage collector.
using System;

namespace UnityEngine
{
    public static class Profiler
    {
        public static uint GetTotalAllocatedMemory()
        {
            return Clamp(GC.GetTotalMemory(false));
        }

        public static uint GetTotalReservedMemory()
        {
            return Clamp(GC.GetGCMemoryInfo().HeapSizeBytes);
        }

        // Reserved less allocated.
        public static uint GetTotalUnusedReservedMemory()
        {
            long unused = GC.GetGCMemoryInfo().HeapSizeBytes - GC.GetTotalMemory(false);
            return Clamp(unused > 0 ? unused : 0);
        }

        static uint Clamp(long bytes)
        {
            return bytes > uint.MaxValue ? uint.MaxValue : (uint)bytes;
        }
    }
}
