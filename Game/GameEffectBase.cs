/*
 * Pooled effect instance that asks GameEffectManager for its prefab, builds a view object once the
 * prefab is ready, and tells the manager each frame whether it should stay active. SetData starts
 * the load and StartUp supplies source and target, and either may complete first. View data
 * (params, source, target) is therefore applied from both paths, and BeginUpdate waits until a
 * source is known. View events are forwarded to EffectViewEvent subscribers. POReset unhooks and
 * clears all state before the instance goes back to the pool.
 */
using UnityEngine;

[System.Serializable]
public class GameEffectBase : AbstractPoolObject
{
	public event EffectEventDelegate EffectViewEvent;

    protected int _viewId;
    public int ViewId { get { return _viewId; } }

	protected ICreatureBip source;
	public ICreatureBip Source{ get { return source;} }

	protected ICreatureBip target;
	public ICreatureBip Target{ get{ return target;} }

	private AbstractEffectViewObject _viewObject;
	public AbstractEffectViewObject ViewObject{ get{ return _viewObject;} }
    	
	private bool _initViewObject = false;
	private bool _pause = false;

	/// <summary>
	/// True keeps the effect in the manager's active list and false removes it: true while the
	/// prefab is still loading or while paused, false when the view finishes or could not be
	/// created.
	/// </summary>
	public virtual bool Update(float deltaTime)
	{
		if(_viewObject != null)
		{
			// A paused effect stays active but its view is not advanced.
			if(_pause)
				return true;
			
			if(_viewObject.FrameUpdate(deltaTime))
				return true;

			// 效果播放完了
			_viewObject.Terminate();
			return false;
		}
		else if(_initViewObject)
		{
			return false; // 加载viewObject失败
		}
		return true;
	}
	
	/// <summary>
	/// When the prefab was cached, SetData already built the view before the source was known, so
	/// the view data is applied again here with the source; otherwise HandleResReady applies it
	/// later.
	/// </summary>
	public void StartUp(ICreatureBip souce,ICreatureBip target = null)
	{
		this.source = souce;
		this.target = target;
		
		if(_viewObject != null)
		{
			SetEffectViewData();
		}
		Update(0f);
	}
	
	public override void POReset()
	{
        if(_viewObject != null)
        {
			// Unhooking before Terminate keeps a reused instance from getting events from its old
			// view.
			_viewObject.effectViewEvent -= EffectEventHandle;
            _viewObject.EndUpdate();
			_viewObject.Terminate();
            _viewObject = null;
        }
		
		EffectViewEvent = null;
		_initViewObject = false;
		source = null;
		target = null;
		_pause = false;
		initViewData = false;
		effectParams = null;
		base.POReset();
	}
	
	public void Pause()
	{
		if(_pause) return;

		_pause = true;

		if(_viewObject != null)
		{
			_viewObject.Pause();
		}
	}
	
	public void Resume()
	{
		if(!_pause) return;

		_pause = false;
		
		if(_viewObject != null)
		{
			_viewObject.Resume();
		}
	}

    public virtual void SetData(int viewId)
    {
        _viewId = viewId;
        GameEffectManager.GetInstance().RequestFxRes(_viewId, HandleResReady);
    }

    protected void HandleResReady(SteinResType resType, int id)
    {
        // Set before the null check so that, if creation fails, Update reports false and the
        // manager drops the effect.
        _initViewObject = true;
        _viewObject = GameEffectManager.GetInstance().CreateFXView(ViewId);
        if (_viewObject == null)
        {
            Debug.LogError("Create EffectViewObject failure, id = [" + _viewId + "]");
            return;
        }

        _viewObject.gameObject.layer = (int)SteinUnityLayerValue.Layer9_HitEffect;
        _viewObject.effectViewEvent += EffectEventHandle;
        // If StartUp ran first, source and target are applied now; if not, the source is still
        // null and BeginUpdate is left for StartUp.
        if (!initViewData)
        {
            SetEffectViewData();
        }
    }
    private bool initViewData = false;
    private void SetEffectViewData()
    {
        initViewData = true;

        // Params are stored by SetEffectParams and only reach the view here.
        if (effectParams != null)
        {
            _viewObject.SetEffectParams(effectParams);
        }
        
        if (source!=null)
            _viewObject.SetSource(source);
        
        if(target!=null)
            _viewObject.SetTarget(target);

		// The view starts updating only once a source exists.
		if(source!=null)
			_viewObject.BeginUpdate();
		
    }

    private void EffectEventHandle(EffectViewEventType type, object param)
    {
        ASteinCharacterBase body = null;
        if (type == EffectViewEventType.GoThrough ||
                type == EffectViewEventType.TargetChange)
        {
            // For these two event types, param must be a CapsuleCollider whose object carries an
            // ASteinCharacterView; otherwise this line throws.
            ASteinCharacterView cView = (param as CapsuleCollider).GetComponent<ASteinCharacterView>();
            body = cView.ownerCharacter;
        }
        switch (type)
        {
            case EffectViewEventType.TargetChange:
                // The view is retargeted and then terminated, and the new body is recorded as the
                // effect's target.
                _viewObject.SetTarget(body);
                _viewObject.Terminate();
                target = body;
                break;
            case EffectViewEventType.GoThrough:
                target = body;
                break;
        }

        if (EffectViewEvent != null)
        {
            // Subscribers receive this effect instead of the original param.
            EffectViewEvent(type, this);
        }
    }

    private string[] effectParams = null;
    public void SetEffectParams(string[] effectParams)
    {
        this.effectParams = effectParams;
    }
}
