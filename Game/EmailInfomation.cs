/*
 * Holds one mail's data and tells listeners, by mailID, when its state value or IsgetExtra flag is
 * assigned. It also owns a SteinTimer, created on first use, that counts the mail down.
 * StartCountDown arms the timer, and the timer's events come back through HandleOnSteinTimerEvent,
 * which raises OnmailTimeover when the time is up.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmailInfomation
{
    public delegate void MailStateChangeDel(string curMali , int curValue);
    public delegate void MailChangeDel(string curMail, bool curValue);
    public delegate void StringChangeDel(string curValue);

    public string mailID;
    byte _state;
    public byte mailImportant;
    public string mailTitle;
    public string mailContent;
    public string mailSenderName;
    public long mailSendTime;
    public List<ExtragoodsInfo> extraGoods;
    bool _IsgetExtra;
    float _lastTime;
    public float lastTime;
    SteinTimer _timer;
    bool inCountDown = false;

    public event MailStateChangeDel OnmailStateChange;
    public event MailChangeDel OnmailExtraChange;
    public event StringChangeDel OnmailTimeover;

    /// <summary>
    /// The setter notifies listeners on every assignment, even when the new value equals the
    /// current one.
    /// </summary>
    public byte state
	{
		get
		{
			return _state;
		}
        set
        {
            _state = value;
            if (OnmailStateChange != null)
            {
                OnmailStateChange(mailID , _state);
            }
        }
	}


    public bool IsgetExtra
    {
        get
        {
            return _IsgetExtra;
        }
        set
        {
            _IsgetExtra = value;
            if (OnmailExtraChange != null)
            {
                OnmailExtraChange(mailID, _IsgetExtra);
            }
        }
    }


    /// <summary>
    /// The timer and its handler subscription are created only on the first call, so later calls
    /// reuse them without adding the handler again. A time of zero or less clears inCountDown and
    /// calls TogglePause instead of starting the timer.
    /// </summary>
    public void StartCountDown(float time)
    {
        if (_timer == null)
        {
            _timer = new SteinTimer();
            _timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
        }

        if (time > 0)
        {
            inCountDown = true;
            _timer.StartTimer(time, 1);
            _lastTime = _timer.leftTime;
        }
        else
        {
            inCountDown = false;
            _timer.TogglePause();
        }

    }

    /// <summary>
    /// TimeUp raises OnmailTimeover before clearing inCountDown, and TimeStart copies the timer's
    /// leftTime into _lastTime. Other event types are ignored.
    /// </summary>
    private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        switch (eventType)
        {
            case SteinTimerEvent.TimeUp:
                if (OnmailTimeover != null)
                {
                    OnmailTimeover(mailID );
                }
                inCountDown = false;
                break;
            case SteinTimerEvent.TimeStart:
                SetCountDownTime(_timer.leftTime);
                break;
        }
    }

    public void SetCountDownTime(float time)
    {
        _lastTime = time;
    }

}
