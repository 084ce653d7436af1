/*
 * Slides a panel between InitPos and TargetPos with a TweenPosition, hiding it once a close tween
 * ends. Mount parents it under MainPanel at InitPos; Spring then opens or closes it and also
 * tweens MainPanel by Offerset_MainPanel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISpring : MonoBehaviour
{
    private TweenPosition tweenPos;

    public Transform MainPanel;

    public Vector3 Offerset_MainPanel;

    /// <summary>
    /// Static, so every UISpring adds to and subtracts from one shared MainPanel target; with two
    /// open springs offset by (100,0,0) the panel sits at (200,0,0) until one of them closes.
    /// </summary>
    private static Vector3 targetPos_MainPanel = Vector3.zero;

    private bool IsMoveMainPanel = true;
    private bool isHideWhenClose = true;

    public Vector3 InitPos;

    public Vector3 TargetPos;

    [HideInInspector]
    public bool IsOpen = false;

    void Start()
    {
        tweenPos = gameObject.AddMissingComponent<TweenPosition>();
        // The panel starts visible only when IsOpen is already set.
        NGUITools.SetActive(gameObject, IsOpen);
    }

    public void Mount(Transform parent)
    {
        MainPanel = parent;
        this.gameObject.transform.parent = MainPanel;
        this.gameObject.transform.localPosition = InitPos;
        this.gameObject.transform.localRotation = Quaternion.identity;
        this.gameObject.transform.localScale = Vector3.one;
    }

    public void Spring(bool isOpen,float duration)
    {
        IsOpen = isOpen;
        if (isOpen)
        {
            NGUITools.SetActive(gameObject, true);
            tweenPos = TweenPosition.Begin(gameObject, duration, TargetPos);
            if (IsMoveMainPanel)
            {
                targetPos_MainPanel += Offerset_MainPanel;
                TweenPosition.Begin(MainPanel.gameObject, duration, targetPos_MainPanel);
            }
            if (isHideWhenClose)
            {
                // Drops a one-shot hide left by an earlier close, so reopening before that close
                // ends does not hide the panel.
                EventDelegate.Remove(tweenPos.onFinished, OnClosedFinished);
            }
        }
        else
        {
            tweenPos = TweenPosition.Begin(this.gameObject, duration, InitPos);
            if (isHideWhenClose)
            {
                EventDelegate.Add(tweenPos.onFinished, OnClosedFinished, true);
            }
            if (IsMoveMainPanel)
            {
                targetPos_MainPanel -= Offerset_MainPanel;
                TweenPosition.Begin(MainPanel.gameObject, duration, targetPos_MainPanel);
            }
        }
    }
    
    void OnClosedFinished()
    {
        if(isHideWhenClose)
            NGUITools.SetActive(gameObject, false);
    }
}
