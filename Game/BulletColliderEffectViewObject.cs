/*
 * Collider-driven bullet. It starts at the source's root bone, fixes a straight direction toward
 * the target's root bone in BeginUpdate, and then moves along it each frame until maxExistTime
 * runs out. Hits are not measured by distance: a trigger contact with a CapsuleCollider is
 * reported as a TargetChange event carrying that collider. The visual comes from effectPrefab,
 * instantiated once and parented under this object. Calls must run SetSource, then SetTarget, then
 * BeginUpdate, since each step reads what the one before set.
 */
using System.Globalization;
using UnityEngine;

public class BulletColliderEffectViewObject : AbstractEffectViewObject
{
    public GameObject effectPrefab;

    public float speed;

    public Vector3 offsetPosition;
    public Quaternion direction;

    public BulletEffectViewType type;

    /// <summary>
    /// 弹道起点偏移
    /// </summary>
    public Vector3 startOffset;

    /// <summary>
    /// 最大生命周期
    /// </summary>
    public float maxExistTime = 1.5f;

    private GameObject _effectObj;

    private Transform _sourceTransform;
    private Transform _targetTransform;

    private Vector3 _bulletDirection;

    private BulletTypeBase bulletView;

    private float runTime = 0;

    private bool isPause = false;
    public override EffectType effectType
    {
        get { return EffectType.ColliderBullet; }
    }

    public GameObject effectObj
    {
        get
        {
            return _effectObj;
        }
    }
    public override void Startup()
    {
        base.Startup();
        switch (type)
        {
            case BulletEffectViewType.Line:
                bulletView = new LineBulletEffectView();
                break;
            case BulletEffectViewType.Parabola:
                bulletView = new ParabolaBulletEffectView();
                break;
            case BulletEffectViewType.IgnoreDirection:
                bulletView = new IngoreDirectionBulletEffectView();
                break;
        }
    }

    public override void Terminate()
    {
        base.Terminate();
        Destroy(_effectObj);
    }

    public override bool FrameUpdate(float detlaTime)
    {
        bool end = false;
        // While paused the bullet stays still and runTime does not grow, so paused time does not
        // count toward maxExistTime.
        if (isPause)
        {
            return !end;
        }
        runTime += detlaTime;
        // With the default 1.5, the bullet lives until its summed delta passes 1.5 s; returning
        // false makes TryUpdate terminate it.
        if (runTime > maxExistTime)
        {
            return false;
        }
        // Movement needs both root bones; without either one the bullet stays put but still times
        // out.
        if (_sourceTransform != null && _targetTransform != null)
        {
            Vector3 newPos = this.transform.position + this._bulletDirection * speed * Time.deltaTime;
            transform.position = newPos;
        }
        return true;
    }

    private float GetDistance(Vector3 pos)
    {
        float distance = Mathf.Pow(pos.x, 2) + Mathf.Pow(pos.z, 2);
        return distance;
    }

    public override void SetSource(ICreatureBip source)
    {
        // Unlike the base, this does no reparenting and leaves additionRotation unchanged; it only
        // moves the world position to the root bone, if that bone is found.
        _source = source;
        if (source != null)
        {
            _sourceTransform = _source.FindBone(GameEffectProtocol.GetEffectMountNode(GameEffectProtocol.EffectMountPos.Root));
            if (_sourceTransform != null)
            {
                transform.position = _sourceTransform.position;
            }
        }
    }

    public override void SetTarget(ICreatureBip target)
    {
        // Base SetTarget turns the effect to face the target first. IgnoreDirection then flattens
        // the rotation to a yaw of 0 or 180. eulerAngles returns 0 to 360, so the yaw is wrapped
        // to -180 to 180 first.
        base.SetTarget(target);
        if (type == BulletEffectViewType.IgnoreDirection)
        {
            Vector3 euler = this.transform.localRotation.eulerAngles;
            euler.x = 0;
            euler.z = 0;
            float yaw = Mathf.DeltaAngle(0, euler.y);
            if (yaw > 90 || yaw < -90)
            {
                euler.y = 180;
            }
            else
            {
                euler.y = 0;
            }
            this.transform.localRotation = Quaternion.Euler(euler);
        }
        _target = target;
        if (target != null)
        {
            _targetTransform = _target.FindBone(GameEffectProtocol.GetEffectMountNode(GameEffectProtocol.EffectMountPos.Root));
        }
        else
        {
            _targetTransform = null;
        }
        // The start offset is applied along z toward the target: with offset 0.5, source z 10 and
        // target z 4, the bullet moves to z minus 0.5. SetSource must have run first, because
        // _source is read here.
        if (target != null)
        {
            if (_source.GetTransform.position.z > _target.GetTransform.position.z)
            {
                transform.position -= startOffset;
            }
            else
            {
                transform.position += startOffset;
            }
        }
    }

    public override void BeginUpdate()
    {
        base.BeginUpdate();
        // A Rigidbody without gravity lets the trigger callback fire while the bullet is moved
        // only by setting its position.
        Rigidbody r = SteinGeneralUtils.EnsureComponent<Rigidbody>(this.gameObject);
        r.useGravity = false;
        if (_effectObj == null)
        {
            // Requires SetSource to have found the root bone, because its position is read here.
            _effectObj = UnityEngine.Object.Instantiate(effectPrefab.gameObject, _sourceTransform.position + offsetPosition, this.direction) as GameObject;
        }
        else
        {
            _effectObj.SetActive(true);
        }
        _effectObj.transform.parent = this.transform;
        _effectObj.transform.localPosition = offsetPosition;
        _effectObj.transform.localRotation = this.direction;

        ParticleSystem p = _effectObj.GetComponent<ParticleSystem>();
        if (p != null)
        {
        	p.Play();
        }

        // The direction is fixed here and later target movement is not followed. Without a target
        // bone the bullet keeps its direction.
        if (_targetTransform != null)
        {
            _bulletDirection = _targetTransform.position - transform.position;
            _bulletDirection.Normalize();
        }
    }

    public override void SetEffectParams(string[] effectParam)
    {
        // Index 0 is speed in units per second and index 1 is the z start offset. Invariant
        // culture makes "1.5" parse the same on every locale.
        speed = float.Parse(effectParam[0], CultureInfo.InvariantCulture);
        float offset = float.Parse(effectParam[1], CultureInfo.InvariantCulture);
        this.startOffset = new Vector3(0, 0, offset);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only capsule colliders count, so contacts with other collider shapes are ignored.
        if (other is CapsuleCollider)
        {
            DispatchEvent(EffectViewEventType.TargetChange, other);
        }
    }

    public override void Pause()
    {
        base.Pause();
        isPause = true;
        // Pause and Resume read _effectObj, so BeginUpdate must have run first.
        ParticleSystem p = _effectObj.GetComponent<ParticleSystem>();
        if (p != null)
        {
            p.Pause();
        }
    }

    public override void Resume()
    {
        base.Resume();
        isPause = false;
        ParticleSystem p = _effectObj.GetComponent<ParticleSystem>();
        if (p != null)
        {
            p.Play();
        }
    }

}
