/*
 * Doodad records captured from scene objects: a normal doodad stores a prefab ID from the object's
 * name plus its component data, and a transform record stores and reapplies local position,
 * rotation and scale.
 */
using System;
using UnityEngine;


[Serializable]
public class SteinSceneDoodadResData : ADoodadResData
{
    public int prefabId;
    public SteinSceneDoodadResData(GameObject originalGo)
    {
        doodadType = SteinDoodadType.Normal;
        prefabId = SteinGeneralUtils.ResNameToID(originalGo.name);
        gameObjectData = AlbenorGameObjectData.GetGameObjectData(originalGo);
    }
}

[Serializable]
public class SteinTransformData:AlbenorComponentDataBase
{
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale;

    /// <summary>
    /// Euler angles in degrees, read from and written to the stored quaternion.
    /// </summary>
    public Vector3 localEulaRotation
    {
        get { return localRotation.eulerAngles; }
        set { localRotation.eulerAngles = value; }
    }

    public static SteinTransformData GetTransformData(Transform originalTransform)
    {
        // A null transform yields null rather than a record.
        if (originalTransform == null)
        {
            return null;
        }
        return new SteinTransformData()
        {
            localPosition = originalTransform.localPosition,
            localRotation = originalTransform.localRotation,
            localScale = originalTransform.localScale
        };
    }

    public override void ApplyTo(Component targetComponent)
    {
        Transform targetTransform = targetComponent as Transform;
        // Any component that is not a Transform, including null, is ignored without error.
        if (targetTransform == null)
        {
            return;
        }
        targetTransform.localPosition = localPosition;
        targetTransform.localRotation = localRotation;
        targetTransform.localScale = localScale;
    }
}
