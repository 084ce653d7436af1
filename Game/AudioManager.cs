/*
 * Keeps the UI sound volume and the mute flag, and routes sounds to their players. UI sound
 * players register here to get their clip and volume, battle sounds go through CombatAudioManager,
 * and UI function sounds go through UIFuncAudioManager. The mute flag is pushed as volume 0 to
 * every registered UI player when it changes, and it is checked each time a battle sound is
 * played. When battle sounds finish loading, OnCombatAudioResLoaded is raised.
 */
using System.Collections.Generic;

/// <summary>
/// Sound settings and players: the UI sound buttons, the UI function sounds and the battle
/// sounds.
/// </summary>
public class AudioManager
{
    private static AudioManager _instance;

    /// <summary>
    /// Each registered UI player with the sound resource it holds. The value is null when the
    /// player has no sound id, but the entry still marks the player as registered.
    /// </summary>
    private Dictionary<UIPlaySoundUnified, ASteinResourceBase> _uiSoundPlayers = new Dictionary<UIPlaySoundUnified, ASteinResourceBase>();

    private float _uiSoundVolume = 1f;

    private bool _mute;

    public event SteinSimpleDele OnCombatAudioResLoaded;

    private AudioManager()
    {
    }

    /// <summary>
    /// Created on the first call and shared after that.
    /// </summary>
    public static AudioManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new AudioManager();
        }
        return _instance;
    }

    public float UISoundVolume
    {
        get { return _uiSoundVolume; }
    }

    /// <summary>
    /// Muting silences the UI sound buttons and the battle sounds.
    /// </summary>
    public bool Mute
    {
        get { return _mute; }
        set
        {
            _mute = value;
            // Only UI players get the new volume here. Battle sounds check the mute flag in
            // PlayCombatSound when they are played.
            foreach (UIPlaySoundUnified player in _uiSoundPlayers.Keys)
            {
                player.OnVolumeChange(CurrentUIVolume);
            }
        }
    }

    public UIFuncAudioManager UIFuncAudioManager
    {
        get { return UIFuncAudioManager.GetInstance(); }
    }

    private float CurrentUIVolume
    {
        // Mute wins over the stored volume: a volume of 1 while muted gives 0.
        get { return _mute ? 0f : _uiSoundVolume; }
    }

    /// <summary>
    /// Sets the player's volume and loads its sound; the clip reaches the player through
    /// HandleSoundResReady.
    /// </summary>
    public void AddUISoundPlayer(UIPlaySoundUnified player)
    {
        // A player that is already registered is left as it is, so its resource is not fetched a
        // second time.
        if (_uiSoundPlayers.ContainsKey(player))
        {
            return;
        }
        player.OnVolumeChange(CurrentUIVolume);
        ASteinResourceBase res = null;
        // An id of 0 or below means no sound. The player is still stored, with a null resource.
        if (player.UISoundResId > 0)
        {
            res = SteinResourceManager.GetInstance().GetResource(SteinResType.Sound, player.UISoundResId);
        }
        _uiSoundPlayers.Add(player, res);
        if (res != null)
        {
            res.ApplyResource(player.HandleSoundResReady);
        }
    }

    public void RemoveUISoundPlayer(UIPlaySoundUnified player)
    {
        ASteinResourceBase res;
        if (!_uiSoundPlayers.TryGetValue(player, out res))
        {
            return;
        }
        _uiSoundPlayers.Remove(player);
        if (res != null)
        {
            // Detaches the player's ready handler before releasing the resource it was given in
            // AddUISoundPlayer.
            res.RemoveResouceReadyDele(player.HandleSoundResReady);
            res.Release();
        }
    }

    /// <summary>
    /// Starts a battle's sounds afresh, unpaused.
    /// </summary>
    public void InitCombatAudio()
    {
        // Release comes first, so the previous battle's sounds are dropped before the pause is
        // cleared.
        CombatAudioManager.GetInstance().Release();
        CombatAudioManager.GetInstance().Pause = false;
    }

    public void LoadCombatAudioRes(int[] soundResIds)
    {
        CombatAudioManager.GetInstance().Load(soundResIds, HandleCombatAudioResLoaded);
    }

    public void ReleaseCombatAudioRes()
    {
        CombatAudioManager.GetInstance().Release();
    }

    public void PlayCombatSound(int soundResId)
    {
        if (_mute)
        {
            return;
        }
        CombatAudioManager.GetInstance().Play(soundResId);
    }

    private void HandleCombatAudioResLoaded()
    {
        if (OnCombatAudioResLoaded != null)
        {
            OnCombatAudioResLoaded();
        }
    }
}
