/*
 * Declares the timer event kinds and the timer precision types, plus the TimerEvent callback,
 * which gets an event kind and optional floats.
 */
using UnityEngine;

public enum SteinTimerEvent
{
    TimeInterval,
    TimeUp,
    TimeUpdate,
    TimeStart,
    Stopped,
}

/// <summary>
/// 计时器类型
/// </summary>
public enum SteinTimerType
{
    Normal,             //系统计时器
    meticulous,         //精细计时器
}

public delegate void TimerEvent(SteinTimerEvent eventType, params float[] paramArray);
