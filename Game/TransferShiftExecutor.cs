/*
 * Finishes on the first update with a positive deltaTime, then sets the source to GetDestPos(0).
 * That is the caster's current position, and for this type the caster is the source.
 */
using UnityEngine;

public class TransferShiftExecutor : AShiftExecutor
{
    private float transferTime;

    public TransferShiftExecutor()
    {
    }

    #region implemented abstract members of AShiftExecutor

    protected override bool UpdateShift(float deltaTime)
    {
        transferTime += deltaTime;
        if (transferTime > 0)
            return true;
        return false;
    }

    protected override void PreProcessShift()
    {
        base.PreProcessShift();
        // The timer is reset when the TriggerEffect animation event arrives.
        transferTime = 0;
    }

    public override void EndShift()
    {
        base.EndShift();
        _source.GetTransform.position = GetDestPos(0);
    }

    #endregion
}
