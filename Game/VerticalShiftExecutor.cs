/*
 * Bounces the caster's main creature view by changing its local position, leaving the character
 * transform where it is. The height is speed*t - a*t²/2, measured from the start time, and the
 * shift ends at 2*speed/a seconds, when the height is back to zero. Example: speed 10 and a 20
 * give 1 s, with a peak of 2.5 at 0.5 s.
 */
using UnityEngine;

public class VerticalShiftExecutor : AShiftExecutor
{
    public VerticalShiftExecutor()
    {
    }

    public VerticalShiftData shiftData
    {
        get { return _shiftData as VerticalShiftData; }
    }

    protected override bool UpdateShift(float deltaTime)
    {
        CreatureView creatureView = _caster.characterView._mainCreatureView;
        Vector3 initalvector = creatureView.transform.localPosition;
        //完成时间=上升爬高度所需时间
        float totalTime = 2f * shiftData.speed / shiftData.accelerateSpeed;
        //自由落体移动距离
        float moveDistance = 0;
        //移动时间
        float moveTime = Time.time - borntime;
        if (moveTime >= totalTime)
        {
            // The local position is reset to zero on finish and again in EndShift.
            creatureView.transform.localPosition = Vector3.zero;
            return true;
        }

        moveDistance = shiftData.speed * moveTime - 0.5f * shiftData.accelerateSpeed * moveTime * moveTime;
        initalvector = Vector3.up * moveDistance;

        creatureView.transform.localPosition = initalvector;

        return false;
    }

    public override void EndShift()
    {
        base.EndShift();
        _caster.characterView._mainCreatureView.transform.localPosition = Vector3.zero;
    }
}
