/*
 * Shows a particle effect placed once relative to the source creature and ends it after a fixed
 * duration. Startup spawns or reactivates the effect and poses it under the source's Root bone. It
 * then moves the effect under DefaultNode, keeping that world pose, so the effect does not follow
 * the creature. FrameUpdate adds each frame's time and, once lastTime is reached, dispatches
 * EndEvent and returns false.
 */
using System;
using System.Globalization;
using UnityEngine;

public class SustainedEffectViewObject : AbstractEffectViewObject
{
    public override EffectType effectType
    {
        get
        {
            return EffectType.Sustain;
        }
    }

	public GameObject effectPrefab;
	public GameObject effectObj
    {
        get { return _effectObj; }
    }
    private GameObject _effectObj;

    private float interval;
    /// <summary>
    /// lastTime is the duration read from the parameters; _lastTime is the elapsed time, which
    /// Startup resets.
    /// </summary>
    private float lastTime;
    public Vector3 offsetPosition;
    public Quaternion direction;

    private Transform _sourceTransform;
    private Transform _targetTransform;
    private float _intervaltime;
    private float _lastTime = 0;

    public override void Startup()
    {
        base.Startup();
        _lastTime = 0;
        
        if (_effectObj == null)
        {
            _effectObj = GameObject.Instantiate(effectPrefab.gameObject) as GameObject;
        }
        else 
        {
            _effectObj.SetActive(true);
        }

        Transform root = null;
        if (_source != null)
        {
            root = _source.FindBone(GameEffectProtocol.GetEffectMountNode(GameEffectProtocol.EffectMountPos.Root));
        }
        // With no source, the parent is null, so the local offset and rotation are world values.
        _effectObj.transform.parent = root;
        _effectObj.transform.localPosition = offsetPosition;
        _effectObj.transform.localRotation = direction;

        _effectObj.transform.parent = AbstractEffectViewObject.DefaultNode;

        ParticleSystem part = _effectObj.GetComponent<ParticleSystem>();
        if (part != null)
        {
            part.Play();
        }
    }

    public override void Terminate()
    {
        base.Terminate();
        UnityEngine.Object.Destroy(_effectObj);
    }

    public override bool FrameUpdate(float detlaTime)
    {
        _lastTime += detlaTime;
        if (_lastTime >= lastTime)
        {
            DispatchEvent(EffectViewEventType.EndEvent, null);
            return false;
        }
        return true;
    }

    public override void SetSource(ICreatureBip source)
    {
        base.SetSource(source);
    }

    public override void SetTarget(ICreatureBip target)
    {
        base.SetTarget(target);
    }

    public void SetPostion(Vector3 pos) 
    {
        // Must come after Startup, which creates _effectObj. x and z come from pos, and y stays at
        // offsetPosition, all relative to DefaultNode.
        Vector3 position = new Vector3(pos.x,offsetPosition.y,pos.z);
        _effectObj.transform.localPosition = position;
    }

    // effectParam[0]:interval,effectParam[1]:lasttime
    public override void SetEffectParams(string[] effectParam)
    {
        interval = float.Parse(effectParam[0], CultureInfo.InvariantCulture);
        lastTime = float.Parse(effectParam[1], CultureInfo.InvariantCulture);
    }

}
