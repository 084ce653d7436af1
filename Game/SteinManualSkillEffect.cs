/*
 * Scene-wide effect shown while at least one hero is in manual-skill mode. Heroes register and
 * leave through SwitchEffect by id. IsUseMask chooses the effect: either a mask object or a
 * grayscale filter added on LastCamer. GetInstance finds the scene object once and switches it off
 * at first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 手动技能特效
/// </summary>
public class SteinManualSkillEffect : MonoBehaviour
{
    static SteinManualSkillEffect _instance = null;
    public static SteinManualSkillEffect GetInstance()
    {
        if (_instance == null)
        {
            _instance = GameObject.FindObjectOfType<SteinManualSkillEffect>();
            // _enabled starts true, so this runs the setter: the hero list is cleared, the effect
            // hidden and the object deactivated.
            _instance.Enabled = false;
        }
        return _instance;
    }

    private Camera _myCamer;

    public GameObject Mask;
    public Camera LastCamer;
    private GrayscaleEffect _grayEffect;
    private bool _enabled = true;
    private List<int> _heroList = new List<int>();

    public bool IsUseMask = true;

    public Camera MyCamer
    {
        get
        {
            if (_myCamer == null)
            {
                // Adds a Camera to this object the first time one is needed.
                _myCamer = NGUITools.AddMissingComponent<Camera>(gameObject);
            }
            return _myCamer;
        }
    }

    public void ApplyCameraSetting(SceneCameraData setting)
    {
        MyCamer.orthographic = setting.orthographic;
        MyCamer.orthographicSize = setting.orthographicSize;
        MyCamer.fieldOfView = setting.fieldOfView;
        MyCamer.farClipPlane = setting.farClipPlane;
        MyCamer.nearClipPlane = setting.nearClipPlane;

        MyCamer.rect = ResolutionHelper.SceneCamViewPort;
    }

    public bool Enabled
    {
        get
        {
            return _enabled;
        }
        set
        {
            if (_enabled != value)
            {
                //I think only need clear and remove effect
                _heroList.Clear();
                // Dropping every registered hero here means the effect starts off after the next
                // enable.
                ActiveEffect(false);

                _enabled = value;
                NGUITools.SetActive(gameObject, value);
            }
        }
    }

    public void SwitchEffect(int heroId, bool isOpen)
    {
        if (isOpen)
        {
            if (!_heroList.Contains(heroId))
            {
                _heroList.Add(heroId);
            }
        }
        else
        {
            if (_heroList.Contains(heroId))
            {
                _heroList.Remove(heroId);
            }
        }
        // The effect stays on while any hero remains. With heroes 4 and 7 registered, removing 4
        // keeps it on and removing 7 turns it off.
        ActiveEffect(_heroList.Count > 0);
    }

    private void ActiveEffect(bool isOpen)
    {
        if (IsUseMask)
        {
            if (Mask != null)
            {
                NGUITools.SetActive(Mask, isOpen);
            }
        }
        else
        {
            if (LastCamer != null)
            {
                // The grayscale filter is touched only when LastCamer is set, since GrayEffect
                // adds the filter to that camera.
                GrayEffect.enabled = isOpen;
            }
        }
    }

    GrayscaleEffect GrayEffect
    {
        get
        {
            if (_grayEffect == null)
            {
                _grayEffect = NGUITools.AddMissingComponent<GrayscaleEffect>(LastCamer.gameObject);
            }

            return _grayEffect;
        }
    }
}
