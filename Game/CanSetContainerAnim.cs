/*
 * Plays the base one-by-one pop animation over a chosen index range of container items, either
 * forward or backward. It raises AnimEventListner events when each item is prepared, when its
 * animation starts and when each scale phase ends. Begin clamps the range, picks the step
 * direction, prepares the items and starts the first one. NextScale then walks by the step until
 * the index passes the end, and then fires the all-complete event.
 */
using UnityEngine;

public class CanSetContainerAnim : ContainerAnimHelper
{

	/// <summary>
	/// Inclusive index range, with _step set to +1 or -1 depending on its direction.
	/// </summary>
	private int _start = 0;
    private int _end = 0;
	private int _step = 1;
	

	public CanSetContainerAnim(SUIFactoryContainer container):base(container)
	{
	}
	

	public event CanSetContainerAnimDele AnimEventListner;

	public void InvokEventHandler(AnimEvent evt, ASUIItemBase item)
	{
		if ( AnimEventListner != null )
		{
			AnimEventListner(evt, item);
		}
	}
	/// <summary>
	/// A start past the last item returns without any event. An end past it is clamped. Example:
	/// with 5 items, Begin(1, 9) plays 1..4, and Begin(3, 0) uses step -1 and plays 3, 2, 1, 0.
	/// </summary>
	public void Begin(int start, int end)
	{

		if (start >= container.Count)
		{
			return;
		}

		if (end >= container.Count)
		{
			end = container.Count - 1;
		}

		_start = start;
        _end = end;

		itemIndexToPlay = start;

		_step = _end < _start ? -1 : 1;

		if ( container.Count < 1 )
		{
			InvokeAllCompleteEvent();
			return;
		}

		PrepareItem();
		ScaleToSmall();
	}

	/// <summary>
	/// Unlike the base version, items are not deactivated; each one in the range is set to the
	/// begin scale and reported with Prepare.
	/// </summary>
	public override	void PrepareItem()
	{
		for ( int i = _start; !isLoopEnd(i); i += _step )
		{
			var item = container.GetItem(i);
			item.transform.localScale = new Vector3(beginScale, beginScale, beginScale);
			InvokEventHandler(AnimEvent.Prepare, item);
		}
	}
    /// <summary>
    /// 按照itemIndexToPlay增量播放下一个item
    /// </summary>
	public override	void NextScale()
	{
		
		itemIndexToPlay += _step;
		if ( isLoopEnd(itemIndexToPlay) )
		{
			InvokeAllCompleteEvent();
			return;
		}

		ScaleToSmall();
	}

	/// <summary>
	/// True once the index has passed _end in the step direction, e.g. step -1 with _end 0 stops at
	/// index -1.
	/// </summary>
	private bool isLoopEnd(int index)
	{
		return ( _step >= 0 && index > _end ) || ( _step < 0 && index < _end );
	}

	/// <summary>
	/// Replaces the base activation and reposition with a Start event, and then runs the same
	/// shrink phase.
	/// </summary>
	protected override void ScaleToSmall()
	{
		currentItem = container.GetItem(itemIndexToPlay);

		if ( currentItem == null )
		{
			InvokeAllCompleteEvent();
			return;
		}
		InvokEventHandler(AnimEvent.Start, currentItem);

		
		if ( scaleToSmallTime <= 0 )
		{
			currentItem.gameObject.transform.localScale = new Vector3(smallScale, smallScale, smallScale);
			OnScaleToSmallFinished();
		}
		else
		{
			var tween = TweenScale.Begin(currentItem.gameObject, scaleToSmallTime, new Vector3(smallScale, smallScale, smallScale));
			EventDelegate.Add(tween.onFinished, OnScaleToSmallFinished, true);
		}

		
	}

	protected override void OnScaleToSmallFinished()
	{
		InvokEventHandler(AnimEvent.Complete_ToSmall, currentItem);
		
			base.OnScaleToSmallFinished();
	}


	protected override void OnScaleToNormalFinished()
	{
		InvokEventHandler(AnimEvent.Complete_ToNormal, currentItem);
		
		
		base.OnScaleToNormalFinished();
	}
	

}
