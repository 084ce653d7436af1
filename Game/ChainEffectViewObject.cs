/*
 * Chain effect head that travels from the StartPos bone toward the TargetPos bone at speed. It
 * then holds at the target for stayTime seconds before dispatching BulletHit and EndEvent and
 * ending. UpdatePosition moves it each frame and snaps it onto the target when it is close or has
 * passed the target along z. SetEffectParams ignores its input, so speed, stayTime and the radius
 * come from the serialized fields. Pause stores speed and sets it to zero; Resume puts it back.
 */
using UnityEngine;

/// <summary>
/// 链条特效逻辑
/// </summary>
public class ChainEffectViewObject : AbstractEffectViewObject
{
    public GameObject effectPrefab;

    public float speed;

    public Vector3 offsetPosition;

    public Quaternion direction;

    public GameEffectProtocol.EffectMountPos StartPos;
    public GameEffectProtocol.EffectMountPos TargetPos;

    public float stayTime;
    private float currentStayTime;
    private bool stayState;
    /// <summary>
    /// 碰到目标的距离
    /// </summary>
    public float _endAreaRadius = 1.5f;

    private GameObject _effectObj;

    private Transform _sourceTransform;
    private Transform _targetTransform;

    private Vector3 _bulletDirection;
    private Vector3 _vec=Vector3.zero;

    private float speedBackup;
    public override EffectType effectType
    {
        get { return EffectType.Chain; }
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
    }

    public override void Terminate()
    {
        base.Terminate();
        stayState = false;
        Destroy(_effectObj);
    }

    public override bool FrameUpdate(float detlaTime)
    {
        bool end = false;
        // Without both bones nothing moves and the effect stays alive.
        if (_sourceTransform != null && _targetTransform != null)
        {
            UpdatePosition();
            Vector3 bulletDistance = _targetTransform.position - transform.position;
            // The stay timer only counts after arrival; with stayTime 0.5 the effect ends on the
            // first frame where the summed delta since arrival passes 0.5 s.
            if (stayState)
            {
                currentStayTime += detlaTime;
                if (currentStayTime > stayTime)
                {
                    end = true;
                }
            }
            // A squared horizontal distance inside radius² starts the stay once; on later frames
            // only the direction is updated.
            if (GetDistance(bulletDistance) < _endAreaRadius * _endAreaRadius&&!stayState)
            {
                stayState = true;
                currentStayTime = 0f;
            }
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

    private void UpdatePosition()
    {
        if (this.transform != null && _targetTransform != null)
        {
            Vector3 newDistance = _targetTransform.position - this.transform.position;
            // Overshoot guard: _vec holds the z direction of the last step. If that step was
            // forward and the remaining z is now -0.2, the product is negative and the head snaps
            // onto the target.
            if (_vec != Vector3.zero && (_vec.z * newDistance.z) < 0)
            {
                this.transform.position = _targetTransform.position;
                return;
            }
            if (newDistance.normalized.z > 0)
                _vec = Vector3.forward;
            else
                _vec = Vector3.back;
            // The squared distance is compared directly with _endAreaRadius: with 1.5 the head
            // snaps within about 1.22 units.
            if (newDistance.sqrMagnitude < _endAreaRadius)
            {
                this.transform.position = _targetTransform.position;
            }
            else
            {
                newDistance.Normalize();
                Vector3 newPos = this.transform.position + newDistance * speed * Time.deltaTime;
                this.transform.position = newPos;
            }
        }
    }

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
            // The StartPos bone must exist, because BeginUpdate reads its position to instantiate
            // the visual.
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
        if (_effectObj == null)
        {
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
    }

    public override void SetEffectParams(string[] effectParam)
    {
    }

    public override void Pause()
    {
        base.Pause();
        // Zeroing speed freezes movement, but FrameUpdate still runs, so the stay timer keeps
        // counting while paused.
        speedBackup = speed;
        speed = 0;
    }

    public override void Resume()
    {
        base.Resume();
        speed = speedBackup;
    }
}
