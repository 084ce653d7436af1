/*
 * Plays a timed set of child elements. InternalPreProcess sorts element indices into startQueue by
 * descending startTime and into endQueue by descending lastTime, so walking each queue from its
 * end visits the earliest element first. Each frame, FrameUpdate starts every element whose
 * startTime has passed since bornTime and terminates elements whose endTime has passed, stopping
 * each walk at the first element not yet due. When both queues are used up it dispatches EndEvent
 * and returns false. PreProcess must run before Startup.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StartTimeComparer : IComparer<EffectViewElement>
{
	public static readonly IComparer<EffectViewElement> comparer = new StartTimeComparer();
	
	#region IComparer<EffectViewElement> Members
	
	public int Compare(EffectViewElement up, EffectViewElement down)
	{
		if (up.startTime > down.startTime)
		{
			return -1;
		}
		else if (up.startTime < down.startTime)
		{
			return 1;
		}
		return 0;
	}
	
	#endregion
}
public class EndTimeComparer : IComparer<EffectViewElement>
{
	public static readonly IComparer<EffectViewElement> comparer = new EndTimeComparer();

	#region IComparer<EffectViewElement> Members

	public int Compare(EffectViewElement up, EffectViewElement down)
	{
		// Elements with negative lastTime go to the front of endQueue, so the end walk, which
		// starts at the back, reaches them last.
		if (up.lastTime < 0)
		{
			if (down.lastTime >= 0)
			{
				return -1;
			}
			return 0;
		}
		else if (down.lastTime < 0)
		{
			return 1;
		}
		if (up.lastTime > down.lastTime)
		{
			return -1;
		}
		else if (up.lastTime < down.lastTime)
		{
			return 1;
		}
		return 0;
	}

	#endregion
}

public class CommonEffectViewObject : AbstractEffectViewObject
{
	public EffectViewElement[] elementArray;

	[HideInInspector][SerializeField] protected int[] startQueue;
	[SerializeField][HideInInspector] protected int[] endQueue;
	protected int _startStep = -1;
	protected int _endStep = -1;

	public override EffectType effectType
	{
		get { return EffectType.Common; }
	}

	public override void InternalPreProcess()
	{
		for (int i = 0; i < elementArray.Length; ++i)
		{
			elementArray[i].index = i;
		}
		List<EffectViewElement> elementList = new List<EffectViewElement>(elementArray);
		elementList.Sort(StartTimeComparer.comparer);
		startQueue = new int[elementArray.Length];
		for (int i = 0; i < elementArray.Length; ++i)
		{
			startQueue[i] = elementList[i].index;
		}
		elementList.Sort(EndTimeComparer.comparer);
		endQueue = new int[elementArray.Length];
		for (int i = 0; i < elementArray.Length; ++i)
		{
			endQueue[i] = elementList[i].index;
		}

		base.InternalPreProcess();
	}
	public override void Startup()
	{
		base.Startup();
		// Both cursors start at the last queue slot; an empty array gives -1, so the first
		// FrameUpdate ends the effect at once.
		_startStep = _endStep = elementArray.Length - 1;
	}

	public override void Terminate()
	{
		base.Terminate();
		ClearData();
		_startStep = _endStep = -1;
	}

	private void ClearData()
	{
		// Terminates only elements not yet ended, by walking what is left of endQueue.
		if (_endStep != -1)
		{
			for (int i = _endStep; i >= 0; --i)
			{
				elementArray[endQueue[i]].Terminate();
			}
		}
	}

	public override bool FrameUpdate(float detlaTime)
	{
		float lastTime = Time.time - bornTime;
		for (int i = _startStep; i >= 0; --i)
		{
			EffectViewElement element = elementArray[startQueue[i]];
			// With startTime 0.2 and 0.5 and 0.3 s elapsed, only the first element starts and the
			// walk stops at the second.
			if (element.startTime < lastTime)
			{
				try
				{
					bool ok = element.Startup(_source, _target,additionRotation);
					if (!ok)
					{
						Debug.LogError("CommonEffectViewObject [ " + name + " ] element is null");
					}
					--_startStep;
				}
				catch (Exception ex)
				{
					Debug.LogError("CommonEffectViewObject [ " + name + " ] element prefab[ " + element.effectPrefab.name + " ] start failure[" + ex.ToString() + "]");
				}
			}
			else
			{
				break;
			}
		}

		for (int i = _endStep; i >= 0; --i)
		{
			EffectViewElement element = elementArray[endQueue[i]];
			// An element with negative lastTime stops this walk, so while one remains _endStep
			// stays above -1 and the effect keeps running.
			if (element.lastTime >= 0 && element.endTime < lastTime)
			{
				element.Terminate();
				--_endStep;
			}
			else
			{
				break;
			}
		}

		if (_startStep == -1 && _endStep == -1)
		{
			DispatchEvent(EffectViewEventType.EndEvent);
			return false;
		}
		return true;
	}

	public override void Pause()
	{
		base.Pause();
		foreach (EffectViewElement element in elementArray)
		{
			element.Pause();
		}
	}
	public override void Resume()
	{
		base.Resume();
		// Pause time is added to bornTime so elapsed time skips it: paused at real time 10 and
		// resumed at 13 shifts bornTime by 3.
		float lastTime = Time.realtimeSinceStartup - pauseBornTime;
		bornTime += lastTime;
		foreach (EffectViewElement element in elementArray)
		{
			element.Simulate();
		}
	}

	public override void SetEffectParams(string[] effectParam)
	{
		
	}
}
