/*
 * Moves the caster, which for PARABOLA is the target, in an arc lasting totalTime. It heads toward
 * a point offset along z on the target's side of the source. Horizontal steps aim at that point at
 * horizontalSpeed, and the height follows v*t - a*t²/2 above the start height without going below
 * it. EndShift resets only the height.
 */
using System;
using UnityEngine;

public class ParabolaShiftExecutor : AShiftExecutor
{
    private Vector3 targetPos;

    public ParabolaShiftExecutor()
    {
    }

    public ParabolaShiftData shiftData
    {
        get { return _shiftData as ParabolaShiftData; }
    }

    public override void StartShift()
    {
        base.StartShift();
        // The end point is based on the source's position even though the caster may be the
        // target.
        if (_source.GetTransform.position.z > _Target.GetTransform.position.z)
        {
            targetPos = _source.GetTransform.position - new Vector3(0, 0, shiftData.offset);
        }
        else
        {
            targetPos = _source.GetTransform.position + new Vector3(0, 0, shiftData.offset);
        }
    }

    protected override bool UpdateShift(float deltaTime)
    {
        float time = Time.time - borntime;
        if (time > shiftData.totalTime)
        {
            return true;
        }
        Vector3 horDir = targetPos - _caster.GetTransform.position;
        horDir.y = 0;
        horDir.Normalize();
        // The horizontal step uses Time.deltaTime, while the height uses the time elapsed since
        // borntime.
        Vector3 moveVector = _caster.GetTransform.position + horDir * shiftData.horizontalSpeed * Time.deltaTime;
        //下降高度=1/2*a*t*t
        moveVector.y = shiftData.verticalSpeed * time - 0.5f * shiftData.accelerateSpeed * time * time;
        moveVector.y += initialPos.y;

        if (moveVector.y < initialPos.y)
        {
            moveVector.y = initialPos.y;
        }

        _caster.GetTransform.position = moveVector;

        return false;
    }

    public override void EndShift()
    {
        base.EndShift();
        Vector3 endPosition = _caster.GetTransform.position;
        endPosition.y = initialPos.y;
        _caster.GetTransform.position = endPosition;
    }
}
