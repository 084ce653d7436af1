/*
 * Flies a particle bullet from a source bone along the z axis, past a target, and ends it after a
 * time equal to distance over speed. SetSource places the object at the start bone, and SetTarget
 * flattens its facing and finds the target bone. BeginUpdate needs the start bone and spawns or
 * reuses the effect and fixes the aim point. FrameUpdate then moves the bullet and raises EndEvent
 * when time runs out, while colliders passed through raise GoThrough.
 */
using System;
using System.Globalization;
using UnityEngine;

public class NoTargetBulletEffectViewObject : AbstractEffectViewObject
{
    public GameObject effectPrefab;
    public GameObject effectObj
    {
        get { return _effectObj; }
    }
    private GameObject _effectObj;

    public float speed;
    
    ////////////////(需要编辑)/
    public Vector3 offsetPosition;
    public Quaternion direction;
    public GameEffectProtocol.EffectMountPos StartPos;
    public GameEffectProtocol.EffectMountPos TargetPos;
    public float maxStayTime;

    private Transform _sourceTransform;
    private Transform _targetTransform;
    private Vector3 _targetPos;

    private float currentStayTime;

    private float speedBackup;

    public override EffectType effectType
    {
        get { return EffectType.NoTargetBullet; }
    }

    public override void Startup()
    {
        base.Startup();
        currentStayTime = 0;
    }

    public override void Terminate()
    {
        base.Terminate();
        UnityEngine.Object.Destroy(_effectObj);
    }

    public override bool FrameUpdate(float detlaTime)
    {
        bool done = false;
        if (_sourceTransform != null && _targetTransform != null)
        {
            this.UpdatePosition();
            currentStayTime += detlaTime;
            if (currentStayTime > maxStayTime)
            {
                done = true;
            }
            if (done)
            {
                DispatchEvent(EffectViewEventType.EndEvent, null);
            }
            return !done;
        }
        // Without a source or target bone, the bullet neither moves nor ages, and true keeps it
        // running.
        return true;
    }

    private void UpdatePosition()
    {
        if (transform != null && _targetTransform != null)
        {
            Vector3 dir = _targetPos - transform.position;
            dir.Normalize();
            // Moves toward the fixed aim point at speed times Time.deltaTime; while paused, speed
            // is 0, so the bullet stays in place.
            Vector3 targetPos = transform.position + dir * speed * Time.deltaTime;
            transform.position = targetPos;
        }
    }

    public override void SetSource(ICreatureBip source)
    {
        _source = source;
        if (source != null)
        {
            _sourceTransform = _source.FindBone(GameEffectProtocol.GetEffectMountNode(StartPos));
            if (_sourceTransform != null) 
            {
                transform.position = _sourceTransform.position;
            }
        }
    }

    public override void SetTarget(ICreatureBip target)
    {
        base.SetTarget(target);

        Vector3 euler = this.transform.localRotation.eulerAngles;
        euler.x = 0;
        euler.z = 0;
        // eulerAngles yields 0–360, so a yaw of 120 becomes 180 and 300 becomes 0, leaving only a
        // left or right facing.
        if ((euler.y > 90 && euler.y < 270) || (euler.y < -90 && euler.y > -270))
        {
            euler.y = 180;
        }
        else
        {
            euler.y = 0;
        }

        transform.localRotation = Quaternion.Euler(euler);
        _target = target;
        if (target != null)
        {
            _targetTransform = _target.FindBone(GameEffectProtocol.GetEffectMountNode(TargetPos));
        }
        else 
        {
            _targetTransform = null;
        }
    }

    public override void BeginUpdate()
    {
        base.BeginUpdate();

        // OnTriggerEnter needs a Rigidbody on one of the colliding objects; gravity is turned off
        // so the bullet does not fall.
        Rigidbody rb = SteinGeneralUtils.EnsureComponent<Rigidbody>(gameObject);
        rb.useGravity = false;

        if (_effectObj == null)
        {
            _effectObj = GameObject.Instantiate(effectPrefab.gameObject, _sourceTransform.position + offsetPosition, direction) as GameObject;

        }
        else
        {
            _effectObj.SetActive(true);
        }
        
        _effectObj.transform.parent = transform;
        _effectObj.transform.localPosition = offsetPosition;
        _effectObj.transform.localRotation = direction;
        //子弹的发射方向在这里进行改变
        this._targetPos = this.transform.position;
        if (_targetTransform != null)
        {
            if (_targetTransform.position.z > transform.position.z)
                this._targetPos.z = _targetTransform.position.z + 30;
            else this._targetPos.z = _targetTransform.position.z - 30;
        }

        ParticleSystem part = _effectObj.GetComponent<ParticleSystem>();
        if (part != null)
        {
            part.Play();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only capsule colliders count, and the collider itself is the event payload.
        if (other is CapsuleCollider)
        {
            DispatchEvent(EffectViewEventType.GoThrough, other);
        }
    }

    // effectParam[0]:bulletSpeed,effectParam[1]:bulletSize,effectParam[2]:totalStayDistance
    public override void SetEffectParams(string[] effectParam)
    {
        speed = float.Parse(effectParam[0], CultureInfo.InvariantCulture);
        float distance = float.Parse(effectParam[2], CultureInfo.InvariantCulture);
        // For example, speed 20 and distance 60 give 3 seconds. Speed 0 divides to infinity, so
        // the bullet is never ended by time.
        maxStayTime = distance / speed;
    }

    public override void Pause()
    {
        base.Pause();
        // Speed is zeroed instead of stopping the update; Resume restores the saved value.
        speedBackup = speed;
        speed = 0;

        ParticleSystem part = _effectObj.GetComponent<ParticleSystem>();
        if (part != null)
        {
            part.Pause();
        }
    }

    public override void Resume()
    {
        base.Resume();
        speed = speedBackup;

        ParticleSystem part = _effectObj.GetComponent<ParticleSystem>();
        if (part != null)
        {
            part.Play();
        }
    }

}
