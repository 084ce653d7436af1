/*
 * Shows an icon sprite whose id encodes both its atlas and its sprite: for 30025, the atlas is 3
 * and the sprite name is "25". Setting IconID subscribes to AtlasManager's request event and asks
 * for that atlas. The handler then applies the atlas and sprite name and unsubscribes. While the
 * atlas loads, Update can show a spinning loading sprite. An id of 0 clears the sprite instead.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UIIcon : MonoBehaviour
{
	UISprite _sprite;

	int _iconId;
	
	bool isStart = false;
	
	public UISprite UISprite
	{
		get{ return _sprite; }
	}
	
	public int IconID
	{
		get{ return _iconId; }
		set{
			// IconID can be set before Start has run (for example right after SetIcon adds the
			// component), so _sprite is fetched here.
			if(!isStart)
				Start();
			
			_iconId = value;
            // Zero means no icon: the request is dropped and the sprite is cleared.
            if (_iconId == 0) {
                _needShowLoading = false;
                SetDelegate(false);
                _sprite.atlas = null;
                _sprite.spriteName = string.Empty;
                return;
            }

			_needShowLoading = true;
            // Subscribes before asking. RequestAtlas raises the event at once when the atlas is
            // already cached.
            SetDelegate(true);
			AtlasManager.GetInstance().RequestAtlas(AtlasManager.GetAtlasId(_iconId));
		}
	}

	private bool _useLoading = true;
	public void UseLoading(bool useLoading)
	{
		_useLoading = useLoading;
	}
	
	// Use this for initialization
	void Start ()
	{
		_sprite = GetComponent<UISprite>();
		isStart = true;
	}

    /// <summary>
    /// On the destroy.
    /// </summary>
    void OnDestroy()
    {
        SetDelegate(false);
		_sprite = null;
		// Marks the id as invalid after the handler has been removed.
		_iconId = -1;
		isStart = false;
    }

    /// <summary>
    /// Requests the atlas handler.
    /// </summary>
    /// <param name='atlas'>
    /// Atlas.
    /// </param>
    void OnRequestAtlasHandler(UIAtlas atlas, int resId)
	{
		if(atlas == null) return;
		// Every subscribed icon hears every atlas, so results for other atlas ids are ignored.
		if(isStart && resId != AtlasManager.GetAtlasId(_iconId))
			return;

		_needShowLoading = false;
		
		_sprite.atlas = atlas;
		_sprite.spriteName = AtlasManager.GetSpriteName(_iconId);
        // Each request needs only one matching result, so the handler detaches itself.
        SetDelegate(false);
	}
	
	/// <summary>
	/// Sets the delegate.
	/// </summary>
	/// <param name='isAdd'>
	/// If set to <c>true</c> is add.
	/// </param>
    void SetDelegate(bool isAdd)
	{
		if(isAdd)
			AtlasManager.GetInstance().RequestAtlasOkEvent += OnRequestAtlasHandler;
		else
			AtlasManager.GetInstance().RequestAtlasOkEvent -= OnRequestAtlasHandler;
	}
	
	/// <summary>
	/// Sets the icon.
	/// </summary>
	/// <param name='sprite'>
	/// Sprite.
	/// </param>
	/// <param name='iconId'>
	/// Icon identifier.
	/// </param>
	public static void SetIcon(UISprite sprite, int iconId)
	{
		// Reuses an existing UIIcon on the sprite or adds one, then starts loading the icon.
		UIIcon instance = NGUITools.AddMissingComponent<UIIcon>(sprite.gameObject);
		instance.IconID = iconId;
	}

    public void SetDimensions(int w, int h) {
        _sprite.SetDimensions(w, h);
    }

    #region 特效

    [SerializeField]
    public UIAtlas loadingAtlas;
    private UISprite loadingSpirte;

    protected void CreateLoadingSprite() {
        if (loadingAtlas == null) return;
        // Child object that spins over the icon, one step above it in depth.
        GameObject go = new GameObject("alert_loading_mark");
        go.layer = gameObject.layer;
        loadingSpirte = go.AddComponent<UISprite>();
        loadingSpirte.transform.parent = _sprite.transform;
        loadingSpirte.transform.localPosition = Vector3.zero;
        loadingSpirte.transform.localScale = Vector3.one;
        loadingSpirte.width = _sprite.width;
        loadingSpirte.height = _sprite.height;
        loadingSpirte.depth = _sprite.depth + 1;
        loadingSpirte.atlas = loadingAtlas;
        loadingSpirte.spriteName = "alert_loading_mark";

        // Rotates the object around z toward -359 degrees over one second, and repeats.
        TweenRotation tw = TweenRotation.Begin(go, 1f, Quaternion.Euler(0f, 0f, -1f));
        tw.to = new Vector3(0f,0f,-359f);
        tw.style = UITweener.Style.Loop;
    }

    protected void DestroyLoadingSprite() {
        if(loadingAtlas != null) {
            Destroy(loadingSpirte.gameObject);
        }
    }

    private bool _needShowLoading = false;

    protected void Update()
    {
        // Creates the spinner while an atlas is pending, and removes it once loading is done.
        if (_useLoading)
        {
            if (_needShowLoading)
            {
                if (loadingSpirte == null)
                {
                    CreateLoadingSprite();
                }
            }
            else if (loadingSpirte != null)
            {
                DestroyLoadingSprite();
            }
        }
    }

    #endregion
}
