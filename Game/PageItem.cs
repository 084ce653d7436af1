using UnityEngine;

public class PageItem : MonoBehaviour {

    /// <summary>
    /// Set by InitPage.
    /// </summary>
    public int PageId = 0;
   


    private UIPage mPage;
    public void InitPage(UIPage pg, int id)
    {
        mPage = pg;
        PageId= id;
    }

    public virtual void SetData(object data)
    {

    }
   
}
