// Replaces NGUI: UIPlayTween, plays the tweens of a target object when its own object is clicked.
using UnityEngine;
using AnimationOrTween;

public class UIPlayTween : MonoBehaviour
{
    /// <summary>Object whose tweens are played; this object when not set.</summary>
    public GameObject tweenTarget;
    public Direction playDirection = Direction.Forward;

    void OnClick()
    {
        if (!enabled) return;
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UITweener[] tweens = go.GetComponents<UITweener>();
        for (int i = 0; i < tweens.Length; ++i)
        {
            if (playDirection == Direction.Toggle) tweens[i].Toggle();
            else tweens[i].Play(playDirection == Direction.Forward);
        }
    }
}
