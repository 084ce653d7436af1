/*
 * Asset recording a main prefab name and the numeric IDs of the prefabs, meshes and textures it
 * depends on, each ID derived from the object's name.
 */
using System.Collections.Generic;
using UnityEngine;

public class SteinResDependence : ScriptableObject
{
    public string mainPrefabName;
    
	public int[] prefabIds;
    public int[] meshIds;
    public int[] textureIds;

    public void UpdateDependence(List<Mesh> mesList, List<Texture> texList, List<GameObject> prefabList)
    {
        // A null list leaves the matching ID array as it was; a non-null list, even an empty one,
        // replaces it with a fresh array of the same length.
        if(prefabList != null)
        {
            prefabIds = new int[prefabList.Count];
            for (int i = 0; i < prefabList.Count; ++i)
            {
                prefabIds[i] = SteinGeneralUtils.ResNameToID(prefabList[i].name);
            }
        }        

        if (mesList != null)
        {
            meshIds = new int[mesList.Count];
            for (int i = 0; i < mesList.Count; ++i)
            {
                meshIds[i] = SteinGeneralUtils.ResNameToID(mesList[i].name);
            }
        }

        if(texList != null)
        {
            textureIds = new int[texList.Count];
            for (int i = 0; i < texList.Count; ++i)
            {
                textureIds[i] = SteinGeneralUtils.ResNameToID(texList[i].name);
            }
        }
    }
}
