/*
 * Moves the source out along z at forwardSpeed for offset/forwardSpeed seconds, then brings it
 * back the same distance over backTime seconds, and reports completion after that. Example: offset
 * 4, forwardSpeed 2 and backTime 1 give 2 s out at 2 per second and 1 s back at 4 per second.
 */
using UnityEngine;

public class FlakCannonShiftExecutor : AShiftExecutor
{
    private float totalTime;
    //是否开始返回
    private bool isBack;

    public FlakCannonShiftExecutor()
	{
    }

    public FlakCannonShiftData shiftData
    {
		get { return _shiftData as FlakCannonShiftData; }
	}

    //前进花费的时间
    private float forwardTime
    {
        get { return shiftData.offset / shiftData.forwardSpeed; }
    }

    private float backSpeed
    {
        get { return shiftData.offset / shiftData.backTime; }
    }

    #region implemented abstract members of AShiftExecutor

    protected override bool UpdateShift(float deltaTime)
    {
        Vector3 currPos = _source.GetTransform.position;
        Vector3 moveDir = Vector3.zero;
        totalTime += deltaTime;

        if(isBack == false)
        {
            // The frame that passes forwardTime switches to the return leg and resets the timer
            // without moving.
            if(totalTime > forwardTime)
            {
                isBack = true;
                totalTime = 0;
                return false;
            }
            // An Enemy source moves toward -z going out and toward +z coming back, while other
            // sides mirror this.
            if (_source.campType == CharacterCampType.Enemy)
            {
                moveDir = Vector3.back;
            }
            else
            {
                moveDir = Vector3.forward;
            }
            moveDir = moveDir * deltaTime * shiftData.forwardSpeed;
            currPos += moveDir;
            _source.GetTransform.position = currPos; 
        }
        else
        {
            if(totalTime > shiftData.backTime)
            {
                return true;
            }
            if (_source.campType == CharacterCampType.Enemy)
            {
                moveDir = Vector3.forward;
            }
            else
            {
                moveDir = Vector3.back;
            }
            moveDir = moveDir * deltaTime * backSpeed;

            currPos += moveDir;
            _source.GetTransform.position = currPos; 
        }

      
        return false;
    }

    #endregion
}
