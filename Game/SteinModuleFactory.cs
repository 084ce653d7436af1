/*
 * Singleton that maps module IDs to module classes and creates modules on request. The type map is
 * filled when the first instance is built. LoadModule creates a fresh instance with the type's
 * parameterless constructor and announces it through ModuleReadyEvent instead of returning it. A
 * subscriber such as SteinModuleManager must be attached for the new module to be kept. Unknown
 * IDs are logged as errors and create nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SteinModuleFactory
{
    private static SteinModuleFactory _instance = null;

    private SteinModuleFactory()
    {
        RegistModules();
    }

    public static SteinModuleFactory GetInstance()
    {
        if(_instance == null)
        {
            _instance = new SteinModuleFactory();
        }
        return _instance;
    }

    /// <summary>
    /// Receives each newly created module before it has been started.
    /// </summary>
    public delegate void SteinModuleReadyDele(ASteinModuleBase newModule);
    
    public event SteinModuleReadyDele ModuleReadyEvent;

    protected void InvokeModuleReadyEvent(ASteinModuleBase newModule)
    {
        // The null check skips raising the event when nothing is subscribed.
        if(this.ModuleReadyEvent != null)
        {
            this.ModuleReadyEvent(newModule);
        }
    }

    public void LoadModule(SteinModuleId moduleId)
    {
        if(!_moduleTypeMap.ContainsKey(moduleId))
        {
            Debug.LogError("Trying to Load an Unregisted Module moduleId["+moduleId+"]");
            return;
        }
        // Every call creates a new instance, even if a module with this ID is already loaded;
        // ModuleList then keeps the first one. If the type does not derive from ASteinModuleBase,
        // the as-cast yields null.
        ASteinModuleBase newModule = Activator.CreateInstance(_moduleTypeMap[moduleId]) as ASteinModuleBase;
        this.InvokeModuleReadyEvent(newModule);
    }

    /// <summary>
    /// Static map shared by all instances; only the private constructor fills it.
    /// </summary>
    private static Dictionary<SteinModuleId, Type> _moduleTypeMap = new Dictionary<SteinModuleId, Type>();

    private void RegistModules()
    {
        RegistModule(SteinModuleId.MainMenu, typeof(MainMenuModule));
        RegistModule(SteinModuleId.SceneLoading, typeof(SceneLoadingModule));
        RegistModule(SteinModuleId.Fight, typeof(FightModule));
        RegistModule(SteinModuleId.CombatResult, typeof(BattleResultModule));
        RegistModule(SteinModuleId.Tip, typeof(TipModule));
        RegistModule(SteinModuleId.HeroInfo, typeof(HeroInfoModule));
        RegistModule(SteinModuleId.RoleBag, typeof(RoleBagModule));
        RegistModule(SteinModuleId.SceneUI, typeof(SceneUIModule));
        RegistModule(SteinModuleId.Chapter, typeof(ChapterModule));
        RegistModule(SteinModuleId.FunctionMenu, typeof(FunctionMenuModule));
        RegistModule(SteinModuleId.Team, typeof(TeamModule));
        RegistModule(SteinModuleId.TeamInfo, typeof(TeamInfoModule));
        RegistModule(SteinModuleId.Alert, typeof(AlertModule));
        RegistModule(SteinModuleId.Sweep, typeof(SweepModule));
        RegistModule(SteinModuleId.Shop, typeof(ShopModule));
        RegistModule(SteinModuleId.VIP, typeof(VIPModule));
        RegistModule(SteinModuleId.DailyGoals, typeof(DailyGoalsModule));
        RegistModule(SteinModuleId.Arena, typeof(ArenaModule));
        RegistModule(SteinModuleId.TreasureChest, typeof(TreasureChestModule));
        RegistModule(SteinModuleId.DailySignin, typeof(DailySigninModule));
        RegistModule(SteinModuleId.Enchant, typeof(EnchantModule));  
        RegistModule(SteinModuleId.GameEmail, typeof(GameEmailModule));  
        RegistModule(SteinModuleId.Guide, typeof(GuideModule));  
        RegistModule(SteinModuleId.Expedition, typeof(ExpeditionModule));
    }

    private void RegistModule(SteinModuleId moduleId, Type moduleType)
    {
        // The first type registered for an ID wins; later registrations for the same ID are
        // ignored.
        if(!_moduleTypeMap.ContainsKey(moduleId))
        {
            _moduleTypeMap.Add(moduleId, moduleType);
        }
    }
}
