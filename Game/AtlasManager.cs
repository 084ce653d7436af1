using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton cache of loaded atlases keyed by atlas id. RequestAtlasOkEvent fires for every atlas,
/// so each listener must check resId itself.
/// </summary>
public class AtlasManager {

	/// <summary>
	/// 一个Altas(母图)最大支持的cell数量
	/// </summary>
	public const int MaxCellNum = 10000;
	
	/// <summary>
	/// The instance.
	/// </summary>
	private static AtlasManager _instance;
	
	/// <summary>
	/// The request atlas ok event.
	/// </summary>
	public RequestAtlasDelegate RequestAtlasOkEvent;
	public delegate void RequestAtlasDelegate(UIAtlas atlas, int resId);
	
	/// <summary>
	/// The atlas buf.
	/// </summary>
	private Dictionary<int, UIAtlas> atlasBuf = new Dictionary<int, UIAtlas>();
	
	/// <summary>
	/// The _request list.
	/// </summary>
	BetterList<int> _requestList = new BetterList<int>();
	
	/// <summary>
	/// Initializes a new instance of the <see cref="AtlasManager"/> class.
	/// </summary>
	private AtlasManager(){
	}
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>
	/// The instance.
	/// </returns>
	public static AtlasManager GetInstance(){
		if(_instance == null){
			_instance = new AtlasManager();
		}
		return _instance;
	}
	
	/// <summary>
	/// Requests the atlas.
	/// </summary>
	/// <param name='atlasResId'>
	/// Atlas res identifier.
	/// </param>
	public void RequestAtlas(int atlasResId)
	{
		UIAtlas atlas = null;
		if(atlasBuf.TryGetValue(atlasResId, out atlas))
		{
			// A cached atlas raises the event synchronously, before RequestAtlas returns.
			OnRequestAtlasOk(atlas, atlasResId);
		}
		else
		{
			LoadAtlas(atlasResId);
		}
	}
	
	
	/// <summary>
	/// Gets the atlas identifier.
	/// </summary>
	/// <returns>
	/// The atlas identifier.
	/// </returns>
	/// <param name='iconId'>
	/// Icon identifier.
	/// </param>
	public static int GetAtlasId(int iconId)
	{
		// Icon ids pack atlas and cell together: icon 30512 gives atlas 3.
		return iconId / MaxCellNum;
	}

    /// <summary>
    /// Gets the name of the sprite.
    /// </summary>
    /// <returns>
    /// The sprite name.
    /// </returns>
    /// <param name='iconId'>
    /// Icon identifier.
    /// </param>
    public static string GetSpriteName(int iconId)
	{
		// Icon 30512 gives sprite name "512"; cell numbers range 0 to 9999.
		return (iconId % MaxCellNum).ToString();
	}
	
	/// <summary>
	/// Raises the request atlas handler event.
	/// </summary>
	/// <param name='atlas'>
	/// Atlas.
	/// </param>
	/// <param name='resId'>
	/// Res identifier.
	/// </param>
	void OnRequestAtlasOk(UIAtlas atlas, int resId)
	{
		if(RequestAtlasOkEvent != null)
		{
			RequestAtlasOkEvent(atlas, resId);
		}
	}
	
	/// <summary>
	/// Loads the atlas.
	/// </summary>
	/// <param name='atlasResId'>
	/// Atlas res identifier.
	/// </param>
	void LoadAtlas(int atlasResId)
    {
        if (_requestList.Contains(atlasResId))
            return;

        UIResource res = SteinResourceManager.GetInstance().GetResource(SteinResType.UI, atlasResId) as UIResource;

        if (res != null)
            res.ApplyResource(HandleAtlasResReady);
    }
	
	void HandleAtlasResReady(SteinResType resType, int resId)
	{
        ASteinResourceBase atlasRes = SteinResourceManager.GetInstance().GetResource(resType, resId) as ASteinResourceBase;
        
		if(atlasRes == null || atlasRes.MainRes == null)
		{
			// A failed load still raises the event, with a null atlas, so listeners must accept
			// null.
			OnRequestAtlasOk(null, resId);
            Debug.LogError("AtlasRes Error: ==== resType["+resType+"] resId["+resId+"]");
			return;
		}
        UIAtlas atlas = (atlasRes.MainRes as GameObject).GetComponent<UIAtlas>();
        // A load for an id already cached, or a prefab without UIAtlas, adds nothing and raises no
        // event.
        if (atlas != null && !atlasBuf.ContainsKey(resId))
        {
            atlasBuf.Add(resId, atlas);
            _requestList.Remove(resId);
            OnRequestAtlasOk(atlas, resId);
        }
	}
}
