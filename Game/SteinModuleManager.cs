/*
 * Singleton entry point for running commands on modules. CallModule runs a command on a loaded
 * module, or caches it and asks the factory to load that module. When the factory raises
 * ModuleReadyEvent, the new module is added and started, then the commands cached for its ID are
 * replayed. Startup must run before any other call, because it subscribes to the factory and
 * creates both the module list and the cache.
 */
using System.Collections.Generic;

public class SteinModuleManager
{
    private static SteinModuleManager _instance = null;

    private SteinModuleManager()
    {

    }

    public static SteinModuleManager GetInstance()
    {
        if(_instance == null)
        {
            _instance = new SteinModuleManager();
        }
        return _instance;
    }

    private ModuleList _moduleList;
    private ModuleCommandCache _callCachae;

    public void Startup(object param = null)
    {
        SteinModuleFactory.GetInstance().ModuleReadyEvent += this.SteinModuleManager_ModuleReadyEvent;
        _moduleList = new ModuleList();
        _callCachae = new ModuleCommandCache();
    }

    public void Terminate(object param = null)
    {
        SteinModuleFactory.GetInstance().ModuleReadyEvent -= this.SteinModuleManager_ModuleReadyEvent;
        _moduleList.Clear();
    }

    public void CallModule(AModuleCommandBase command)
    {
        ASteinModuleBase existingModule = this._moduleList.GetModule(command.targetModuleID);

        if(existingModule != null)
        {
            // The target is filled in here because commands are built with only a module ID.
            command.targetModule = existingModule;
            command.ExecuteCommand();
        }
        else
        {
            // The command is cached before loading because the factory raises its event
            // synchronously inside LoadModule; the replay then finds this command already stored.
            this._callCachae.CacheCommand(command);
            this.LoadModule(command.targetModuleID);
        }
    }

    public ASteinModuleBase GetModule(SteinModuleId moduleId)
    {
        ASteinModuleBase existingModule = this._moduleList.GetModule(moduleId);
        if(existingModule != null)
        {
            return existingModule;
        }
        else
        {
            return null;
        }
    }

    

    private void LoadModule(SteinModuleId moduleId)
    {
        SteinModuleFactory.GetInstance().LoadModule(moduleId);
    }

    public void RemoveModule(SteinModuleId moduleId)
    {
        ASteinModuleBase existingModule = this._moduleList.GetModule(moduleId);
        if(existingModule != null)
        {
            this._moduleList.RemoveModule(moduleId);
            existingModule = null;
        }

    }

    public void Release()
    {
        this._moduleList.Clear();
    }

    private void SteinModuleManager_ModuleReadyEvent(ASteinModuleBase newModule)
    {
        // If a module with this ID is already listed, AddNewModule ignores the new instance and
        // the replay goes to the listed module.
        this._moduleList.AddNewModule(newModule) ;
        this.ExecuteCachedCalls(newModule.ModuleID);

    }

    public void ExecuteCachedCalls(SteinModuleId moduleId)
    {
        IEnumerable<AModuleCommandBase> cachedCommands = _callCachae.RetrievesCommands(moduleId);
        // Null means nothing was cached for this module.
        if( cachedCommands == null)
        {
            return;
        }
        foreach(AModuleCommandBase cached in cachedCommands)
        {
            // The target is resolved by ID from the list, so each command reaches whichever module
            // is registered under that ID.
            cached.targetModule = _moduleList.GetModule(cached.targetModuleID);
            cached.ExecuteCommand();
        }
    }

    public ASteinUIBase GetOpeningUI(SteinModuleId moduleId, int uiid)
    {
        return this._moduleList.GetOpennedUi(moduleId, uiid);
    }
}
