/*
 * Holds the payload, start and end positions and tween time, 0.5 seconds by default, for one
 * UIPopUpItem.PopUp call.
 */
using UnityEngine;

public class PopUpItemData
{
    public object data;
    public Vector3 startPos;
    public Vector3 endPos;
    public float tweenTime = 0.5f;

    public PopUpItemData(object data, Vector3 startPos, Vector3 endPos, float tweenTime = 0.5f)
    {
        this.data = data;
        this.startPos = startPos;
        this.endPos = endPos;
        this.tweenTime = tweenTime;
    }
}
