/// <summary>
/// 位移数据的基类，不同类型的位移有不同的继承，数据函数都需要继承者自己去实现该类的方法
/// </summary>
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Base for the parameter sets that executors read. Each subclass parses its own values from
/// strings in SetupShfitParam, and GetData picks the subclass and fills it.
/// </summary>
public abstract class AShiftData  
{
    /// <summary>
    /// GetData sets this after the switch in every branch, so ShiftManager can choose the executor
    /// from it.
    /// </summary>
    public ShiftType shiftType;
    /// <summary>
    /// Values arrive as strings in a fixed order that each subclass defines, so callers must pass
    /// them in that order.
    /// </summary>
    public abstract void SetupShfitParam(params string[] shfitParams);

    protected AShiftData()
    {
        
    }

    /// <summary>
    /// 建立数据函数
    /// </summary>
    public static AShiftData GetData(BlowFlySkillEffectData blowFlyData, ASteinCharacterBase source, ASteinCharacterBase target)
    {
        // GetData builds the data for one blow-fly effect. It reads the configured speed and
        // offset, and for most types it shrinks the offset with AdjustOffset so the end point
        // stays inside the camera view. The values are then passed as strings to the chosen
        // subclass. Flash and any type without a case get a NoneShiftData, so the result is never
        // null.
        AShiftData shiftData = null;
        ShiftType shiftType = blowFlyData.shiftType;
        switch (shiftType)
        {
            case ShiftType.FOREWARD:
            case ShiftType.BACKWARD:
            case ShiftType.ScreamOfPain:
            case ShiftType.RoundTrip:
                float speed = blowFlyData.speed;
                float offset = blowFlyData.offset;
                shiftData = new NormalShiftData();
                // Only the distance is adjusted here and the configured speed is kept, so a
                // clamped move simply covers less ground.
                offset = AdjustOffset(source, target, shiftType, offset);
                shiftData.SetupShfitParam(speed.ToString(), offset.ToString());
                break;
            // UP skips the screen adjustment, and its speed and offset go to VerticalShiftData
            // unchanged.
            case ShiftType.UP:
                speed = blowFlyData.speed;
                offset = blowFlyData.offset;
                shiftData = new VerticalShiftData();
                shiftData.SetupShfitParam(speed.ToString(), offset.ToString());
                break;
            case ShiftType.PARABOLA:
            case ShiftType.Jump:
                // The speed field is passed first, and ParabolaShiftData reads that first value as
                // the acceleration. The offset comes from GetJumpRealOffset, which differs from
                // the configured offset only for one hero's Jump.
                offset = GetJumpRealOffset(blowFlyData, source.characterModel);
                float verticalSpeed = blowFlyData.speed;
                float totalTime = blowFlyData.totalTime;
                shiftData = new ParabolaShiftData();
                offset = AdjustOffset(source, target, shiftType, offset);
                shiftData.SetupShfitParam(verticalSpeed.ToString(), offset.ToString(), totalTime.ToString());
                break;
            case ShiftType.Flash:
                shiftData = new NoneShiftData();
                break;
            case ShiftType.FlakCannon:
                speed = blowFlyData.speed;
                offset = blowFlyData.offset;
                float backTime = blowFlyData.totalTime;
                // The forward travel time is fixed from the configured values before clamping, and
                // then speed is recomputed so that leg lasts just as long. Example: offset 6 and
                // speed 3 give delta 2; if AdjustOffset returns 4, speed becomes 2, which still
                // takes 2 seconds.
                float delta = offset / speed;
                shiftData = new FlakCannonShiftData();
                offset = AdjustOffset(source, target, shiftType, offset);
                speed = offset / delta;
                shiftData.SetupShfitParam(speed.ToString(), offset.ToString(), backTime.ToString());
                break;
            default:
                shiftData = new NoneShiftData();
                break;
        }

        shiftData.shiftType = shiftType;
        return shiftData;
    }

    /// <summary>
    /// For a Jump by the hero whose heroId is 135, this adds the z gap between that hero's
    /// front-row slot and the slot at index 3. Other cases return the configured offset. scenePos
    /// is used as 1-based, and the row list needs at least four entries.
    /// </summary>
    private static float GetJumpRealOffset(BlowFlySkillEffectData blowFlyData, GameHero targetHero)
    {
        float offset = blowFlyData.offset;
        if (blowFlyData.shiftType == ShiftType.Jump && targetHero.heroId == 135)
        {
            List<CombatUnitTransform> bornPoints = null;
            float singleDelta = 0;
            // The friendly side subtracts slot 3 from its own slot on the challenger row, while
            // the other side does the reverse on the defender row, so the sign follows the side.
            if (targetHero.character.campType == CharacterCampType.Friendly)
            {
                bornPoints = GameBattleManager.GetInstance().curCombat.combatZone.challengerFront;
                singleDelta = bornPoints[targetHero.scenePos - 1].positon.z - bornPoints[3].positon.z;
            }
            else
            {
                bornPoints = GameBattleManager.GetInstance().curCombat.combatZone.defenderFront;
                singleDelta = bornPoints[3].positon.z - bornPoints[targetHero.scenePos - 1].positon.z;
            }
            offset = offset + singleDelta;
        }
        return offset;
    }

    /// <summary>
    /// Converts a raw offset into the z distance the source can actually travel. The end point from
    /// GetTargetPosition is clamped to the horizontal screen bounds, and the absolute z gap between
    /// it and the source is returned, so the result is never negative.
    /// </summary>
    private static float AdjustOffset(ASteinCharacterBase source, ASteinCharacterBase target, ShiftType shiftType, float offset)
    {
        Vector3 targetPos = AShiftData.GetTargetPosition(source, target, shiftType, offset);
        targetPos = AdjustTargetPos(targetPos);
        return Mathf.Abs(targetPos.z - source.GetTransform.position.z);
    }

    /// <summary>
    /// Projects the point through the main camera. If its screen x lies outside 0..Screen.width, x
    /// is moved to that edge, screen y and depth are kept, and the point is projected back to world
    /// space. Example: on a 1920-wide screen, x 2100 becomes 1920. Points already on screen come
    /// back unchanged.
    /// </summary>
    private static Vector3 AdjustTargetPos(Vector3 targetPos)
    {
        Vector3 resPos = targetPos;
        Vector3 screenPos = SteinSceneCamManager.GetInstance().MainCamera._camera.WorldToScreenPoint(resPos);

        if (screenPos.x > Screen.width || screenPos.x < 0)
        {
            Vector3 clampScreen = new Vector3();
            if (screenPos.x > Screen.width)
            {
                clampScreen = new Vector3(Screen.width, screenPos.y, screenPos.z);
            }
            else
            {
                clampScreen = new Vector3(0, screenPos.y, screenPos.z);
            }
            resPos = SteinSceneCamManager.GetInstance().MainCamera._camera.ScreenToWorldPoint(clampScreen);
        }
        return resPos;
    }

    /// <summary>
    /// Chooses the sign of the z offset by type, always measured from the source. UP, BACKWARD and
    /// FlakCannon go -z against an Enemy target and +z otherwise, while FOREWARD and Jump do the
    /// opposite. PARABOLA, ScreamOfPain and RoundTrip head toward the target's side by comparing z,
    /// and any other type yields Vector3.zero.
    /// </summary>
    private static Vector3 GetTargetPosition(ASteinCharacterBase source, ASteinCharacterBase target, ShiftType shiftType, float offset)
    {
        Vector3 targetPos = Vector3.zero;
        switch (shiftType)
        {
            case ShiftType.UP:
            case ShiftType.BACKWARD:
                if (target.campType == CharacterCampType.Enemy)
                {
                    targetPos = source.GetTransform.position - new Vector3(0, 0, offset);
                }
                else
                {
                    targetPos = source.GetTransform.position + new Vector3(0, 0, offset);
                }
                break;
            case ShiftType.PARABOLA:
                if (target.GetTransform.position.z > source.GetTransform.position.z)
                {
                    targetPos = source.GetTransform.position + new Vector3(0, 0, offset);
                }
                else
                {
                    targetPos = source.GetTransform.position - new Vector3(0, 0, offset);
                }
                break;
			case ShiftType.FOREWARD:
			case ShiftType.Jump:
				if (target.campType == CharacterCampType.Enemy)
				{
                targetPos = source.GetTransform.position + new Vector3(0, 0, offset);
				}
				else
				{
					targetPos = source.GetTransform.position - new Vector3(0, 0, offset);
				}
                break;
            case ShiftType.FlakCannon:
                    if (target.campType == CharacterCampType.Enemy)
                    {
                        targetPos = source.GetTransform.position - new Vector3(0, 0, offset);
                    }
                    else
                    {
                        targetPos = source.GetTransform.position + new Vector3(0, 0, offset);
                    }
                    break;
            case ShiftType.ScreamOfPain:
            case ShiftType.RoundTrip:
                if (target.GetTransform.position.z > source.GetTransform.position.z)
                {
                    targetPos = source.GetTransform.position + new Vector3(0, 0, offset);
                }
                else
                {
                    targetPos = source.GetTransform.position - new Vector3(0, 0, offset);
                }
                break;

        }

        return targetPos;
    }
}
