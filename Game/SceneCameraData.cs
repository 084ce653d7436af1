/*
 * Base component for scene camera presets: it copies a camera's clear, culling and projection
 * settings into its fields, and subclasses supply their own tween parameters as a hashtable.
 */
using UnityEngine;
using System.Collections;


public abstract class SceneCameraData : MonoBehaviour
{
    public SteinCameraType camType;

    public CameraClearFlags clearFlags;
    public Color backgroundColor;
    public int cullingMask;
    public bool orthographic;
    public float orthographicSize;
    public float fieldOfView;
    public float farClipPlane;
    public float nearClipPlane;

    

    public abstract Hashtable GetCamParams();


    /// <summary>
    /// Only copies from the camera; nothing here applies the stored values back.
    /// </summary>
    public void CollectSetting(Camera cam)
    {
        clearFlags = cam.clearFlags;
        backgroundColor = cam.backgroundColor;
        cullingMask = cam.cullingMask;
        orthographic = cam.orthographic;
        orthographicSize = cam.orthographicSize;
        fieldOfView = cam.fieldOfView;
        farClipPlane = cam.farClipPlane;
        nearClipPlane = cam.nearClipPlane;
    }   

}
