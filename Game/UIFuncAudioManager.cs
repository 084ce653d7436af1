using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the one-shot sounds of the screens (opening, closing, clicks). Each sound is loaded once
/// and kept; a sound still loading plays as soon as it is ready. Ids of zero or below mean no sound.
/// </summary>
public class UIFuncAudioManager
{
    private static UIFuncAudioManager _instance;

    private Dictionary<int, SoundResource> _sounds = new Dictionary<int, SoundResource>();

    private UIFuncAudioManager()
    {
    }

    public static UIFuncAudioManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new UIFuncAudioManager();
        }
        return _instance;
    }

    public void Play(int soundId)
    {
        if (soundId <= 0)
        {
            return;
        }

        SoundResource sound;
        if (!_sounds.TryGetValue(soundId, out sound))
        {
            sound = SteinResourceManager.GetInstance().GetResource(SteinResType.Sound, soundId) as SoundResource;
            if (sound == null)
            {
                return;
            }
            _sounds.Add(soundId, sound);
        }
        sound.ApplyResource(HandleSoundResReady);
    }

    private void HandleSoundResReady(SteinResType resType, int resId)
    {
        SoundResource sound;
        if (_sounds.TryGetValue(resId, out sound) && sound.clip != null)
        {
            AudioSource.PlayClipAtPoint(sound.clip, Vector3.zero, 1f);
        }
    }
}
