/*
 * Name plate for a building in the scene. It sets the title, widens the background to fit the
 * text, and places the lock and pending markers near the right edge; each marker can be shown or
 * hidden.
 */
using UnityEngine;

public class SceneUIBuildingTitle : MonoBehaviour
{
    public UILabel lable;
    public UISprite bg;
    public UISprite buildingLock;
    public UISprite pendingNode;

    public void SetTitle(string title)
    {
        lable.text = title;

        // The background is 60 wider than the text. For example, text width 100 gives a background
        // of 160, the pending marker at x 70 and the lock at x 72.
        bg.width = lable.width + 60;

        pendingNode.transform.localPosition = new Vector3(bg.width / 2 - 10, 16, 0);
        buildingLock.transform.localPosition = new Vector3(bg.width / 2 - 8, 23, 0);
        
    }

    public void ShowLock(bool show)
    {
        NGUITools.SetActive(buildingLock.gameObject, show);
    }
    //显示City的待处理节点
    public void ShowPending(bool show)
    {
        if (pendingNode != null)
        {
            pendingNode.gameObject.SetActive(show);
        }
    }
}
