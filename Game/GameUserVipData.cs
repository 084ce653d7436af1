/*
 * Holds one VIP level's experience cap, its descriptions and a table of per-function settings
 * parsed from a text field, and answers lookups on that table by function id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameUserVipData : IClientData
{
    public int key { get { return Level; } }

    public sbyte Level;
    public int MaxExp;
    public string baseDes;
    public string extensionDes;

    Dictionary<int, int[]> FunList = new Dictionary<int, int[]>();

    /// <summary>
    /// Parses entries separated by ';', each holding three comma-separated integers: id, state and
    /// max count. For example, "3,1,5;7,2,10" stores {3,1,5} under 3 and {7,2,10} under 7. A
    /// repeated id keeps the last entry. The middle value must fit in an sbyte, and a segment with
    /// fewer than three values throws.
    /// </summary>
    public void ParseVIPFunList(string funStr)
    {
        FunList.Clear();
        if (funStr == null || funStr.Equals(string.Empty))
        {
            return;
        }
        char split1 = ';';
        char split2 = ',';
        string[] funStrList = funStr.Split(split1);
        for (int j = 0; j < funStrList.Length; j++)
        {
            string[] funList = funStrList[j].Split(split2);
            int[] list = new int[3];
            list[0] = int.Parse(funList[0]);
            list[1] = sbyte.Parse(funList[1]);
            list[2] = int.Parse(funList[2]);
            if (FunList.ContainsKey(list[0]))
                FunList[list[0]] = list;
            else
                FunList.Add(list[0], list);
        }
    }

    public int[] GetFunSet(int funId)
    {
        if (FunList.ContainsKey(funId))
        {
            return FunList[funId];
        }
        return null;
    }

    /// <summary>
    /// Returns the third stored value, or -1 when the function id has no entry.
    /// </summary>
    public int GetMaxCount(int funId)
    {
        int[] funInfo = GetFunSet(funId);
        if(funInfo != null)
        {
            return funInfo[2];
        }
        return -1;
    }

    public sbyte GetState(int funId)
    {
        int[] funInfo = GetFunSet(funId);
        if (funInfo != null)
        {
            return (sbyte)funInfo[1];
        }
        return -1;
    }

    /// <summary>
    /// True when the stored state is at least the requested one; an absent function always gives
    /// false.
    /// </summary>
    public bool IsOkSate(int funId, sbyte state)
    {
        int[] funInfo = GetFunSet(funId);
        if (funInfo != null)
        {
            return funInfo[1] >= state;
        }
        return false;
    }
}
