/*
 * Distance-checked bullet that hands its motion to a trajectory object chosen in Startup: a
 * straight line, a parabola, or a straight path with flattened facing. SetSource and SetTarget
 * resolve the mount bones named by StartPos and TargetPos, falling back to the creatures' root
 * transforms. BeginUpdate builds the visual and feeds the trajectory its parameters. Each frame
 * the trajectory moves the bullet; once the horizontal distance to the target is inside
 * _endAreaRadius, it dispatches BulletHit then EndEvent and returns false so the base terminates
 * it.
 */
using System.Globalization;
using UnityEngine;

public class BulletEffectViewObject : AbstractEffectViewObject
{
    public GameObject effectPrefab;

    public float speed;

    public Vector3 offsetPosition;
    public Quaternion direction;

    public BulletEffectViewType type;
    public GameEffectProtocol.EffectMountPos StartPos;
    public GameEffectProtocol.EffectMountPos TargetPos;

    /// <summary>
    /// 弹道起点偏移
    /// </summary>
    public Vector3 startOffset;

    /// <summary>
    /// 碰到目标的距离
    /// </summary>
    public float _endAreaRadius = 1.5f;
    public float time = 1f;

    //弹道的高度
    public float height = 2f;

    private GameObject _effectObj;

    private Transform _sourceTransform;
    private Transform _targetTransform;

    private Vector3 _bulletDirection;

    private BulletTypeBase bulletView;

    private bool isPause = false;
    public override EffectType effectType
    {
        get { return EffectType.Bullet; }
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
        // Only these three types create a trajectory, and FrameUpdate needs one once both
        // transforms are set.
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
        // While paused the trajectory is not advanced and the bullet reports itself alive.
        if (isPause)
        {
            return !end;
        }
        if (_sourceTransform != null && _targetTransform != null)
        {
            bulletView.UpdatePosition(this.transform,_targetTransform);
            Vector3 bulletDistance = _targetTransform.position - transform.position;
            // The check uses squared horizontal distance, so height differences are ignored: with
            // radius 1.5 the bullet hits once x² + z² falls below 2.25.
            if (GetDistance(bulletDistance) < _endAreaRadius * _endAreaRadius)
                end = true;
            else _bulletDirection = bulletDistance;
            if (end)
            {
                DispatchEvent(EffectViewEventType.BulletHit, null);
                DispatchEvent(EffectViewEventType.EndEvent, null);
            }
            return !end;
        }
        return true;
    }
    /// <summary>
    /// Returns the squared distance on the x-z plane, with no square root.
    /// </summary>
    private float GetDistance(Vector3 pos)
    {
        float distance = Mathf.Pow(pos.x, 2) + Mathf.Pow(pos.z, 2);
        return distance;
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
            else
            {
                // Without the named bone the root transform becomes the origin, but the bullet's
                // position is not moved to it here.
                _sourceTransform = _source.GetTransform;
            }
        }
    }

    public override void SetTarget(ICreatureBip target)
    {
        base.SetTarget(target);
        if (type == BulletEffectViewType.IgnoreDirection)
        {
            Vector3 euler = this.transform.localRotation.eulerAngles;
            euler.x = 0;
            euler.z = 0;
            // eulerAngles gives 0 to 360, so a yaw of 200 snaps to 180, while 30 or exactly 90
            // snaps to 0, leaving only left or right facing.
            if ((euler.y > 90 && euler.y < 270) || (euler.y < -90 && euler.y > -270))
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
            _targetTransform = _target.FindBone(GameEffectProtocol.GetEffectMountNode(TargetPos));
        }
        // Falls back to the root transform when TargetPos names a bone the target lacks.
        if (_targetTransform == null && target != null)
        {
            _targetTransform = _target.GetTransform;
        }
        // With offset 0.5, source z 10 and target z 4, the start moves 0.5 toward lower z, which
        // is toward the target.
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
        if(type==BulletEffectViewType.Parabola)
        {
            // Runs after the offset so the launch pitch is applied to the final start. It reads
            // _source, so SetSource must come first.
            SetRotate();
        }
    }

    public override void BeginUpdate()
    {
        base.BeginUpdate();

        if (_effectObj == null)
        {
            if (_sourceTransform != null)
                _effectObj = UnityEngine.Object.Instantiate(effectPrefab.gameObject, _sourceTransform.position + offsetPosition, this.direction) as GameObject;
            else _effectObj = UnityEngine.Object.Instantiate(effectPrefab.gameObject) as GameObject;
        }
        else
        {
            _effectObj.SetActive(true);
        }
        // The visual is placed before SetBulletParams because the parabola reads its world height.
        _effectObj.transform.parent = this.transform;
        _effectObj.transform.localPosition = offsetPosition;
        _effectObj.transform.localRotation = this.direction;
        SetBulletParams();
        if (type == BulletEffectViewType.Parabola)
        {
            ParabolaBulletEffectView view = bulletView as ParabolaBulletEffectView;
            // The parabola records its starting transform only after its parameters are set.
            view.SetInitPos(this.transform);
        }
        ParticleSystem p = _effectObj.GetComponent<ParticleSystem>();
        if (p != null)
        {
        	p.Play();
        }
    }

    public override void SetEffectParams(string[] effectParam)
    {
        speed = float.Parse(effectParam[0], CultureInfo.InvariantCulture);
        float offset = float.Parse(effectParam[1], CultureInfo.InvariantCulture);
        this.startOffset = new Vector3(0, 0, offset);
    }

    private void SetBulletParams()
    {
        if (type == BulletEffectViewType.Line)
        {
            bulletView.SetParams(speed, _endAreaRadius);
        }
        else if(type==BulletEffectViewType.IgnoreDirection)
        {
            bulletView.SetParams(speed, _endAreaRadius);
        }
        else
        {
            // Parabola needs both transforms and gets the horizontal span along with height and
            // time: source (0,0,0) and target (3,5,4) give distance 5 once y is zeroed.
            Vector3 sourse = _sourceTransform.position - _targetTransform.position;
            sourse.y = 0;
            float distance = Mathf.Sqrt(Vector3.SqrMagnitude(sourse));
            bulletView.SetParams(height, _endAreaRadius, time, distance, _effectObj.transform.position.y);
        }

    }

    private void SetRotate()
    {
        Quaternion quater = Quaternion.LookRotation(_target.GetTransform.position - _source.GetTransform.position);
        transform.rotation = quater;
        Vector3 euler = transform.localRotation.eulerAngles;
        // Launch pitch in degrees is atan(4 * height / time): height 2 and time 1 give atan(8),
        // about 82.9 degrees, stored negative so the effect tilts upward.
        float angle = Mathf.Atan(4 * height / time);
        angle = angle / Mathf.PI * 180f;
        euler.x = -angle;
        Quaternion quater2 = Quaternion.Euler(euler);
        transform.localRotation = quater2;
    }

    public override void Pause()
    {
        base.Pause();
        isPause = true;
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
