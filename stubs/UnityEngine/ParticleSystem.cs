// Part of the stand-in for the Unity engine: particle system playback state (no particles are simulated).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        public float startRotation;
        float m_Time;

        // Playback position in seconds, within the duration.
        public float time
        {
            get { return m_Time; }
            set { m_Time = Wrap(value); }
        }

        float Wrap(float t)
        {
            if (t < 0f) return 0f;
            if (loop) return duration > 0f ? t % duration : 0f;
            return t > duration ? duration : t;
        }

        // Each member acts on this system and, when withChildren is set, on the systems below it.
        ParticleSystem[] Targets(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
        }

        public void Play(bool withChildren = true)
        {
        }

        public void Pause(bool withChildren = true)
        {
        }

        // Fast-forwards by t seconds (from the start when restart is set), then pauses.
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                p.time = (restart ? 0f : p.m_Time) + t;
            }
        }
    }
}
