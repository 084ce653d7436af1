/*
 * Scene component listing the combat zones that belong to the scene.
 */
using System.Collections.Generic;
using UnityEngine;

    public class SteinSceneLogicData:MonoBehaviour
    {
        public List<SteinCombatZoneData> combatZoneList = new List<SteinCombatZoneData>();
    }
