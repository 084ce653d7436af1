// Part of the stand-in for the Unity engine: sound playback. There is no audio device, so a one-shot sound is not heard.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        // With no audio device, playing and stopping change nothing that can be observed.
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
        }
    }
}
