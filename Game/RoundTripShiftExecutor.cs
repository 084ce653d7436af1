/*
 * Moves the source along z toward its AI target's side for offset/speed seconds, then back at the
 * same speed for as long, finishing after twice that. Example: offset 3 and speed 6 give 0.5 s
 * out, 0.5 s back and 1 s in total.
 */
using UnityEngine;

public class RoundTripShiftExecutor : AShiftExecutor
{
    private float totalTime;
    private Vector3 dir;

    public RoundTripShiftExecutor()
    {
    }

     public NormalShiftData shiftData
     {
        get { return _shiftData as NormalShiftData; }
    }

     public float halfTime
     {
        get { return shiftData.offset /shiftData.speed; }
    }

    public override void StartShift()
    {
        base.StartShift();
        dir = GetDirection();
    }

    protected override bool UpdateShift(float deltaTime)
    {
        totalTime += deltaTime;
        if (totalTime > 2 * halfTime)
        {
            return true;
        }
        if (totalTime > halfTime )
        {
            _source.GetTransform.position += -dir * shiftData.speed * deltaTime;
        }
        else
        {
            _source.GetTransform.position += dir * shiftData.speed * deltaTime;
        }

        return false;
    }
        
    private Vector3 GetDirection()
    {
        Vector3 retVector = Vector3.zero;
        // The direction uses the source's charAI.target rather than _Target, and is fixed at
        // StartShift.
        if (_source.GetTransform.position.z > _source.charAI.target.GetTransform.position.z)
        {
            retVector = Vector3.back;
        }
        else
        {
            retVector = Vector3.forward;
        }
        return retVector;
    }
}
