/*
 * Common lifecycle for UI screens owned by a module. Init stores the index, then runs PreAssemble,
 * AssembleUI and InitUI in that order. AssembleUI in turn builds widgets, fills localized labels
 * and then calls the subclass's ManualAssembleUI. The module must be set with SetModule first,
 * because loading, label IDs and Close all go through it. OnOpen moves the object to layer 14
 * until OnOpenComplete restores the cached layer and notifies GuideSystem.
 */
using UnityEngine;

public abstract class ASteinUIBase : WidgetOwner
{
	protected int uiIndex;
	
	protected ASteinUIModuleBase _module;

	public abstract SteinUIType UIType{ get; }
	
	public int UIIndex
	{
		get
		{
			return uiIndex;
		}
	}
	
	public ASteinUIModuleBase Module
	{
		get
		{
			return _module;
		}
	}
	
	protected int layerCache;
	public virtual void OnOpen( object param = null )
	{
		// If OnOpenComplete never follows, the object stays on layer 14. A second OnOpen would
		// then cache 14 as the layer to restore.
		layerCache = this.gameObject.layer;
		NGUITools.SetLayer    (this.gameObject, 14);
	}
	
	public virtual void OnClose( object param = null )
	{
		GuideSystem.GetInstance().OnCloseUI   (this);
	}
	
	public virtual void OnOpenComplete( object param )
	{
		NGUITools.SetLayer(this.gameObject, layerCache);
		GuideSystem.GetInstance().OnOpenUI(this);
	}
	
	void GuideCheck_EnterMainMenu()
	{
	}

	public virtual void OnUIStackShow()
	{
		
	}
	
	public virtual void OnUIStackHide()
	{
		// close functional guide too.
		GuideSystem.GetInstance().OnCloseUI   (this);
	}
	
	protected virtual void Close( object param = null )
	{
		_module.CloseUI( uiIndex, param );
	}
	
	public void Init( int uiIndex )
	{
		// uiIndex is stored before assembling because ApplyLang builds label IDs from it.
		this.uiIndex = uiIndex;
		PreAssemble();
		AssembleUI();
		InitUI();
	}
	
	protected virtual void AssembleUI()
	{
		AssembleWidget();
		
		ApplyLang();
		
		ManualAssembleUI();
	}
	
	protected void SetPrefab< T >( SUIFactoryContainer container, string prefabName, ASteinUIModuleBase module) where T : ASUIItemBase
	{
		ASUIItemBase child = SteinGeneralUtils.EnsureComponent< T >( LoadGameObject( prefabName ) );
		child.SetModule(module.ModuleID);
		container.SetPrefab(child);
	}
	
	protected abstract void ManualAssembleUI();

	protected abstract void InitUI();
	
	public virtual void SetModule(ASteinUIModuleBase module)
	{
		_module = module;
		// A null module is still stored; only an error is logged.
		if(_module == null){
			Debug.LogError("A Null Module is set to UI [" + name + "] ");
		}
	}
	
	protected GameObject LoadGameObject( string name )
	{
		return _module.LoadGameObject( name );
	}
	
	protected UnityEngine.Object LoadObject( string name )
	{
		return _module.LoadObject( name );
	}
	
	protected abstract void PreAssemble();
	
	public void ApplyLang()
	{
		AutoLangData langData = GetComponent<AutoLangData>();
		if( langData == null )
		{
			return;
		}
        
        foreach (AutoLangInfo info in langData.lableList)
        {
            // The ID is module*1000 + uiIndex*100 + lableIndex, so module 3, UI 2 and label 5 give
            // 3205. IDs stay distinct only while lableIndex is under 100 and uiIndex is under 10.
            int realID = ((int)_module.ModuleID) * 1000 + uiIndex * 100 + info.lableIndex;
            info.lable.text = GameUIClientLangDataForm.GetInstance().GetString(realID);
        }
	}
	
	// build in implement : release the widgets
	public virtual void Release()
	{
		_widgetContainer.Release();
	}
}
