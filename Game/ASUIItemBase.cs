/*
 * Base component for items placed in a factory container. Each item stores the id of its module,
 * looks that module up through the module manager on demand, and loads objects through it. Content
 * is stored and then passed to the subclass's SetContentImpl. Item events go out through one
 * delegate, which is cleared on post-remove. OnCreate builds widgets first and then fills labels
 * from language data.
 */
using UnityEngine;

public abstract class ASUIItemBase : WidgetOwner
{
    public delegate void ItemEventDele(int eventOp, ASUIItemBase item);

    public ItemEventDele OnItemEvent;

    public int id;

    protected object _content;

    public SteinModuleId _moduleId;


    #region 事件处理

    public ASteinUIModuleBase OwnerModule
    {
        get
        {
            // Looked up on every access rather than cached, so this yields null if the module is
            // missing or is not a UI module.
            return SteinModuleManager.GetInstance().GetModule(_moduleId) as ASteinUIModuleBase;
        }
    }

    protected void InvokeItemEvent(int eventOp)
    {
        if (OnItemEvent != null)
        {
            OnItemEvent(eventOp, this);
        }
    }

    public void SetModule(SteinModuleId module)
    {
        _moduleId = module;
    }

    public void ClearModule()
    {

    }
    #endregion


    public abstract void SetContentImpl(object content);

    protected void SetPrefab<T>(SUIFactoryContainer container, string prefabName,ASteinUIModuleBase module) where T : ASUIItemBase
    {
        // Loaded through the passed module, which need not be this item's owner module.
        var commInfo = SteinGeneralUtils.EnsureComponent<T>(module.LoadGameObject(prefabName));
        // The prefab is tagged with that module's id before the container receives it.
        commInfo.SetModule(module.ModuleID);
        container.SetPrefab(commInfo);
    }

    protected GameObject LoadGameObject(string name)
    {
        if (OwnerModule != null)
        {
            return OwnerModule.LoadGameObject(name);
        }
       
        return null;
    }

    public object GetData()
    {
        return _content;
    }

    #region Lifecycle
    public void OnCreate()
    {
        //组装控件
        AssembleWidget();
        //分配文字
        ApplyLang();
    }
    public virtual void OnAdd() { }
    public virtual void OnPostAdd() { }

    public virtual void OnRemove() { }

    public virtual void OnPostRemove()
    {
        // Dropping every handler here stops a reused item from calling listeners from its previous
        // use.
        OnItemEvent = null;
        _widgetContainer.Release();
    }

    public virtual void OnSpawned()
    {

    }
    public virtual void OnDespawned()
    {

    }
    #endregion

    public void SetContent(object content)
    {
        // Null is ignored, so the previous content and what it displays stay in place.
        if (content == null)
        {
            return;
        }
        _content = content;
        SetContentImpl(content);
    }

    public virtual void ClearContent()
    {
        _content = null;
    }

    public virtual void OnCommand(int op, object param = null)
    {


    }

    public void ApplyLang()
    {
        var data = GetComponent<AutoLangData>();
        if (data == null)
        {
            return;
        }

        foreach (var item in data.lableList)
        {
            // Example: moduleId 3, UIID 2 and lableIndex 5 give 3*1000 + 2*100 + 5 = 3205. A label
            // index above 99 or a UIID above 9 would run into the range of the next id.
            int languageId = (int)data.moduleId * 1000 + data.UIID * 100 + item.lableIndex;
            item.lable.text = GameUIClientLangDataForm.GetInstance().GetString(languageId);
        }
    }

    void OnDestroy()
    {
        if (_widgetContainer != null)
        {
            _widgetContainer.Release();
            Destroy(_widgetContainer);
        }
    }
}
