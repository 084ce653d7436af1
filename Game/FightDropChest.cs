/*
 * Animates one dropped chest and reports taps. StartDrop places the chest at a world point, stores
 * its local start and sets the drift direction. OnUpdate then moves it sideways and along an arc
 * for one second.
 */
using UnityEngine;

public delegate void FightDropChestDele(FightDropChest chest);

public class FightDropChest : ASUIItemBase
{
    public event FightDropChestDele OnTaped;

    private Vector3 _from;
    private Vector3 _cur;
    private Vector3 _to;
    private bool _droping;
    private float dropStartTime;
    private int _horiSpeedModifier;

    private float _verticalStartSpeed = 400.0f;
    private float _horizontalSpeed = 40.0f;
    private float animTime = 1.0f;
    private float gravity = -490f;

    public ItemCell Item
    {
        get
        {
            return _content as ItemCell;
        }
    }

    public override void SetContentImpl(object content)
    {
    }

    /// <summary>
    /// Stops the animation and tells the listener, which turns the chest into an item.
    /// </summary>
    public void OnTap()
    {
        _droping = false;

        if (OnTaped != null)
        {
            OnTaped.Invoke(this);
        }
    }

    public void StartDrop(Vector3 from, Vector3 to, int dropIndex)
    {
        this.gameObject.transform.position = from;
        _from = this.gameObject.transform.localPosition;
        _to = _from + (to - from);
        _cur = _from;
        _horiSpeedModifier = dropIndex + 1;
        dropStartTime = Time.time;
        _droping = true;
    }

    protected override void OnUpdate()
    {
        if (!_droping)
        {
            return;
        }

        // Horizontal speed is 40 × (dropIndex + 1) per second, so the second chest drifts at 80.
        if (_from.x > _to.x)
        {
            _cur.x -= _horizontalSpeed * Time.deltaTime * _horiSpeedModifier;
        }
        else
        {
            _cur.x += _horizontalSpeed * Time.deltaTime * _horiSpeedModifier;
        }

        _cur.y = VerticalPos(Time.time - dropStartTime);
        this.gameObject.transform.localPosition = _cur;

        if (Time.time >= dropStartTime + animTime)
        {
            _droping = false;
        }
    }

    /// <summary>
    /// Gives 400t - 490t² as the absolute local y, not an offset from _from.y. At t = 0.5 this is
    /// 77.5.
    /// </summary>
    protected float VerticalPos(float t)
    {
        return _verticalStartSpeed * t + gravity * t * t;
    }
}
