/*
 * Flips pages on release instead of snapping. The pager stays still during the drag, and a swipe
 * longer than MinDragDistance or faster than MinSpeed moves one page with a tween.
 */
using UnityEngine;

//拖拽滑动(不加惯性移动)，超过限定距离翻页
public class UIPage_Drag : UIPage
{
    //滑动的一个最小距离即最小速度
    private const int MinSpeed = 400;
    //滑动的最小距离
    private const int MinDragDistance = 250;
    private Vector3 MinDistance = new Vector3(10f, 10f, 0);

    protected override void OnDropDrag(float deltaTime, Vector3 offerset)
    {
        float dis = 0;
        //方向 true左 false右
        bool dir = false;
        float speed = 0;

        if (IsHorizontal)
        {
            dis = Mathf.Abs(offerset.x);
            if (dis < MinDistance.x)
            {
                return;
            }
            speed = dis / deltaTime;
            dir = offerset.x < 0;
        }
        else
        {
            dis = Mathf.Abs(offerset.y);
            if (dis < MinDistance.y)
            {
                return;
            }
            speed = dis / deltaTime;
            dir = offerset.y < 0;
        }

        // Offset and speed are in the parent's local units: 120 units in 0.2 s is 600 per second,
        // above MinSpeed, so the page flips.
        if (dis > MinDragDistance || speed > MinSpeed)
        {
            int targetIndex = curPageId;

            if (dir)
            {
                // A negative offset, from a rightward swipe, goes back a page; targets stay within
                // 0 and the last page.
                targetIndex = curPageId > 0 ? (curPageId - 1) : curPageId;
            }
            else
            {
                targetIndex = curPageId < totolePage - 1 ? (curPageId + 1) : curPageId;
            }
            ToPage(targetIndex, true);
        }
    }

    protected override void UpdateDragPos(Vector3 curPos)
    {
    }
}
