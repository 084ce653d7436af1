/*
 * A singleton created on first use keeps two tables: GameFunction objects keyed by
 * GameFunctionType, and per-type building position values. Init fills the function table once,
 * Terminate releases and clears it, and the query methods read it. ExecuteFunction runs a function
 * only when its active flag is set. Otherwise it maps the type to a numeric code and shows an
 * alert through AlertHelper. The constructor never calls Init, so every lookup finds nothing until
 * Init has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameFunctionManager 
{

    public const string BuildingName_GongHui = "GongHui";

    public const string BuildingName_JingJiChang = "JingJiChang";

    public const string BuildingName_RanShaoYuanZhen = "RanShaoYuanZhen";

    public const string BuildingName_ShangRen = "ShangRen";

    public const string BuildingName_ShiGuangZhiXu = "ShiGuangZhiXu";

    public const string BuildingName_YingXiongShiLian = "YingXiongShiLian";

    public const string BuildingName_YouXiang = "YouXiang";

    public const string BuildingName_ZhanYi = "ZhanYi";

    public const string BuildingName_ZhaoHuanBaoXiang = "ZhaoHuanBaoXiang";

    public const string BuildingName_ZhuangBeiFuMo = "ZhuangBeiFuMo";

    public const string BuildingName_DiJingShangRen = "DiJingShangRen";

    public const string BuildingName_ShenMiShangDi = "ShenMiShangDi";

    /// <summary>
    /// BuildingName_Mail holds the same string as BuildingName_YouXiang, so either constant refers
    /// to that building.
    /// </summary>
    public const string BuildingName_Mail = "YouXiang";

    protected static GameFunctionManager _instance;

    /// <summary>
    /// Init sets this and Terminate clears it. It stops a second Init from calling Dictionary.Add
    /// with keys already present, which would throw.
    /// </summary>
    protected bool _inited;

    protected Dictionary<GameFunctionType,GameFunction> functionMap;
    /// <summary>
    /// These values are fixed in the constructor and are left unchanged by Init and Terminate.
    /// </summary>
    private Dictionary<GameFunctionType,float> _buildingPosMap;

    protected GameFunctionManager() 
    {
        var buildingPosMap = new Dictionary<GameFunctionType,float>();
        buildingPosMap.Add(GameFunctionType.Guide,1.0f);
        buildingPosMap.Add(GameFunctionType.Arena,-0.24f);
        buildingPosMap.Add(GameFunctionType.BurnningCrusade,1.0f);
        buildingPosMap.Add(GameFunctionType.Shop,0.0f);
        buildingPosMap.Add(GameFunctionType.TimePortal,-1.0f);
        buildingPosMap.Add(GameFunctionType.HeroTrail,0.67f);
        buildingPosMap.Add(GameFunctionType.Mail,-0.4f);
        buildingPosMap.Add(GameFunctionType.MainCampaign,-0.74f);
        buildingPosMap.Add(GameFunctionType.SummonChest,-0.24f);
        buildingPosMap.Add(GameFunctionType.EquipEnhance,0.25f);
        buildingPosMap.Add(GameFunctionType.GoblinShop,-1.0f);
        buildingPosMap.Add(GameFunctionType.BlackMarket,-1.0f);
        _buildingPosMap = buildingPosMap;
        functionMap = new Dictionary<GameFunctionType, GameFunction>();
    }

    /// <summary>
    /// The first call creates the instance, and every later call returns that same object.
    /// </summary>
    public static GameFunctionManager GetInstance()
    {
        if(_instance==null)
        {
            _instance = new GameFunctionManager();
        }
        return _instance;
    }
    public float GetBuildingPos(GameFunctionType type)
    {
        // Types absent from the table, such as HeroList, ItemBag and FragmentBag, return this 0.0f
        // default, the same value Shop is given explicitly.
        float pos = 0.0f;
        _buildingPosMap.TryGetValue(type, out pos);
        return pos;
    }

    /// <summary>
    /// Each function receives its starting GameFunctionState here. The codes 1001 to 2501 passed to
    /// the building, arena and expedition functions are the same values GetFunctionState returns
    /// for those types. For example, Arena is built with 1001 and maps to 1001 there.
    /// </summary>
    public void Init()
	{
        if(_inited)
        {
            return;
        }
		_inited = true;
		AddGameFunction(GameFunctionType.MainCampaign,new OpenUIFunction(SteinModuleId.Chapter,0,UIControlCommand.UICommand.Open,SteinUILayer.FirstPopup,GameFunctionState.Unlock));
		AddGameFunction(GameFunctionType.Shop,new BuildingFunctionStateFunction(2000, SteinModuleId.Shop, 0 ,UIControlCommand.UICommand.Switch, GameFunctionState.Lock));
        AddGameFunction(GameFunctionType.BurnningCrusade,new OpenExpeditionFunction(1008,64, GameFunctionState.Lock));
        AddGameFunction(GameFunctionType.EquipEnhance, new BuildingFunctionStateFunction(1005, SteinModuleId.Enchant, 0 ,UIControlCommand.UICommand.Open, GameFunctionState.Lock));
        AddGameFunction(GameFunctionType.Mail,new OpenUIFunction(SteinModuleId.GameEmail,0,UIControlCommand.UICommand.Switch, GameFunctionState.Unlock));
		AddGameFunction(GameFunctionType.SummonChest,new OpenUIFunction(SteinModuleId.TreasureChest,0,UIControlCommand.UICommand.Switch, GameFunctionState.Unlock));
        AddGameFunction(GameFunctionType.Guide, new BuildingFunctionStateFunction(1009, SteinModuleId.DailySignin, 0 ,UIControlCommand.UICommand.Switch, GameFunctionState.Lock));
        AddGameFunction(GameFunctionType.GoblinShop, new BuildingTimeLimitStateFunction(5,2500, SteinModuleId.Shop, 4,UIControlCommand.UICommand.Switch, GameFunctionState.None));
        AddGameFunction(GameFunctionType.BlackMarket, new BuildingTimeLimitStateFunction(7,2501, SteinModuleId.Shop, 3,UIControlCommand.UICommand.Switch, GameFunctionState.None));
        AddGameFunction(GameFunctionType.HeroList, new OpenUIFunction(SteinModuleId.HeroInfo, 0, UIControlCommand.UICommand.Open, GameFunctionState.Unlock));
		AddGameFunction(GameFunctionType.ItemBag, new OpenUIFunction(SteinModuleId.RoleBag, 0, UIControlCommand.UICommand.Open, GameFunctionState.Unlock));
		AddGameFunction(GameFunctionType.FragmentBag, new OpenUIFunction(SteinModuleId.RoleBag, 5, UIControlCommand.UICommand.Open, GameFunctionState.Unlock));
        AddGameFunction(GameFunctionType.TimePortal, new BuildingFunctionStateFunction(1004, SteinModuleId.DailyGoals, 2 ,UIControlCommand.UICommand.Open, GameFunctionState.Lock));
        AddGameFunction(GameFunctionType.HeroTrail, new BuildingFunctionStateFunction(1007, SteinModuleId.DailyGoals, 3,UIControlCommand.UICommand.Open, GameFunctionState.Lock));
		AddGameFunction(GameFunctionType.Arena,new OpenArenaFunction(1001,44, GameFunctionState.Lock));
    }

    /// <summary>
    /// This clears the flag and empties the map after calling Release on every function, so a later
    /// Init can rebuild the table from scratch.
    /// </summary>
    public void Terminate() 
    {
        _inited = false;
        foreach(GameFunction fun in functionMap.Values)
        {
            fun.Release();
        }
        functionMap.Clear();
    }

    /// <summary>
    /// The type is stamped onto the function before it is stored. Registering the same type twice
    /// makes Dictionary.Add throw.
    /// </summary>
    private void AddGameFunction(GameFunctionType type, GameFunction fun) 
    {
        fun.functionType = type;
        functionMap.Add(type, fun);
    }

    /// <summary>
    /// A type that was never registered counts as inactive, so ExecuteFunction treats it the same
    /// as a locked function.
    /// </summary>
    public bool IsActive(GameFunctionType type) 
    {
        GameFunction func = null;
        if(functionMap.TryGetValue(type, out func)) 
        {
            return func.active; 
        }

        return false;
    }

    public GameFunction GetFunction(GameFunctionType type) 
    {
        GameFunction func = null;
        functionMap.TryGetValue(type, out func);
        return func;
    }

    public bool TryGetFunction(GameFunctionType type, out GameFunction func)
    {
        return functionMap.TryGetValue(type, out func);
    }

    public bool ExecuteFunction(GameFunctionType type) 
    {
        // The indexer below cannot miss, because IsActive returns true only for a registered type.
        // Missing and inactive types both fall through to the alert and return false.
        if (IsActive(type))
        {
            functionMap[type].Exectute();
            return true;
        }
        else
        {
            ShowAlertByType(type);

            return false;
        }
    }


    /// <summary>
    /// A state sent for an unregistered type is dropped without error, including any call made
    /// before Init.
    /// </summary>
    public void UpdateState(GameFunctionType type, GameFunctionState state) 
    {
        if(functionMap.ContainsKey(type)) 
        {
            functionMap[type].SetState(state);
        }
    }

    /// <summary>
    /// Each entry is logged as its type followed by its current State.
    /// </summary>
    public void PrintState() 
    {
        foreach(KeyValuePair<GameFunctionType, GameFunction> kv in functionMap) 
        {
            Debug.Log("[" + kv.Key + "]State[" + kv.Value.State + "]");
        }
    }

    /// <summary>
    /// This returns the code the matching function was built with in Init. Mail, MainCampaign,
    /// SummonChest and every unlisted type, such as HeroList, keep -1.
    /// </summary>
    private int GetFunctionState(GameFunctionType type) 
    {
        int state = -1;
        switch (type) 
        {
		case GameFunctionType.Guide: { state = 1009; break; }
		case GameFunctionType.Arena: { state = 1001; break; }
        case GameFunctionType.BurnningCrusade: { state = 1008; break; }
        case GameFunctionType.Shop: { state = 2000; break; }
        case GameFunctionType.TimePortal: { state = 1004; break; }
        case GameFunctionType.HeroTrail: { state = 1007; break; }
        case GameFunctionType.Mail: { break; }
        case GameFunctionType.MainCampaign: { break; }
        case GameFunctionType.SummonChest: {break; }
        case GameFunctionType.EquipEnhance: { state = 1005; break; }
        case GameFunctionType.GoblinShop: { state = 2500; break; }
        case GameFunctionType.BlackMarket: { state = 2501;break; }
        }
        return state;
    }

    /// <summary>
    /// An inactive Arena yields 1001 and goes to CheckLevel_UnLockFunction. An inactive Mail yields
    /// -1 and shows alert 1000.
    /// </summary>
    private void ShowAlertByType(GameFunctionType type) 
    {
        int state = GetFunctionState(type);
        if(state == -1)
        {
            AlertHelper.ShowAlert(1000);
        }
        else
        {
            AlertHelper.CheckLevel_UnLockFunction(state);
        }
    }
}
