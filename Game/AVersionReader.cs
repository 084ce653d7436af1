/*
 * Holds resource version entries grouped by resource type and id, together with a five-part
 * version number. Subclasses parse a WWW, stream or byte buffer and feed each entry through
 * AddVersion. Callers then read or merge entries through the indexer, ContainsKey and
 * UpdateVersion, or enumerate type groups. The version number is kept both as a dotted string and
 * as an int array. Every setter updates both, so CompareVersionNum, which works on the array,
 * stays in step with the string.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public abstract class AVersionReader : IEnumerable
{
    protected const byte VERSION_NUM_LENGTH = 5;
    protected string _versionNumStr;
    /// <summary>
    /// The outer key is the resource type and the inner key the resource id, so an id is unique
    /// only within its type.
    /// </summary>
    protected Dictionary<SteinResType, Dictionary<int, ResVersion>> versionMap = new Dictionary<SteinResType, Dictionary<int, ResVersion>>();

    /// <summary>
    /// 版本号数据访问
    /// </summary>
    protected int[] _versionNumArray = new int[VERSION_NUM_LENGTH];

    protected AVersionReader()
    {
    }

    #region member access

    public Dictionary<SteinResType, Dictionary<int, ResVersion>> VersionMap
    {
        get { return versionMap; }
    }

    /// <summary>
    /// Sums the inner dictionaries; for example, 3 entries under one type and 2 under another give
    /// 5.
    /// </summary>
    public int Count
    {
        get
        {
            int re = 0;
            foreach (Dictionary<int, ResVersion> dic in versionMap.Values)
            {
                re += dic.Count;
            }
            return re;
        }
    }

    /// <summary>
    /// Used while parsing. Dictionary.Add throws on a duplicate id within a type; that exception is
    /// caught and logged, so the first entry read is kept and parsing continues.
    /// </summary>
    protected void AddVersion(ResVersion versionData)
    {
        try
        {
            if (!versionMap.ContainsKey(versionData.type))
            {
                versionMap.Add(versionData.type, new Dictionary<int, ResVersion>());
            }
            versionMap[versionData.type].Add(versionData.id, versionData);
        }
        catch (Exception e)
        {
            Debug.LogError("AddVersion [" + versionData.type + "][" + versionData.id + "] Failed [" + e.ToString() + "]");
        }
    }

    #endregion

    #region virtual methods
    public abstract void ParsVersionWWW(WWW www);
    public abstract void ParseVersionStream(System.IO.Stream stream);
    public abstract void ParsVersionBuffer(byte[] buffer);

    #endregion

    #region map access
    /// <summary>
    /// Yields one KeyValuePair&lt;SteinResType, Dictionary&lt;int, ResVersion&gt;&gt; per type,
    /// which is how the manager walks the map.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
        return versionMap.GetEnumerator();
    }

    /// <summary>
    /// The getter throws KeyNotFoundException for an absent type, so check ContainsKey first; the
    /// setter replaces a whole type group.
    /// </summary>
    public Dictionary<int, ResVersion> this[SteinResType type]
    {
        set
        {
            versionMap[type] = value;
        }
        get
        {
            return versionMap[type];
        }
    }

    public bool ContainsKey(SteinResType type)
    {
        return versionMap.ContainsKey(type);
    }

    /// <summary>
    /// Updates the version.
    /// </summary>
    /// <param name="version">Version.</param>
    public void UpdateVersion(ResVersion version)
    {
        // Insert-or-replace: unlike AddVersion, an existing id is overwritten and nothing is
        // logged.
        if (!versionMap.ContainsKey(version.type))
        {
            versionMap.Add(version.type, new Dictionary<int, ResVersion>());
        }
        if (versionMap[version.type].ContainsKey(version.id))
        {
            versionMap[version.type][version.id] = version;
        }
        else
        {
            versionMap[version.type].Add(version.id, version);
        }
    }

    public void Clear()
    {
        versionMap.Clear();
    }

    /// <summary>
    /// After Release the map reference is null, so a second call does nothing.
    /// </summary>
    public void Release()
    {
        if (versionMap != null)
        {
            versionMap.Clear();
            versionMap = null;
        }
    }
    #endregion

    #region version num operation
    public int[] VersionNumArray
    {
        get { return _versionNumArray; }
    }

    public string VersionNumStr
    {
        get { return _versionNumStr; }
        set { ParseVersionNum(value); }
    }

    /// <summary>
    /// Expects at least five dot-separated integers. Empty parts are dropped and parts past the
    /// fifth are ignored, so "1.2.0.3.7" gives [1,2,0,3,7]. With fewer parts or a non-number,
    /// indexing or int.Parse throws after the string field has already been set.
    /// </summary>
    protected virtual void ParseVersionNum(string versionNumStr)
    {
        _versionNumStr = versionNumStr;
        string[] arr = versionNumStr.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < VERSION_NUM_LENGTH; i++)
        {
            _versionNumArray[i] = int.Parse(arr[i]);
        }
    }

    /// <summary>
    /// Copies the first five values instead of keeping the caller's array, and rebuilds the dotted
    /// string; for example, [1,2,0,3,7] gives "1.2.0.3.7".
    /// </summary>
    public void SetVersionNum(int[] versionArray)
    {
        string verStr = string.Empty;

        for (int i = 0; i < VERSION_NUM_LENGTH; i++)
        {
            verStr += versionArray[i].ToString();
            _versionNumArray[i] = versionArray[i];
            if (i < VERSION_NUM_LENGTH - 1)
            {
                verStr += '.';
            }
        }

        _versionNumStr = verStr;
    }

    /// <summary>
    /// 版本比较结果枚举
    /// </summary>
    public enum VersionNumCompareResult
    {
        /// <summary>
        /// 老版本
        /// </summary>
        Old,

        /// <summary>
        /// 与给定版本相同
        /// </summary>
        Same,

        /// <summary>
        /// 新版本
        /// </summary>
        New,
    }

    /// <summary>
    /// 比较指定的两个版本号与这个版本的大小关系
    /// </summary>
    /// <param name="versionReader">要比较的versionreader</param>
    /// <returns>比较结果</returns>
    public int CompareVersionNum(AVersionReader versionReader)
    {
        return CompareVersionNum(versionReader.VersionNumArray);
    }

    /// <summary>
    /// 比较指定的两个版本号与这个版本的大小关系
    /// </summary>
    /// <param name="versionNumArray">要比较的版本号数组</param>
    /// <returns>比较结果</returns>
    public int CompareVersionNum(int[] versionNumArray)
    {
        // Compares part by part from the most significant one and returns at the first difference.
        // The result is negative when this version is older, positive when newer, and 0 when all
        // five parts match. For example, this [1,2,0,3,7] against [1,2,1,0,0] stops at the third
        // part and returns -1.
        int reVal = 0;
        for (int i = 0; i < VERSION_NUM_LENGTH; i++)
        {
            reVal = VersionNumArray[i].CompareTo(versionNumArray[i]);

            if (reVal != 0)
            {
                return reVal;
            }
        }
        return reVal;
    }
    #endregion
}
