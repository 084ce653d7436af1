/*
 * Scene-level settings component: size, root objects for doodads and combat zones, serialized
 * doodad records, fog, ambient light, skybox and far/near lightmap ID pairs.
 */
using System;
using UnityEngine;

[Serializable]
public class SteinLightmapData
{
    public int farLightmapId;
    public int nearLightmapId;

}

public class SteinSceneResData : MonoBehaviour
    {

        public Vector3 SceneSize;

        public GameObject DoodadRoot;
        public GameObject CombatZoneRoot;
        [SerializeField]
        public SteinSceneDoodadResData[] Doodads;

        public bool fog = false;
        public Color fogColor;
        public FogMode fogMode;
        public float fogDensity;
        public float fogStartDistance = 0.0f;
        public float fogEndDistance;
        public Color ambientLight;
        public Material skybox;
        public SteinLightmapData[] lightmaps = null;
    }
