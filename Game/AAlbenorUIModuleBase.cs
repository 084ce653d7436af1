/*
 * Abstract base for modules that own a set of UI screens. Startup marks the module as initing, has
 * the subclass register its screens and then requests the module's UI resource. Once the resource
 * is ready, the state becomes Normal and queued commands are replayed. Commands go through
 * InternalProcessCommand to OpenUI and CloseUI. Those calls build or reuse screen instances from
 * the registry, hand them to the GUI manager and track them in Openned. Terminate closes every
 * open screen, destroys cached ones, empties the registry and releases the resource.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ASteinUIModuleBase : ASteinModuleBase
{
    /// <summary>
    /// Initing lasts from Startup until the UI resource reports ready, and Normal holds afterwards.
    /// </summary>
    protected enum UIModuleState
    {
        Initing,
        Normal
    }

    protected UIModuleState _state;

    protected UIResource _resData;

	/// <summary>
	/// When true, TryGetUI reuses one instance per index from _uiMap, and the flag is also passed
	/// to the GUI manager on every open and close.
	/// </summary>
	public abstract bool UseUICache
	{
		get;
	}

    /// <summary>
    /// Cached screen instances keyed by registration index; filled only when UseUICache is true.
    /// </summary>
    protected Dictionary<int, ASteinUIBase> _uiMap = new Dictionary<int, ASteinUIBase>();

    /// <summary>
    /// Screens the GUI manager accepted to open; an entry leaves only after a successful close or
    /// through RemoveFromOpenned.
    /// </summary>
    protected List<ASteinUIBase> Openned = new List<ASteinUIBase>();

    /// <summary>
    /// Registration index to prefab name and component type; TryGetUI refuses any index missing
    /// here.
    /// </summary>
    protected Dictionary<int, UIRegisttryData> UIRegist = new Dictionary<	int, UIRegisttryData>();

    public override void Startup(object param = null)
    {
        _state = UIModuleState.Initing;
        base.Startup(param);
        // Registration runs before the resource request because the ready callback replays cached
        // commands, and those look their indices up in UIRegist.
        this.RegistUIs();
        this.TryLoadUIRes();
    }

    public override void Terminate(object param)
    {
        base.Terminate(param);
        // Iterate over a copy because CloseUI removes entries from Openned, and changing a List
        // while enumerating it throws.
        var arr = new ASteinUIBase[Openned.Count];
        Openned.CopyTo(arr);

        for ( int i = 0; i < arr.Length; i++ )
        {
            CloseUI(arr[i]);
        }

        arr = null;

        // Cached screens closed just above are no longer in Openned, so the CloseUI inside
        // ClearUICache skips them.
        ClearUICache();

        UIRegist.Clear();

        if ( _resData != null )
        {
            _resData.Release();
            _resData = null;
        }
    }

    /// <summary>
    /// Commands run only once the resource is ready; until then the base class queues them, and
    /// ResourceReadyHandler replays them.
    /// </summary>
    protected override bool CanExecuteCommand()
    {
        return _resData != null && _resData.Ready;
    }
    protected override void OnCommandCached()
    {
    }
    protected abstract void RegistUIs();

    protected void TryLoadUIRes()
    {
        // The resource is requested once; further calls while _resData is set do nothing.
        if ( _resData == null )
        {
            _resData = SteinResourceManager.GetInstance().GetResource(SteinResType.UI, (int)ModuleID) as UIResource;
            _resData.ApplyResource(ResourceReadyHandler);

        }
    }

    private void ResourceReadyHandler(SteinResType dataType, int id)
    {
        _state = UIModuleState.Normal;
        ProcessCachedCommands();
    }
    public GameObject LoadGameObject(string name)
	{
        return _resData.Load(name, typeof(GameObject)) as GameObject;
	}

    public UnityEngine.Object LoadObject(string name)
    {
        return _resData.Load(name) as UnityEngine.Object;
    }

    /// <summary>
    /// Returns null and logs an error for an unregistered index. With caching, an existing instance
    /// is returned or a new one is created and stored. Without caching, every call instantiates a
    /// fresh copy of the prefab.
    /// </summary>
    protected ASteinUIBase TryGetUI(int index)
    {
        if ( !UIRegist.ContainsKey(index) )
        {
            Debug.LogError("TryGet UnRegisted UI[" + index + "][" + ModuleID + "]");
            return null;
        }

        var regData = UIRegist[index];
        ASteinUIBase ui = null;
        if (UseUICache)
        {
            ui = GetUIFromCache(index);
            if (ui == null)
            {
                ui = CreateUI(index, regData.uiName, regData.uiType);
                CacheUI(index, ui);
            }
        }
        else
        {
            ui = CreateUI(index, regData.uiName, regData.uiType);
        }
        
        if ( ui == null )
        {
            Debug.LogError("TryGetUI[" + index + "][" + regData.uiName + "] Failed");
        }

        return ui;
    }

    protected ASteinUIBase GetUIFromCache(int index)
    {
        if ( _uiMap.ContainsKey(index) )
        {
            return _uiMap[index];
        }

        return null;
    }

    /// <summary>
    /// The first instance stored for an index wins; a second one only logs a warning and is not
    /// stored.
    /// </summary>
    protected void CacheUI(int index, ASteinUIBase ui)
    {
        if ( _uiMap.ContainsKey(index) )
        {
            Debug.LogWarning("Caching Duplicated UI [" + index + "][" + ui.GetType() + "]\t");
            return;
        }

        _uiMap.Add(index, ui);
    }

    /// <summary>
    /// For every cached screen: close it if open, release it, remove it from the GUI manager and
    /// destroy its GameObject, then empty the map.
    /// </summary>
    protected void ClearUICache()
    {
        var keys = new List<int>(_uiMap.Keys);
        foreach ( var key in keys )
        {
            CloseUI(_uiMap[key]);
            _uiMap[key].Release();
            DestroyUI(_uiMap[key]);
        }
        _uiMap.Clear();

        keys.Clear();
        keys = null;
    }

    /// <summary>
    /// Instantiates the prefab, makes sure the registered component type is on it, binds it to this
    /// module and initialises it with its index; returns null if instantiation failed.
    /// </summary>
    protected ASteinUIBase CreateUI(int uiIndex,string uiname, Type type)
    {
        
        var go = InstantiateUI(uiname);
        if ( go == null )
        {
            Debug.LogError("CreateUI InstantiateUI[" + uiname + "] Failed");
            return null;
        }

        var ui = SteinGeneralUtils.EnsureComponent(go, type) as ASteinUIBase;
        ui.SetModule(this);
        ui.Init(uiIndex);
        
        return ui;
    }


    protected GameObject InstantiateUI(string uiname)
    {
        // Instantiation needs the loaded resource; before it is ready, this logs an error and
        // returns null.
        if ( _resData == null || !_resData.Ready )
        {
            Debug.LogError("UI Res Data Error");
            return null;
        }

        var prefab = _resData.Load(uiname, typeof(GameObject)) as GameObject;
        if ( prefab != null )
        {
            var go = GameObject.Instantiate(prefab) as GameObject;
            return go;
        }
        Debug.LogError("_resData.Load([" + uiname + "]) Failed");
        return null;
    }

    protected void DestroyUI(ASteinUIBase toDestroy)
    {
        SteinGUIManager.GetInstance().RemoveUI(toDestroy);
        GameObject.Destroy(toDestroy.gameObject);
    }

    /// <summary>
    /// Finds the first open screen whose GameObject name contains the registered prefab name, e.g.
    /// prefab "Bag" matches the instance "Bag(Clone)". Any exception from the lookup, such as an
    /// unregistered index, is logged and turned into null.
    /// </summary>
    public override	ASteinUIBase GetOpennedUi(int index)
	{
        try
        {
            return Openned.Find(x => x.name.Contains(UIRegist[index].uiName));
        }
        catch (Exception ex)
        {
            Debug.LogError("GetOpennedUi [" + index + "]");
            Debug.LogError(ex.ToString());
            return null;
        }
    }

    protected override void InternalProcessCommand(AModuleCommandBase command)
    {
        // Only UI and Custom commands are handled; every other command type is ignored.
        switch (command.commandType)
        {
            case AModuleCommandBase.CommandType.UI:

                ProcessUICommand(command as UIControlCommand);
                break;
			case AModuleCommandBase.CommandType.Custom:

				ProcessCustomCommand(command as CustomModuleCommand);

				break;
        }
    }
    protected void ProcessUICommand(UIControlCommand command)
    {
        switch ( command.uiCommand )
        {
            case UIControlCommand.UICommand.Open:
                OpenUI(command.uiIndex, command.targetLayer, command.param);
                break;
            case UIControlCommand.UICommand.Close:
                CloseUI(command.uiIndex, command.param);
                break;
            // Switch toggles the screen: it opens when no open instance is found and closes
            // otherwise.
            case UIControlCommand.UICommand.Switch:
                
                ASteinUIBase existUI = GetOpennedUi(command.uiIndex);

                if (existUI == null)
                {
                    OpenUI(command.uiIndex, command.targetLayer, command.param);
                }
                else
                {
                    CloseUI(command.uiIndex, command.param);
                }

                break;
            default:
                break;
        }

        // The callback runs after the command is handled, whether or not the open or close
        // succeeded.
        if ( command.callback != null )
        {
            command.callback();
        }
    }

    /// <summary>
    /// The forced layer applies only to 2D screens. A screen joins Openned only if the GUI manager
    /// accepts it. A screen already in the list logs a warning, but OnOpenComplete still runs.
    /// </summary>
    public void OpenUI(int uiIndex, SteinUILayer forceLayer, object param = null)
    {
        var ui = TryGetUI(uiIndex);
        if (ui is AStein2DUIBase)
        {
            (ui as AStein2DUIBase).ForceUILayer(forceLayer);
        }

        if (SteinGUIManager.GetInstance().TryOpenUI(ui, param, this.UseUICache))
        {
            if (!Openned.Contains(ui))
            {
                Openned.Add(ui);
            }
            else
            {
                Debug.LogWarning("Openning an openned ui [" + ui.GetType() + "]");
            }

            ui.OnOpenComplete(param);
        }

    }

    /// <summary>
    /// Without a layer, SteinUILayer.Close is passed as the forced layer.
    /// </summary>
    public void OpenUI(int uiIndex, object param = null)
    {
        OpenUI(uiIndex, SteinUILayer.Close, param);
    }



    /// <summary>
    /// Does nothing when no open instance matches the index, because CloseUI ignores null.
    /// </summary>
    public void CloseUI(int uiIndex, object param = null)
    {
        ASteinUIBase ui = GetOpennedUi(uiIndex);
        CloseUI(ui, param);
    }

    /// <summary>
    /// ShowUI and HideUI pass the open instance, or null when none matches, straight to the GUI
    /// manager.
    /// </summary>
    public void ShowUI(int uiIndex)
    {
        SteinGUIManager.GetInstance().ShowUI(GetOpennedUi(uiIndex));
    }
    public void HideUI(int uiIndex)
    {
        SteinGUIManager.GetInstance().HideUI(GetOpennedUi(uiIndex));
    }
    /// <summary>
    /// Ignores null and screens not in Openned; a screen stays listed if the GUI manager refuses to
    /// close it.
    /// </summary>
    public void CloseUI(ASteinUIBase toClose, object param = null)
    {
        if ( toClose == null )
        {
            return;
        }

        if (!Openned.Contains(toClose))
        {
            return;
        }

        if ( SteinGUIManager.GetInstance().TryCloseUI(toClose, param,UseUICache) )
        {
            Openned.Remove(toClose);
        }
    }

    /// <summary>
    /// Drops the screen from tracking without asking the GUI manager to close it.
    /// </summary>
    public void RemoveFromOpenned(ASteinUIBase toClose)
    {
        if (toClose != null && Openned.Contains(toClose))
        {
            Openned.Remove(toClose);
        }
    }
}

/// <summary>
/// Registration entry: the prefab name loaded from the module's UI resource and the component type
/// ensured on the instance.
/// </summary>
public struct UIRegisttryData
{
    public Type uiType;
    public string uiName;

    public UIRegisttryData(string uiName, Type uiType)
    {
        this.uiName = uiName;
        this.uiType = uiType;
    }
}
