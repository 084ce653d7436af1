/*
 * Base for serializable doodad records, with a factory that builds a record from a scene object
 * according to the doodad type.
 */
using UnityEngine;

public abstract class ADoodadResData
{
    public SteinDoodadType doodadType;
    public AlbenorGameObjectData gameObjectData;

    public static ADoodadResData GetDoodadData(
        SteinDoodadType type, 
        GameObject originalGo)
    {
        ADoodadResData doodadData = null;
        switch (type)
        {
            case SteinDoodadType.Normal:
                doodadData = new SteinSceneDoodadResData(originalGo);
                break;
            // Control, and any other type, leaves the result null.
            case SteinDoodadType.Control:
                break;
        }

        return doodadData;
    }
}
