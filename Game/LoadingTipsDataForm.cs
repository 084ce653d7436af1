/*
 * Loads loading-screen tip entries from the RES source, each with an id and comma-separated lists
 * of content ids and level values. InitAllData puts every entry into a map for GetData and into a
 * list, kept in load order, for GetCurLevelContents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingTipsDataForm : ASteinDataForm
{
    private static LoadingTipsDataForm _instance = null;

    protected Dictionary<int, LoadingTipsData> _map = new Dictionary<int, LoadingTipsData>();
    private LoadingTipsDataForm() { }

    protected List<LoadingTipsData> _loadingTips = new List<LoadingTipsData>();

    public static LoadingTipsDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new LoadingTipsDataForm();
        }

        return _instance;
    }

    public override string ItemKeyName
    {
        get
        {
            return "id";
        }
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.RES; }
    }

    public override IClientData InternalGetClientData(String[] keyNames, String[] keyValues)
    {
        return new LoadingTipsData()
        {
            id = this.ReadInt(ItemKeyName),
            contentsID = this.ReadIdList("contentsId", ','),
            levelLimit = this.ReadIdList("level", ','),
        };
    }

    public override IClientData InternalProcessData()
    {
        return new LoadingTipsData()
        {
            id = this.ReadInt(this.ItemKeyName),
            contentsID = this.ReadIdList("contentsId", ','),
            levelLimit = this.ReadIdList("level", ','),
        };
    }

    protected override void InitAllData()
    {
        List<IClientData> datas = this.LoadAll();

        foreach (LoadingTipsData data in datas)
        {
            // Add throws on a duplicate key before the list append, so that entry reaches neither
            // collection.
            _map.Add(data.key, data);
            _loadingTips.Add(data);
        }
    }

    public override void Unload()
    {
        // Only the map is cleared. _loadingTips keeps its entries, so a later InitAllData appends
        // the rows to it again.
        _map.Clear();
    }

    public LoadingTipsData GetData(int id)
    {
        try
        {
            return _map[id];
        }
        catch(Exception e)
        {
            Debug.LogError("ChapterDataForm GetData [" + id + "]" + e );
            return null;
        }
    }

    /// <summary>
    /// Returns the id of the first entry, in load order, whose InCorrectLevel accepts the level, or
    /// 0 when no entry does.
    /// </summary>
    public int GetCurLevelContents(int level)
    {
        foreach (LoadingTipsData data in _loadingTips)
        {
            if(data.InCorrectLevel(level))
            {
                return data.id;
            }
        }

        return 0;
    }
}
