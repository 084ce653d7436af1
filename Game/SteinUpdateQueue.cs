/*
 * Ticks every listener with FrameUpdate on each Update, then calls CacheApply on the inner
 * CachedLinkedList; Add and Remove go straight to that list.
 */
using System.Collections.Generic;

using UnityEngine;

public sealed class SteinUpdateQueue<T> where T : IUpdateListener
{
	private CachedLinkedList<T> _innerList = new CachedLinkedList<T>();

	public SteinUpdateQueue()
	{

	}

	public void Update(float deltaTime)
	{
		foreach (T current in _innerList)
		{
			current.FrameUpdate(deltaTime);
		}
		_innerList.CacheApply();
	}

	public void Add(T listener)
	{
		_innerList.Add(listener);
	}

	public void Remove(T listener)
	{
		_innerList.Remove(listener);
	}

}
