// Part of the stand-in for the Unity engine: script component; its messages (Awake, OnEnable, Start, Update, ...) are found by name and run by the frame loop.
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
    }
}
