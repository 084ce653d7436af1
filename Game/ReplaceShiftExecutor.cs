/*
 * Finishes on its first update, after which EndShift swaps the source and target positions,
 * reading both before writing either.
 */
using UnityEngine;

public class ReplaceShiftExecutor : AShiftExecutor
{
    public ReplaceShiftExecutor()
    {
    }

    #region implemented abstract members of AShiftExecutor

    protected override bool UpdateShift(float deltaTime)
    {
       return true;
    }

    public override void EndShift()
    {
        base.EndShift();
        Vector3 sourcePos = _source.GetTransform.position;
        Vector3 targetPos = _Target.GetTransform.position;
        _source.GetTransform.position = targetPos;
        _Target.GetTransform.position = sourcePos;
    }

    #endregion
}
