using UnityEngine;

public class PageData {

    /// <summary>
    /// Page this data belongs to.
    /// </summary>
    public int PageId;

    public object Data;

    public PageData(int id, object data)
    {
        PageId = id;
        Data = data;
    }
}
