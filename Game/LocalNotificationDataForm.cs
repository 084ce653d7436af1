/*
 * Loads local notification definitions from the RES source: a name, a fire time kept as text, ids
 * for the content and action strings, and an interval type. Both row readers read the same
 * columns. InitAllData maps every row by key, GetData logs and returns null for unknown ids, and
 * GetAll exposes the stored values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalNotificationDataForm : ASteinDataForm
{
    private static LocalNotificationDataForm _instance = null;

    protected Dictionary<int, LocalNotificationData> _map = new Dictionary<int, LocalNotificationData>();
    private LocalNotificationDataForm() { }

    public static LocalNotificationDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new LocalNotificationDataForm();
        }

        return _instance;
    }

    public override IClientData InternalGetClientData(String[] keyNames, String[] keyValues)
    {
        return new LocalNotificationData()
        {
            id = this.ReadInt(ItemKeyName),
            notiKey = this.ReadUTF8("name"),
            fireTime = this.ReadUTF8("time"),
            contentStrId = this.ReadInt("content"),
            actionStrId = this.ReadInt("action"),
            intervalType = this.ReadInt("intervalType")
        };
    }

    public override IClientData InternalProcessData()
    {
        return new LocalNotificationData()
        {
            id = this.ReadInt(this.ItemKeyName),
            notiKey = this.ReadUTF8("name"),
            fireTime = this.ReadUTF8("time"),
            contentStrId = this.ReadInt("content"),
            actionStrId = this.ReadInt("action"),
            intervalType = this.ReadInt("intervalType")
        };
    }

    protected override void InitAllData()
    {
        List<IClientData> datas = this.LoadAll();

        foreach (LocalNotificationData data in datas)
        {
            // Add throws on a duplicate id.
            _map.Add(data.key, data);
        }
    }

    public override void Unload()
    {
        _map.Clear();
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.RES; }
    }

    public override string ItemKeyName
    {
        get { return "id"; }
    }

    public LocalNotificationData GetData(int id)
    {
        try
        {
            // A missing id throws KeyNotFoundException, which is logged with the exception text
            // and turned into null.
            return _map[id];
        }
        catch (Exception e)
        {
            Debug.LogError("LocalNotificationDataForm GetData [" + id + "]" + e);
            return null;
        }
    }

    public ICollection<LocalNotificationData> GetAll()
    {
        // The values collection is a live view of the map, so it reflects later loads and is empty
        // after Unload.
        return _map.Values;
    }
}
