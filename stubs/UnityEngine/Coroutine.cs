// Part of the stand-in for the Unity engine: a running coroutine; yielding it from another coroutine waits until it ends.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        internal bool m_Done;
        // What the routine last yielded, the frame it did so, and for WaitForSeconds the game time to resume at.
        internal object m_Wait;
        internal int m_YieldFrame;
        internal float m_ResumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
        }
    }
}
