/*
 * Measures distances between characters and tests whether a target falls within a strip along the
 * z axis in front of or behind a source, with the strip's direction taken from the caster's
 * current facing.
 */
using UnityEngine;

public class GameCombatUtils
{
    public static float DistanceZ(ASteinCharacterBase from, ASteinCharacterBase to)
    {
        return Mathf.Abs(to.GetTransform.position.z - from.GetTransform.position.z);
    }

    public static float Distance3D(ASteinCharacterBase from, ASteinCharacterBase to)
    {
        return (Vector3.Distance(from.GetTransform.position, to.GetTransform.position));
    }

    public static bool IsInSkillAreaLine(ASteinCharacterBase caster, ASteinCharacterBase source, ASteinCharacterBase target, float forewardDistance, float backwardDistance, bool useRadius = false)
    {
        float radius = 0;
        Vector3 sourcePos = source.characterView.transform.position;
        Vector3 targetPos = target.characterView.transform.position;
        bool isInSkillArea = true;

        float forewardPosZ, backwardPosZ;

        // Vector3.Equals compares components exactly, so any facing other than exactly back counts
        // as +z.
        if (caster.charAI.CurState.curDir.Equals(Vector3.back))
        {
            // Facing back, the strip spans from source z minus forward to source z minus backward;
            // for example, z 10, forward 5, backward -2 gives 5 to 12, so z 8 is inside.
            forewardPosZ = sourcePos.z - forewardDistance;
            backwardPosZ = sourcePos.z - backwardDistance;

            if (targetPos.z >= forewardPosZ && targetPos.z <= backwardPosZ)
            {
                isInSkillArea = true;
            }
            else
            {
                isInSkillArea = false;
            }
        }
        else
        {
            // Facing +z, the same inputs give 8 to 15.
            forewardPosZ = sourcePos.z + forewardDistance;
            backwardPosZ = sourcePos.z + backwardDistance;

            if (targetPos.z <= forewardPosZ && targetPos.z >= backwardPosZ)
            {
                isInSkillArea = true;
            }
            else
            {
                isInSkillArea = false;
            }
        }
        return isInSkillArea;
    }
}
