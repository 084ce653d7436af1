/*
 * Effect whose sustained view can be moved; SetPosition does nothing until that view exists.
 */
using UnityEngine;
public class GameMaintenanceEffect : GameEffectBase
{
    public void SetPosition(Vector3 pos)
    {
        if (ViewObject != null && ViewObject is SustainedEffectViewObject)
        {
            (ViewObject as SustainedEffectViewObject).SetPostion(pos);
        }
    }
}
