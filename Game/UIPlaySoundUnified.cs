/*
 * Registers with AudioManager while enabled and unregisters on disable or destroy. OnVolumeChange
 * sets the inherited volume, and HandleSoundResReady sets audioClip from the SoundResource for the
 * given type and id.
 */
using UnityEngine;

/// <summary>
/// 统一的UI播放音效
/// </summary>
public class UIPlaySoundUnified : UIPlaySound
{
    public int UISoundResId;


    private void OnEnable()
    {
        AudioManager.GetInstance().AddUISoundPlayer(this);
    }

    private void OnDisable()
    {
        AudioManager.GetInstance().RemoveUISoundPlayer(this);
    }

    private void OnDestroy()
    {
        AudioManager.GetInstance().RemoveUISoundPlayer(this);
    }

    public void OnVolumeChange(float volume)
    {
        this.volume = volume;
    }

    public void HandleSoundResReady(SteinResType type, int resId)
    {
        var sound = SteinResourceManager.GetInstance().GetResource(type, resId) as SoundResource;
        audioClip = sound.clip;
    }

    /// <summary>
    /// 静音
    /// </summary>
    public bool Mute
    {
        get
        {
            return !enabled;
        }
        set
        {
            // Muting disables the component, so OnDisable also removes it from AudioManager until
            // it is unmuted.
            enabled = !value; 
        }
    }
}
