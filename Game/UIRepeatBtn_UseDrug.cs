/*
 * Repeat button whose repeats speed up as the use count grows and stop once a drag is detected;
 * pressTime counts frame time since the last press change.
 */
using UnityEngine;

public class UIRepeatBtn_UseDrug : UIRepeatBtn
{
	private int useCount = 0;

	private float executeSpeed = 1;

	public float pressTime = 0.0f;

	public bool isDragState = false;

	public bool isPressState = false;

	public float _pressTime = 0.5f;

	protected override void OnPress(bool isPressed)
	{
		base.OnPress(isPressed);
		if(isEnabled)
		{
			base.OnPress(isPressed);
			TickSwitch(isPressed);
		}
	}

	protected override void TickSwitch(bool isPressed)
	{
		base.TickSwitch (isPressed);
		_isFirst = true;
		_isStart = isPressed;
		_startTime = _isStart ? RealTime.time : -1f;
		useCount = 0;
		pressTime = 0;
		isDragState = false;
		isPressState = false;
	}

	void Update()
	{
		pressTime += Time.deltaTime;
		if(isDragState)
		{
			isPressState = false;
			return;
		}
		if(!_isStart || _startTime == -1)
			return;
		if(useCount<=50)
		{
			executeSpeed = 0.2f;
		}
		else if(useCount<=150 && useCount > 50)
		{
			executeSpeed = 0.08f;
		}
		else
		{
			executeSpeed = 0.01f;
		}
		// Intervals with _pressTime 0.5: the first fire comes after 0.5 s, then 0.1 s apart while
		// useCount is at most 50, 0.04 s up to 150, then 0.005 s, limited to one fire per frame.
		float triggerTime = _isFirst ? _pressTime : _pressTime * executeSpeed;

		if (RealTime.time - _startTime > triggerTime)
		{
			_isFirst = false;
			_startTime = RealTime.time;
			UIButton.current = this;
			isPressState = true;
			EventDelegate.Execute(onClick);
			useCount++;
			UIButton.current = null;
		}
	}

	void OnDrag()
	{
		// A drag before the first repeat stops repeating for the rest of the press, since only
		// TickSwitch clears isDragState and _isFirst stays true.
		if(_isFirst)
		{
			isDragState = true;
			return;
		}
		if(_pressTime < pressTime && !isPressState)
		{
			isDragState = true;
			pressTime = 0;
		}
		if(pressTime > _pressTime && isPressState)
		{
			isDragState = false;
		}
	}
}
