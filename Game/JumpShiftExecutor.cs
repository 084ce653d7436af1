/*
 * Moves the source in an arc to a point offset along z, +z for an Enemy source and -z otherwise,
 * fixed in StartShift. Each frame it steps horizontally toward that point at horizontalSpeed and
 * sets the height from elapsed time, never letting it drop below the start height. After
 * totalTime, EndShift snaps the source onto the point.
 */
using UnityEngine;

public class JumpShiftExecutor : AShiftExecutor
{
    private Vector3 targetPos;
    public JumpShiftExecutor()
    {
    }
    public ParabolaShiftData shiftData
    {
        get { return _shiftData as ParabolaShiftData; }
    }

    public override void StartShift()
    {
        base.StartShift();
        if (_source.campType == CharacterCampType.Enemy)
        {
            targetPos = _source.GetTransform.position + new Vector3(0, 0, shiftData.offset);
        }
        else
        {
            targetPos = _source.GetTransform.position - new Vector3(0, 0, shiftData.offset);
        }
    }

    protected override bool UpdateShift(float deltaTime)
    {
        float time = Time.time - borntime;
        if (time > shiftData.totalTime)
        {
            return true;
        }
        Vector3 horDir = targetPos - _source.GetTransform.position;
        horDir.y = 0;
        horDir.Normalize();
        // The horizontal step uses Time.deltaTime, not the deltaTime passed in.
        Vector3 moveVector = _source.GetTransform.position + horDir * shiftData.horizontalSpeed * Time.deltaTime;
        moveVector.y = shiftData.verticalSpeed * time - 0.5f * shiftData.accelerateSpeed * time * time;
        moveVector.y += initialPos.y;

        if (moveVector.y < initialPos.y)
        {
            moveVector.y = initialPos.y;
        }

        _source.GetTransform.position = moveVector;

        return false;
    }

    public override void EndShift()
    {
        base.EndShift();
        _source.GetTransform.position = targetPos;
    }

}
