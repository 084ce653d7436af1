// Part of the stand-in for the Unity engine: sound playback. There is no audio device, so a one-shot sound is not heard.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
        }
    }
}
