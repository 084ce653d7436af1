/*
 * Defines the command objects passed to modules and a per-module store that holds them until the
 * target can run them. Each command records a target module ID, a kind (UI, Custom or SceneUI) and
 * an optional param. The concrete classes add an operation code, a scene-load listener, or a UI
 * open/close/switch request with index, layer and callback. ExecuteCommand forwards to the module
 * held in targetModule, so that field must be assigned first, as SteinModuleManager does.
 * ModuleCommandCache groups pending commands by target ID and hands back a module's whole group
 * once, dropping it from the store.
 */
using System.Collections.Generic;

public abstract class AModuleCommandBase
{
    public SteinModuleId targetModuleID;
    public ASteinModuleBase targetModule;
    public CommandType commandType;
    public object param;

    public AModuleCommandBase(CommandType type, SteinModuleId targetModule)
    {
        this.commandType = type;
        this.targetModuleID = targetModule;
    }

    /// <summary>
    /// No constructor sets targetModule; calling this while it is still null throws
    /// NullReferenceException.
    /// </summary>
    public void ExecuteCommand()
    {
        this.targetModule.ExecuteCommand(this);
    }

    public enum CommandType
    {
        UI,
        Custom,
        SceneUI,
    }
}

public class CustomModuleCommand : AModuleCommandBase
{
    public int operation;
    public CustomModuleCommand(SteinModuleId targetModule, int operation = 0, object param = null)
    : base(AModuleCommandBase.CommandType.Custom, targetModule)
    {
        this.operation = operation;
        this.param = param;
    }
}

public class SceneUICommand : AModuleCommandBase
{
    public int operation;
    public SceneLoadEventDele sceneEventCallListener;
    /// <summary>
    /// Always targets SteinModuleId.SceneUI, so callers pass only the operation, param and
    /// listener.
    /// </summary>
    public SceneUICommand(int operation, object param = null, SceneLoadEventDele listener = null)
    : base(AModuleCommandBase.CommandType.SceneUI, SteinModuleId.SceneUI)
    {
        this.operation = operation;
        this.param = param;
        this.sceneEventCallListener = listener;
    }

}

public class UIControlCommand : AModuleCommandBase
{
    public enum UICommand
    {
        Open,
        Close,
        Switch
    }
    public UICommand uiCommand;
    public int uiIndex;
    public SteinUILayer targetLayer;
    public SteinSimpleDele callback;
    public UIControlCommand(UICommand command, SteinModuleId targetModule, int index = 0, object param = null, SteinSimpleDele callback = null)
    : base(AModuleCommandBase.CommandType.UI, targetModule)
    {
        this.uiCommand = command;
        this.uiIndex = index;
        // This overload leaves targetLayer as SteinUILayer.Close; the other overload lets the
        // caller force a layer.
        this.targetLayer = SteinUILayer.Close;
        this.param = param;
        this.callback = callback;
    }
    
    public UIControlCommand(UICommand command, SteinModuleId targetModule, int index, SteinUILayer forceLayer, object param = null, SteinSimpleDele callback = null)
    : base(AModuleCommandBase.CommandType.UI, targetModule)
    {
        this.uiCommand = command;
        this.uiIndex = index;
        this.targetLayer = forceLayer;
        this.param = param;
        this.callback = callback;
    }

}

public class ModuleCommandCache
{
    private Dictionary<SteinModuleId, ListCache<AModuleCommandBase>> _moduleCallCache = new Dictionary<SteinModuleId, ListCache<AModuleCommandBase>>();

    public ModuleCommandCache()
    {

    }

    /// <summary>
    /// Creates two generic dictionary instances and discards them; no field or cached command is
    /// touched.
    /// </summary>
    public void _fixJitIssue()
    {
        Dictionary<int, AModuleCommandBase> d1 = new Dictionary<int, AModuleCommandBase>();
        Dictionary<int, ASteinUIBase> d2 = new Dictionary<int, ASteinUIBase>();
    }

    public void CacheCommand(AModuleCommandBase newCall)
    {
        // Commands aimed at SteinModuleId.None are dropped without notice.
        if(newCall.targetModuleID == SteinModuleId.None)
        {
            return;
        }
        
        // The first command for a module creates its ListCache; later ones, including repeats of
        // the same command, go into that same list.
        if(!this._moduleCallCache.ContainsKey(newCall.targetModuleID))
        {
            ListCache<AModuleCommandBase> newCallCache = new ListCache<AModuleCommandBase>();
            this._moduleCallCache.Add(newCall.targetModuleID, newCallCache);
        }
        this._moduleCallCache[newCall.targetModuleID].Cache(newCall);
    }

    public IEnumerable<AModuleCommandBase> RetrievesCommands(SteinModuleId moduleID)
    {
        if(this._moduleCallCache.ContainsKey(moduleID))
        {
            // The entry is removed after reading, so a second call for the same ID returns null
            // until something new is cached; callers must check for null.
            IEnumerable<AModuleCommandBase> cached = this._moduleCallCache[moduleID].GetAllCache();
            this._moduleCallCache.Remove(moduleID);
            return cached;
        }
        else
        {
            return null;
        }

    }
}
