// Part of the stand-in for the Unity engine: legacy animation player (which clips play, their time and their events; no pose is computed).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public AnimationCullingType cullingType = AnimationCullingType.BasedOnRenderers;
        // The clips given to this component in its view; they become the states on first use.
        [SerializeField] AnimationClip[] m_Animations = new AnimationClip[0];
        // Built on first use; Instantiate does not copy it, so a copy builds its own states.
        LinkedList<AnimationState> m_States;
        // The animations with a playing state; the frame loop advances them.
        static readonly List<Animation> s_Playing = new List<Animation>();

        LinkedList<AnimationState> States
        {
            get
            {
                if (m_States == null)
                {
                    m_States = new LinkedList<AnimationState>();
                    if (clip != null) m_States.AddLast(new AnimationState(clip, clip.name));
                    foreach (AnimationClip c in m_Animations)
                        if (c != null && GetState(c.name) == null) m_States.AddLast(new AnimationState(c, c.name));
                }
                return m_States;
            }
        }

        AnimationState GetState(string name)
        {
            foreach (AnimationState s in States)
                if (s.name == name) return s;
            return null;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in States)
                    if (s.enabled) return true;
                return false;
            }
        }

        // Starts the named state from its beginning and stops all others; false if there is no such state.
        public bool Play(string animation)
        {
            AnimationState state = GetState(animation);
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in m_States)
                if (s != state) s.enabled = false;
            state.time = 0f;
            state.enabled = true;
            if (!s_Playing.Contains(this)) s_Playing.Add(this);
            return true;
        }

        // Advances the playing states of active animations and sends the events their time passes
        // to the object, by name; a state that does not loop stops at its end.
        internal static void Advance(float deltaTime)
        {
            foreach (Animation animation in s_Playing.ToArray())
            {
                if (animation == null || !animation.enabled || !animation.gameObject.activeInHierarchy) continue;
                foreach (AnimationState state in animation.States)
                {
                    if (!state.enabled) continue;
                    float from = state.time;
                    state.time += deltaTime * state.speed;
                    if (state.clip != null && state.clip.events != null)
                        foreach (AnimationEvent e in state.clip.events)
                            if (e.time > from && e.time <= state.time)
                                animation.gameObject.SendMessage(e.functionName, e.intParameter, SendMessageOptions.DontRequireReceiver);
                    if (state.time >= state.length)
                    {
                        if (state.wrapMode == WrapMode.Loop) state.time = state.length > 0f ? state.time % state.length : 0f;
                        else if (state.wrapMode != WrapMode.ClampForever) state.enabled = false;
                    }
                }
            }
            s_Playing.RemoveAll(a => a == null || !a.isPlaying);
        }

        public void Stop()
        {
            foreach (AnimationState s in States)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(States).GetEnumerator();
        }
    }

    public class AnimationState
    {
        public readonly AnimationClip clip;
        public string name;
        public bool enabled;
        public float speed = 1f;
        public float time;
        public WrapMode wrapMode;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
            wrapMode = clip == null ? WrapMode.Default : clip.wrapMode;
        }

        public float length
        {
            get { return clip == null ? 0f : clip.length; }
        }
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    [System.Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }
}
