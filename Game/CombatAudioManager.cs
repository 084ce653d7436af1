using System.Collections.Generic;

/// <summary>
/// The sounds of the current battle: loads them, and plays them unless the battle is paused.
/// There is no audio output; a played sound is kept as the last clip.
/// </summary>
public class CombatAudioManager
{
    private static CombatAudioManager _instance;

    private Dictionary<int, SoundResource> _soundMap = new Dictionary<int, SoundResource>();

    private int _loadingCount;

    private SteinSimpleDele _onLoaded;

    private UnityEngine.AudioClip _lastClip;

    public bool Pause { get; set; }

    private CombatAudioManager()
    {
    }

    public static CombatAudioManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new CombatAudioManager();
        }
        return _instance;
    }

    /// <summary>
    /// Calls onLoaded once every sound has loaded or failed; at once when there are none.
    /// </summary>
    public void Load(int[] soundResIds, SteinSimpleDele onLoaded)
    {
        _onLoaded = onLoaded;
        List<SoundResource> requested = new List<SoundResource>();
        foreach (int resId in soundResIds)
        {
            if (resId <= 0 || _soundMap.ContainsKey(resId))
            {
                continue;
            }
            SoundResource res = SteinResourceManager.GetInstance().GetResource(SteinResType.Sound, resId) as SoundResource;
            if (res == null)
            {
                continue;
            }
            _soundMap.Add(resId, res);
            requested.Add(res);
        }
        // Counted before applying: a sound that is already loaded answers at once.
        _loadingCount = requested.Count;
        if (_loadingCount == 0)
        {
            InvokeLoaded();
            return;
        }
        foreach (SoundResource res in requested)
        {
            res.ApplyResource(HandleSoundResReady);
        }
    }

    public void Release()
    {
        foreach (SoundResource res in _soundMap.Values)
        {
            res.RemoveResouceReadyDele(HandleSoundResReady);
            res.Release();
        }
        _soundMap.Clear();
        _loadingCount = 0;
        _onLoaded = null;
        _lastClip = null;
    }

    public void Play(int soundResId)
    {
        if (Pause)
        {
            return;
        }
        SoundResource res;
        if (_soundMap.TryGetValue(soundResId, out res) && res.Ready)
        {
            _lastClip = res.clip;
        }
    }

    private void HandleSoundResReady(SteinResType resType, int resId)
    {
        _loadingCount--;
        if (_loadingCount == 0)
        {
            InvokeLoaded();
        }
    }

    private void InvokeLoaded()
    {
        SteinSimpleDele onLoaded = _onLoaded;
        _onLoaded = null;
        if (onLoaded != null)
        {
            onLoaded();
        }
    }
}
