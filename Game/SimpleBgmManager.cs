using UnityEngine;

/// <summary>
/// Background music: one looping track at a time. A new track fades in over FadeTime seconds while
/// the one before fades out. Asking for the track already chosen changes nothing; an id of zero or
/// below (a battle without music) fades the music out.
/// </summary>
public class SimpleBgmManager : IHFUpdateListener
{
    private const float FadeTime = 1f;

    private static SimpleBgmManager _instance;

    private AudioSource _playing;
    private AudioSource _fading;
    private SoundResource _playingRes;
    private SoundResource _fadingRes;
    private SoundResource _pendingRes;

    private int _bgmId = -1;
    private float _fadeTimer;
    private float _fadeFromVolume;
    private bool _isFading;

    private SimpleBgmManager()
    {
        GameObject go = new GameObject("SimpleBgmManager");
        Object.DontDestroyOnLoad(go);
        _playing = go.AddComponent<AudioSource>();
        _fading = go.AddComponent<AudioSource>();
    }

    public static SimpleBgmManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SimpleBgmManager();
        }
        return _instance;
    }

    public void CrossFade(int bgmId)
    {
        if (bgmId == _bgmId)
        {
            return;
        }
        _bgmId = bgmId;

        // A track asked for earlier and not loaded yet is dropped.
        if (_pendingRes != null)
        {
            _pendingRes.RemoveResouceReadyDele(HandleBgmResReady);
            _pendingRes.Release();
            _pendingRes = null;
        }

        if (bgmId <= 0)
        {
            StartFade(null);
            return;
        }

        _pendingRes = SteinResourceManager.GetInstance().GetResource(SteinResType.Sound, bgmId) as SoundResource;
        if (_pendingRes != null)
        {
            _pendingRes.ApplyResource(HandleBgmResReady);
        }
    }

    private void HandleBgmResReady(SteinResType resType, int resId)
    {
        if (_pendingRes == null || _pendingRes.ResId != resId)
        {
            return;
        }
        SoundResource res = _pendingRes;
        _pendingRes = null;
        StartFade(res);
    }

    /// <summary>
    /// The playing track becomes the fading one; a track that was still fading out stops at once.
    /// </summary>
    private void StartFade(SoundResource res)
    {
        AudioSource source = _fading;
        _fading = _playing;
        _playing = source;

        _playing.Stop();
        _playing.clip = null;
        if (_fadingRes != null)
        {
            _fadingRes.Release();
        }
        _fadingRes = _playingRes;
        _playingRes = res;
        _fadeFromVolume = _fading.volume;

        if (res != null)
        {
            _playing.clip = res.clip;
            _playing.loop = true;
            _playing.volume = 0f;
            _playing.Play();
        }

        _fadeTimer = 0f;
        if (!_isFading)
        {
            _isFading = true;
            SDevidedUpdater.AddUpdateListener(this);
        }
    }

    public void FrameUpdate(float deltaTime)
    {
        _fadeTimer += deltaTime;
        float t = Mathf.Clamp01(_fadeTimer / FadeTime);
        if (_playingRes != null)
        {
            _playing.volume = t;
        }
        _fading.volume = _fadeFromVolume * (1f - t);

        if (t >= 1f)
        {
            _fading.Stop();
            _fading.clip = null;
            if (_fadingRes != null)
            {
                _fadingRes.Release();
                _fadingRes = null;
            }
            _isFading = false;
            SDevidedUpdater.RemoveUpdateListener(this);
        }
    }
}
