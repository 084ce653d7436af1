/*
 * Completes on its first update, after which EndShift raises ShiftComplete and then places the
 * source at the target's position.
 */
using UnityEngine;

public class FlashShiftExecutor : AShiftExecutor
{
    public FlashShiftExecutor()
    {
    }

    protected override bool UpdateShift(float deltaTime)
    {
        //闪现单步结束
        return true;
    }

    public override void EndShift()
    {
        base.EndShift();
        _source.GetTransform.position = _Target.GetTransform.position;
    }
}
