/*
 * Serializable records pairing each scene UI control with a title string ID and its doodads,
 * collected in a component.
 */
using System;
using UnityEngine;


[Serializable]
public class SceneUIControlData
{
    public DynamicUIControlData controlData;
    public int TitleStrId;
    [SerializeField]
    public SteinSceneDoodadResData[] Doodads;
}

public class SteinSceneControlResData : MonoBehaviour
{
    [SerializeField]
    public SceneUIControlData[] Controls;
}
