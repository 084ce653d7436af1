// Part of the stand-in for the Unity engine: script component; its messages (Awake, OnEnable, Start, Update, ...) are found by name and run by the frame loop; coroutines and invokes.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnableCalled;

        // The object became (or is) active in the hierarchy: Awake once, then OnEnable when enabled.
        internal void Activate()
        {
            ScriptMethods.Lifecycle methods = ScriptMethods.Get(GetType());
            if (!m_Awoken)
            {
                m_Awoken = true;
                FrameLoop.s_Behaviours.Add(this);
                ScriptMethods.Call(this, methods.Awake);
            }
            if (m_Enabled && !m_EnableCalled && !m_Destroyed && m_GameObject.activeInHierarchy)
            {
                m_EnableCalled = true;
                ScriptMethods.Call(this, methods.OnEnable);
            }
        }

        // The object became inactive: OnDisable, and its coroutines stop.
        internal void Deactivate()
        {
            if (m_EnableCalled)
            {
                m_EnableCalled = false;
                ScriptMethods.Call(this, ScriptMethods.Get(GetType()).OnDisable);
            }
            FrameLoop.StopCoroutines(this, null);
        }

        internal void Teardown()
        {
            Deactivate();
            if (m_Awoken)
            {
                ScriptMethods.Call(this, ScriptMethods.Get(GetType()).OnDestroy);
            }
            FrameLoop.CancelInvokes(this, null);
            m_Destroyed = true;
        }

        internal override void OnEnabledChanged()
        {
            if (!m_Awoken || m_Destroyed || !m_GameObject.m_InWorld || !m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (m_Enabled && !m_EnableCalled)
            {
                m_EnableCalled = true;
                ScriptMethods.Call(this, ScriptMethods.Get(GetType()).OnEnable);
            }
            else if (!m_Enabled && m_EnableCalled)
            {
                m_EnableCalled = false;
                ScriptMethods.Call(this, ScriptMethods.Get(GetType()).OnDisable);
            }
        }

        // Runs the routine up to its first yield now; the frame loop resumes it (see Coroutine).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return FrameLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result;
            IEnumerator routine = null;
            if (ScriptMethods.TryCall(this, methodName, value, out result))
            {
                routine = result as IEnumerator;
            }
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return FrameLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            FrameLoop.StopCoroutines(this, co => co.m_MethodName == methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            FrameLoop.StopCoroutines(this, co => ReferenceEquals(co.m_Routine, routine));
        }

        public void StopCoroutine(Coroutine routine)
        {
            FrameLoop.StopCoroutines(this, co => ReferenceEquals(co, routine));
        }

        public void StopAllCoroutines()
        {
            FrameLoop.StopCoroutines(this, null);
        }

        // Calls the method (no arguments) after time seconds of game time.
        public void Invoke(string methodName, float time)
        {
            FrameLoop.s_Invokes.Add(new FrameLoop.InvokeEntry(this, methodName, Time.time + time, 0f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            FrameLoop.s_Invokes.Add(new FrameLoop.InvokeEntry(this, methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke()
        {
            FrameLoop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            FrameLoop.CancelInvokes(this, methodName);
        }

        public bool IsInvoking()
        {
            return FrameLoop.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return FrameLoop.IsInvoking(this, methodName);
        }
    }
}
