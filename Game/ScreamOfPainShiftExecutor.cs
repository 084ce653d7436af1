/*
 * On its first update this jumps the source offset along z from its start, +z for an Enemy and -z
 * otherwise. It holds there until 0.4 s of deltaTime has accumulated, then returns the source to
 * its start and finishes.
 */
using UnityEngine;

public class ScreamOfPainShiftExecutor : AShiftExecutor
{
    private const float stayTime = 0.4f;
    int frameCount;
    float runTime;
    private float _stayTime;
    public ScreamOfPainShiftExecutor()
    {
    }
    public NormalShiftData shiftData
    {
        get { return _shiftData as NormalShiftData; }
    }

    #region implemented abstract members of AShiftExecutor

    protected override bool UpdateShift(float deltaTime)
    {
        _stayTime += deltaTime;
        // frameCount is 0 only on the first update, so the jump is applied once.
        if (frameCount == 0)
        {
            Vector3 direction = new Vector3(0, 0, shiftData.offset);
            if (_source.campType == CharacterCampType.Enemy)
            {
                _source.GetTransform.position = initialPos + direction;
            }
            else
            {
                _source.GetTransform.position = initialPos - direction;
            }
        }
        if (_stayTime > stayTime)
        {
            _source.GetTransform.position = initialPos;
            return true;
        }

        frameCount++;
        return false;
    }

    #endregion
}
