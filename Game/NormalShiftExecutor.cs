/*
 * Moves the source along _shiftDiection at the data speed. It finishes when the source comes
 * within a squared distance of 0.6 of the point from GetDestPos, or at once if there is no source.
 */
using UnityEngine;

public class NormalShiftExecutor : AShiftExecutor
{
    public NormalShiftExecutor() 
    {
        
    }

	public NormalShiftData actionData
	{
		get { return _shiftData as NormalShiftData; }
	}

    #region ShiftExecutor implementation
    protected override bool UpdateShift(float deltaTime)
    {
        //主要逻辑
        if (_source != null)
        {
            // The destination is recomputed every frame from the caster's current position.
            Vector3 destPos = GetDestPos(actionData.offset);
            _source.GetTransform.position += _shiftDiection * actionData.speed * deltaTime;
            if ((destPos - _source.GetTransform.position).sqrMagnitude < 0.6f)
            {
                return true;
            }
        }
        else
        {
            return true;
        }
        return false;
    }
    #endregion
}
