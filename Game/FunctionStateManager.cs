/*
 * Keeps one cache of FunctionState objects keyed by function id and raises an event when one
 * changes. Ids are sorted into kinds by range, and CreateFunctionState builds the matching
 * subclass the first time an id is updated. Server data arrives through the Update overloads or as
 * a VIP string parsed by UpdateVIPFunctionState, and both funnel into Update(id, state, num,
 * triggerEvent), which writes into the cached object. Queries return false or -1 for ids never
 * updated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FunctionStateManager
{
	public const int FunId_VIP_Start = 1;
	public const int FunId_VIP_End = 999;
	public const int FunId_Level_Start = 1000;
	public const int FunId_Level_End = 1999;
	public const int FunId_NOLevel_Start = 2000;
	public const int FunId_NOLevel_End = 2999;

    private static FunctionStateManager _instance;

    private Dictionary<int, FunctionState> _funStateList = new Dictionary<int, FunctionState>();

    public static FunctionStateManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new FunctionStateManager();
        }
        return _instance;
    }

    public event FunctionStateUpdateDele OnFunctionStateUpdate;

    protected void InvokeUpdateEvent(FunctionStateEvt evt, FunctionState fun)
    {
        if (this.OnFunctionStateUpdate != null)
        {
            this.OnFunctionStateUpdate(evt, fun);
        }
    }

    public FunctionState Find(int funId)
    {
        FunctionState res = null;
        this._funStateList.TryGetValue(funId, out res);
        return res;
    }

    public FunctionState Update(int id, sbyte state, int num = -1, bool triggerEvent = true)
    {
        FunctionState fun = this.Find(id);
        // The old count is read before fun.Update so the comparison below sees the previous value;
        // a new entry counts as -1.
        sbyte oldState = fun == null ? (sbyte)-1 : fun.State;
        int oldCount = fun == null ? -1 : fun.Count;
        // The first update for an id builds the subclass chosen by its range and caches it.
        if (fun == null)
        {
            fun = this.CreateFunctionState(id);
            this._funStateList.Add(id, fun);
        }
        fun.Update(state, num);

        if (triggerEvent)
        {
            this.InvokeUpdateEvent(FunctionStateEvt.UpdateState, fun);
            // Count event only on a change, e.g. a new entry updated with the default num -1
            // raises UpdateState alone.
            if (oldCount != fun.Count)
            {
                this.InvokeUpdateEvent(FunctionStateEvt.UpdateCount, fun);
            }
        }

        return fun;
    }
    /// <summary>
    /// Copies the id, state and count of newFun into the cached entry with events on; the returned
    /// object is newFun itself, not the cached one.
    /// </summary>
    public FunctionState Update(FunctionState newFun)
    {
        if (newFun == null)
        {
            return null;
        }
        this.Update(newFun.ID, newFun.State, newFun.Count);
        return newFun;
    }

    public void Update(FunctionState[] funArr)
    {
        if (funArr == null || funArr.Length <= 0)
            return;

        // Null entries are skipped; every other entry is applied in order with events on.
        for (int i = 0; i < funArr.Length; ++i)
        {
            FunctionState newFun = funArr[i];
            if (newFun == null)
            {
                continue;
            }
            this.Update(newFun.ID, newFun.State, newFun.Count);
        }
    }

    /// <summary>
    /// Drops every subscriber as well as every cached state, so listeners must subscribe again
    /// afterwards.
    /// </summary>
    public void Terminate()
    {
        this.OnFunctionStateUpdate = null;
        this._funStateList.Clear();
    }

    public bool IsUnLockShow(int funId)
    {
        FunctionState funState = this.Find(funId);
        return funState == null ? false : funState.IsUnLockShow;
    }

    public bool IsUnLockUse(int funId)
    {
        FunctionState funState = this.Find(funId);
        return funState == null ? false : funState.IsUnLockUse;
    }

    public bool IsCountOk(int funId, int num)
    {
        FunctionState funState = this.Find(funId);
        return funState == null ? false : funState.IsCountOk(num);
    }

    public int GetMaxCount(int funId)
    {
        FunctionState funState = this.Find(funId);
        return funState == null ? -1 :funState.MaxCount;
    }

    public bool IsUnLockUseAndCountOk(int funId, int num = -1)
    {
        FunctionState funState = this.Find(funId);
        return funState == null ? false : funState.IsUnLockUseAndCountOk(num);
    }

    /// <summary>
    /// Only Level and Shop entries carry a level condition; VIP entries and unknown ids give -1.
    /// </summary>
    public int GetUnLockLevel(int funId)
    {
        FunctionState funState = this.Find(funId);
        if (funState == null) return -1;

        if (funState.type == FunctionState.FunctionType.Shop || funState.type == FunctionState.FunctionType.Level)
        {
            LevelFunctionState lvFunState = funState as LevelFunctionState;
            return lvFunState == null ? -1 : lvFunState.ConditionValue;
        }
        return -1;
    }

    public void UpdateVIPFunctionState(string funStr)
    {
        FunctionState[] funStateArr = ParseVIPFunList(funStr, ';', ',');
        this.Update(funStateArr);
    }

    /// <summary>
    /// Expects entries joined by splitExternal, each being id, state and count joined by
    /// splitInternal. For example, "5,2,3;1001,1,-1" gives VIP state 5 at UnLockUse with count 3
    /// and level state 1001 visible with count -1. These objects are temporary, because Update
    /// copies their fields into the cache. A non-number field makes Parse throw, and an entry with
    /// fewer than three fields throws IndexOutOfRangeException.
    /// </summary>
    private FunctionState[] ParseVIPFunList(string str, char splitExternal, char splitInternal)
    {
        // Null or empty input yields null, which Update(FunctionState[]) ignores.
        if (str == null || str.Equals(string.Empty)) return null;

        var strArr = str.Split(splitExternal);
        var funStateArr = new FunctionState[strArr.Length];
        for (int i = 0; i < strArr.Length; ++i)
        {
            var arr = strArr[i].Split(splitInternal);

            var funId = int.Parse(arr[0]);
            var state = sbyte.Parse(arr[1]);
            var num = int.Parse(arr[2]);

            funStateArr[i] = this.CreateFunctionState(funId);
            funStateArr[i].Update(state, num);
        }
        return funStateArr;
    }



    /// <summary>
    /// Returns -1 for unknown ids, non-VIP entries or a state other than the two unlock levels.
    /// </summary>
    public sbyte GetVipLevel_OkState(int funId, sbyte state)
    {
        FunctionState funState = this.Find(funId);

        if (funState == null || funState.type != FunctionState.FunctionType.VIP)
        {
            return -1;
        }

        VipFunctionState vipFunState = funState as VipFunctionState;
        return vipFunState == null ? (sbyte)-1 : vipFunState.GetVipLevel_OkState(state);
    }

    /// <summary>
    /// Functions without a positive icon id are never announced. The rest become a FunctionOpenData
    /// with lastTime 0, the state itself as payload and a navigation link when the id has one,
    /// handed to GameRolePlayer.PushFodResult.
    /// </summary>
    public void NotifyFunctionOpen(FunctionState funState)
    {
        if (funState == null || funState.IconId <= 0)
        {
            return;
        }

        FunctionOpenData data = new FunctionOpenData();
        data.funId = funState.ID;
        data.funIconId = funState.IconId;
        data.AlertContent = funState.Des;
        data.lastTime = 0;
        data.Data = funState;
        data.Link = this.GetFunctionLinkData(funState.ID);
        GameRolePlayer.GetInstance().PushFodResult(data);
    }

    private INavigation GetFunctionLinkData(int funId)
    {
        int gameFunctionType = this.GetGameFunctionType(funId);
        if (gameFunctionType != -1)
        {
            return new BuildingNavigation(gameFunctionType);
        }

        return null;
    }

    /// <summary>
    /// 功能的Id与游戏功能支持的类型
    /// </summary>
    private int GetGameFunctionType(int funId)
    {
        // Only -1 means no mapping; GUILD maps to 0, which GetFunctionLinkData still turns into a
        // BuildingNavigation.
        switch (funId)
        {
            case FunctionID.PVP:
                return 1;
            case FunctionID.TIME_CAVE:
                return 4;
            case FunctionID.OUTIT_ENCHANT:
                return 10;
            case FunctionID.HERO_TRIAL:
                return 5;
            case FunctionID.BURNING_CRUSADE:
                return 2;
            case FunctionID.SHOP:
                return 3;
            case FunctionID.BLACK_MARKET:
                return 12;
            case FunctionID.GOBLIN_SHOP:
                return 11;
            case FunctionID.GUILD:
                return 0;
            default:
                break;
        }
        return -1;
    }

    /// <summary>
    /// Ranges are checked in order, e.g. 5 gives VIP, 1005 Level, 2501 Shop, and 0, negatives or
    /// 3000 and above give None.
    /// </summary>
    public FunctionState.FunctionType GetFuntionType(int funId)
    {
		if (funId >= FunId_VIP_Start && funId <= FunctionStateManager.FunId_VIP_End)
		{
			return FunctionState.FunctionType.VIP;
		}
		if (funId >= FunctionStateManager.FunId_Level_Start && funId <= FunctionStateManager.FunId_Level_End)
		{
			return FunctionState.FunctionType.Level;
		}
		if (funId >= FunctionStateManager.FunId_NOLevel_Start && funId <= FunctionStateManager.FunId_NOLevel_End)
		{
			return FunctionState.FunctionType.Shop;
		}
        return FunctionState.FunctionType.None;
    }

    /// <summary>
    /// Level and Shop ids both get LevelFunctionState, and ids of type None get null. The type
    /// field is set after construction, so subclass constructors cannot rely on it.
    /// </summary>
    public FunctionState CreateFunctionState(int id)
    {
        FunctionState.FunctionType type = this.GetFuntionType(id);

        FunctionState funState = null;
        switch (type)
        {
            case FunctionState.FunctionType.VIP:
                funState = new VipFunctionState(id);
                funState.type = type;
                break;
            case FunctionState.FunctionType.Level:
            case FunctionState.FunctionType.Shop:
                funState = new LevelFunctionState(id);
                funState.type = type;
                break;
        }
        return funState;
    }
}
