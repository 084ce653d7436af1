// Part of the stand-in for the Unity engine: base of the objects a coroutine can yield.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
