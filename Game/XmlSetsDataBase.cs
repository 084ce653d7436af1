/*
 * Base classes for named data sets kept in an XML-serializable list, with a cached array of set
 * names rebuilt lazily whenever the list has been changed through AddSet or RemoveSet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public abstract class SetDataBase
{
    public string name = "NewSet";
}

public abstract class XmlSetsDataBase<T> where T : SetDataBase
{
    public List<T> setsList;

    [XmlIgnore]
    protected string[] setKeys;
    private bool _inited;
    private bool _dirty;


    /// <summary>
    /// Rebuilds the name cache on first use or after SetDirty; direct edits to setsList or to a
    /// set's name need SetDirty, or SetKeys returns stale names.
    /// </summary>
    protected void TryInitData()
    {
        if (!_inited || _dirty)
        {
            Debug.Log("TryInitData set count[" + SetsList.Count + "]");
            setKeys = new string[SetsList.Count];
            for (int i = 0; i < SetsList.Count; ++i)
            {
                setKeys[i] = SetsList[i].name;
            }
            _inited = true;
            _dirty = false;
        }

    }

    [XmlIgnore]
    public List<T> SetsList { get { return setsList; } }

    public string[] SetKeys
    {
        get { TryInitData(); return setKeys; }
    }


    public void SetDirty()
    {
        _dirty = true;
    }



    public T GetSet(string setName)
    {
        // Returns the first set with that name, or null when none matches.
        return SetsList.Find(match => match.name == setName);
    }

    public void AddSet(T setData)
    {
        if (setData == null)
            Debug.LogError("InvalidDataException");

        SetsList.Add(setData);
        SetDirty();
    }

    public void RemoveSet(T setData)
    {
        if (setData == null)
            Debug.LogError("InvalidDataException");

        try
        {
            SetsList.Remove(setData);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        SetDirty();
    }
}
