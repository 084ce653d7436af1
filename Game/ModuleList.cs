/*
 * Holds the live modules keyed by ModuleID and ties their lifecycle to membership: adding starts a
 * module, and removing or clearing terminates it. At most one module per ID is held. A second add
 * with an ID already present is ignored, and that new instance is never started.
 */
using System.Collections.Generic;

public class ModuleList
{
    private Dictionary<SteinModuleId, ASteinModuleBase> ModuleCache = new Dictionary<SteinModuleId, ASteinModuleBase>();

    public ModuleList()
    {

    }

    public void AddNewModule(ASteinModuleBase newModule)
    {
        if(this.ModuleCache.ContainsKey(newModule.ModuleID))
        {
            return;
        }
        // Startup runs before insertion, so a module is already registered as a message listener
        // by the time GetModule can return it.
        newModule.Startup(null);
        this.ModuleCache.Add(newModule.ModuleID, newModule);

    }

    public void RemoveModule(SteinModuleId moduleId)
    {
        ASteinModuleBase toRemove = null;
        if(ModuleCache.TryGetValue(moduleId, out toRemove))
        {
            this.RemoveModule(toRemove);
        }
    }

    public void RemoveModule(ASteinModuleBase toRemove)
    {
            toRemove.Terminate();
            ModuleCache.Remove(toRemove.ModuleID);
    }

    public ASteinModuleBase GetModule(SteinModuleId moduleId)
    {
        if (this.ModuleCache.ContainsKey(moduleId))
        {
            return this.ModuleCache[moduleId];
        }
        else
        {
            return null;
        }
    }

    public void Clear()
    {
        // Every module is terminated before the dictionary is emptied.
        foreach (ASteinModuleBase existingModule in ModuleCache.Values)
        {
            existingModule.Terminate();
        }
        this.ModuleCache.Clear();
    }

    /// <summary>
    /// Returns null when no module with this ID is loaded; otherwise the module answers, and the
    /// base implementation also returns null.
    /// </summary>
    public ASteinUIBase GetOpennedUi(SteinModuleId moduleId, int uiid)
    {
        ASteinModuleBase existModule = this.GetModule(moduleId);
        if (existModule == null)
        {
            return null;
        }
        return existModule.GetOpennedUi(uiid);
    }

}
