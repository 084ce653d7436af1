/*
 * Lets the pager follow the finger and on release always tweens through ToPage. It goes to the
 * neighbouring page when the swipe exceeds MinDragDistance or MinSpeed, and otherwise back to the
 * current page.
 */
using UnityEngine;

//拖拽按距离翻页
public class UIPage_DragDistance : UIPage
{
    //滑动的最小距离
    private const int MinDragDistance = 100;
    //滑动的一个最小距离即最小速度
    private const int MinSpeed = 400;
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
                // Drags under 10 units return before ToPage, so the view stays where the finger
                // left it.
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

        // targetIndex starts at curPageId, so a short slow swipe, such as 60 units in 0.5 s (120
        // per second), returns to the current page.
        int targetIndex = curPageId;
        if (dis > MinDragDistance || speed > MinSpeed)
        {
            if (dir)
            {
                targetIndex = curPageId > 0 ? (curPageId - 1) : curPageId;
            }
            else
            {
                targetIndex = curPageId < totolePage - 1 ? (curPageId + 1) : curPageId;
            }
        }
        ToPage(targetIndex, true);
    }
}
