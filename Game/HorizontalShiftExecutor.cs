/*
 * Slides the caster along z at the data speed until it is more than offset from its start. It can
 * overshoot that distance by up to one frame's step.
 */
using UnityEngine;

public class HorizontalShiftExecutor : AShiftExecutor 
{
    public HorizontalShiftExecutor()
	{
    }

    public NormalShiftData shiftData
    {
        get { return _shiftData as NormalShiftData; }
    }

    protected override bool UpdateShift(float deltaTime)
    {
        Vector3 currPos = _caster.GetTransform.position;
        if (Mathf.Abs(currPos.z - initialPos.z) > shiftData.offset)
        {
            return true;
        }
        Vector3 shiftVector = Vector3.zero;
        // The direction is recomputed each frame from the source and target z. With the source
        // behind the target, BACKWARD moves +z and other types move -z; otherwise the reverse
        // applies.
        if (_source.GetTransform.position.z < _Target.GetTransform.position.z)
        {
            if (shiftType == ShiftType.BACKWARD)
            {
                shiftVector = Vector3.forward;
            }
            else
            {
                shiftVector = Vector3.back;
            }
        }
        else
        {
            if (shiftType == ShiftType.BACKWARD)
            {
                shiftVector = Vector3.back;
            }
            else
            {
                shiftVector = Vector3.forward;
            }
        }

        shiftVector = shiftVector * deltaTime * shiftData.speed;

        currPos += shiftVector;
        _caster.GetTransform.position = currPos; 

        return false;
    }
}
