/*
 * Describes one timed particle effect (prefab, start time, duration, mount bone, local offset and
 * rotation) and drives the instance it spawns. Startup instantiates the prefab at the source
 * creature's bone, optionally aims and stretches it toward a target, then either leaves it on the
 * bone or moves it under DefaultNode, and starts it through Resume. Pause, Resume and Simulate act
 * on the first ParticleSystem in the instance. Terminate destroys the instance, after which those
 * three calls do nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class EffectViewElement
{
    /// <summary>
    /// Not serialized, so every deserialized element starts at -1.
    /// </summary>
    [NonSerialized]
    public int index = -1;
    public GameObject effectPrefab;
    public float startTime;
    public float lastTime;

    public EffectMountType mountType = EffectMountType.MOUNT;
    public GameEffectProtocol.EffectMountPos mountPos;
    public Vector3 offsetPosition;
    public Quaternion direction;

    public bool isStatic;
    /// <summary>
    /// Absolute end of the effect; for example, startTime 1.5 and lastTime 2 give 3.5.
    /// </summary>
    public float endTime
    {
        get
        {
            return startTime + lastTime;
        }
    }

    [HideInInspector]
    public bool showOnStart = true;

    private GameObject effectObject;
    public GameObject EffectObject
    {
        get { return effectObject; }
    }

    [NonSerialized]
    public bool terminateFlag = false;

    public bool Startup(ICreatureBip source, ICreatureBip target, float additionRotation = 0f)
    {
        Transform tBindingParent = null;
        if (source != null)
        {
            tBindingParent = source.FindBone(GameEffectProtocol.GetEffectMountNode(mountPos));
        }

        // The bone lookup above runs first, but nothing is instantiated without a prefab; false
        // tells the caller that no instance exists.
        if (effectPrefab == null)
        {
            Debug.LogError("EffectViewElement has no effectPrefab");
            return false;
        }
        
        if (tBindingParent != null)
        {
            effectObject = GameObject.Instantiate(effectPrefab.gameObject, tBindingParent.position, direction) as GameObject;
        }
        else
        {
            effectObject = GameObject.Instantiate(effectPrefab.gameObject) as GameObject;
        }
        
        // Assigning parent keeps the world pose, and the local values then overwrite it. So
        // offsetPosition and direction end up relative to the bone, or to the world when no bone
        // was found.
        effectObject.transform.parent = tBindingParent;
        effectObject.transform.localPosition = offsetPosition;
        effectObject.transform.localRotation = direction;
        effectObject.transform.localScale = Vector3.one;
        if (tBindingParent != null)
        {
            effectObject.gameObject.layer = tBindingParent.gameObject.layer;
        }

        // modify particle system's parameters.
        if (target != null && tBindingParent != null)
        {
            // Skipped without a found bone, since both the distance and the rotation need it.
            float ndistance = Vector3.Distance(source.GetTransform.position, target.GetTransform.position);
            ResetParticleSystemParam(tBindingParent, target.GetTransform, ndistance);
        }

        // Assigning parent keeps the world position, so a POSITION-mounted effect stays where the
        // bone placed it but no longer follows the bone. An effect with no parent is gathered
        // under DefaultNode.
        if (mountType == EffectMountType.POSITION || effectObject.transform.parent == null)
        {
            effectObject.transform.parent = AbstractEffectViewObject.DefaultNode;
        }

        var renderArray = effectObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderArray.Length; i++)
        {
            renderArray[i].enabled = showOnStart;
        }
        
        // Must be set before Resume, which adds it to startRotation for non-static effects. Pause
        // subtracts the same amount, so a Pause followed by a Resume leaves startRotation as it
        // was after Startup.
        _additionRotation = additionRotation;
        Resume();

        return true;
    }

    public void Terminate()
    {
        if (effectObject != null)
        {
            // Pausing first removes the added start rotation, before the flag makes later Pause,
            // Resume and Simulate calls return early.
            Pause();
            terminateFlag = true;
            effectObject.transform.parent = AbstractEffectViewObject.DefaultNode;
            GameObject.DestroyObject(effectObject);
            effectObject = null;
        }
    }

    private float _additionRotation;

    public void Pause()
    {
        if (terminateFlag || effectObject == null)
        {
            return;
        }

        ParticleSystem part = effectObject.GetComponentInChildren<ParticleSystem>();
        if (!isStatic)
        {
            part.startRotation -= _additionRotation;
        }
        
        part.Pause();
    }

    public void Simulate()
    {
        if (terminateFlag || effectObject == null)
        {
            return;
        }

        ParticleSystem part = effectObject.GetComponentInChildren<ParticleSystem>();
        if (!isStatic)
        {
            part.startRotation += _additionRotation;
        }
        
        part.Simulate(part.time);
        part.Play();
    }

    public void Resume()
    {
        if (terminateFlag || effectObject == null)
        {
            return;
        }

        ParticleSystem part = effectObject.GetComponentInChildren<ParticleSystem>();
        if (!isStatic)
        {
            part.startRotation += _additionRotation;
        }

        part.Play();
    }

    public void ResetParticleSystemParam(Transform source, Transform target, float distance)
    {
        AdjustScaleElementObj[] objs = effectObject.GetComponentsInChildren<AdjustScaleElementObj>();
        if (objs == null || objs.Length < 1)
        {
            return;
        }

        // rotate to target and scale
        effectObject.transform.rotation = RotateTowards(source, target);
        for (int i = 0; i < objs.Length; ++i )
        {
            objs[i].ResetScaleLength(distance);
        }
    }

    public Quaternion RotateTowards(Transform source, Transform target)
    { 
        Vector3 direction = target.position - source.position;

        // When source and target are at the same point, identity is returned rather than calling
        // LookRotation with a zero vector.
        if (direction == Vector3.zero)
        {
            return Quaternion.identity;
        }

        Quaternion to = Quaternion.LookRotation(direction);
        return to;
    }
}
