using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 用来缓存对象的类
/// </summary>
public class ListCache<T>
{
	// 缓存对象集合
	private Dictionary<int, T> cacheList;

	/// <summary>
	/// 构造函数
	/// </summary>
	public ListCache()
	{
		cacheList = new Dictionary<int, T>();
	}

	/// <summary>
	/// 缓存对象数量
	/// </summary>
	public int Count
	{
		get
		{
			return cacheList.Count;
		}
	}

	/// <summary>
	///  执行缓存操作
	/// </summary>
	/// <param name="obj"></param>
	public void Cache(T obj)
	{
		if (cacheList.ContainsValue(obj))
		{
			return;
		}
		// Duplicate values are skipped. The new key is the first free key from the current count, so three items cached
		// into an empty cache get keys 0, 1 and 2.
		int key = Count;
		while (cacheList.ContainsKey(key))
		{
			key++;
		}
		cacheList.Add(key, obj);
	}

	/// <summary>
	/// 添加指定数据
	/// </summary>
	/// <param name="id"></param>
	/// <param name="obj"></param>
	public void Cache(int id, T obj)
	{
		// An id that is already present keeps its old value; the new one is dropped.
		if (cacheList.ContainsKey(id))
		{
			return;
		}
		cacheList.Add(id, obj);
	}

	/// <summary>
	/// 取出缓存对象
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public T PopCache(int index)
	{
		T value = PeekCache(index);
		cacheList.Remove(index);
		return value;
	}

	/// <summary>
	/// 根据指定索引，得到对应值
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public T PeekCache(int index)
	{
		if (!cacheList.ContainsKey(index))
		{
			return default(T);
		}
		return cacheList[index];
	}

	/// <summary>
	/// 得到所有缓存对象集合
	/// </summary>
	/// <returns></returns>
	public IEnumerable<T> GetAllCache()
	{
		// This is the dictionary's live value collection, so changing the cache while enumerating
		// it throws.
		return cacheList.Values;
	}
}
