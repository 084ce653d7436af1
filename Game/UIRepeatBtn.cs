/*
 * Button that, while held, repeats its onClick handlers: first after FirstTriggerTime seconds,
 * then every InterValTime seconds until release.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIRepeatBtn : UIButton
{
    protected bool _isStart;
	public bool _isDrage;
	public float dragTime;
	public float medicineOverTime;
    protected bool _isFirst = true;
    public float FirstTriggerTime = 1.5f;
    public float InterValTime = 1f;
    protected float _startTime = -1;
	public List<EventDelegate> onDrag = new List<EventDelegate>();
    protected override void OnPress(bool isPressed)
    {
        if (isEnabled)
        {
            base.OnPress(isPressed);
            TickSwitch(isPressed);
        }
        else if (!isPressed)
        {
            // A release on a disabled button still stops the repeating.
            TickSwitch(false);
        }
    }

    protected virtual void TickSwitch(bool isPressed)
    {
        _isFirst = true;
        _isStart = isPressed;
        // -1 marks that no press is in progress, which Update checks before timing.
        _startTime = _isStart ? RealTime.time : -1f;
    }
	
	void Update()
    {
        if(!_isStart || _startTime == -1)
            return;

        // Example with the defaults: holding for 3.6 seconds fires at about 1.5, 2.5 and 3.5
        // seconds, and never more than once per frame.
        float triggerTime = _isFirst ? FirstTriggerTime : InterValTime;

        if (RealTime.time - _startTime > triggerTime)
        {
            _isFirst = false;
            _startTime = RealTime.time;
            // current is set around the call so handlers can see which button fired.
            UIButton.current = this;
            EventDelegate.Execute(onClick);
            UIButton.current = null;
        }
    }

	protected override void OnDragOut ()
	{
		base.OnDragOut ();
		dragTime = 0.5f;
		medicineOverTime = 1.0f;
	}
}
