/*
 * Recycles instances of one prefab. Instanciate hands out a queued inactive object, or clones the
 * prefab when the queue is empty. Recycle deactivates an object, parents it under the pool and
 * queues it again. _createdCount counts every clone ever made, so comparing it with the queue
 * length tells whether all instances are back. Prefab must be set before any Instanciate call that
 * finds the queue empty.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 对象池
/// 
/// 该类是Unity特定
/// </summary>
public class ObjectPool : MonoBehaviour
{
	/// <summary>
	/// 预制体
	/// </summary>
	private GameObject prefab;
	
	/// <summary>
	/// Gets or sets the prefab.
	/// </summary>
	/// <value>
	/// The prefab.
	/// </value>
	public GameObject Prefab{
		set{prefab = value;}
		get{return prefab;}
	}
	
	/// <summary>
	/// 池容器
	/// </summary>
	private Queue<GameObject> pool;
	
	/// <summary>
	/// Gets the count.
	/// </summary>
	/// <value>
	/// The count.
	/// </value>
	public int Count{get{ return this.pool.Count;}}
	
	/// <summary>
	/// 已创建的总数
	/// </summary>
	private int _createdCount;
	
	public bool Full{
		get{
			// Example: with 3 created and 3 queued, none are in use and Full is true.
			return _createdCount == this.pool.Count;
		}
	}
	
	private bool mAwaked = false;
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake()
	{
		// Keeps Unity's own Awake from replacing the queue, and dropping queued objects, after
		// Instanciate has already called Awake.
		if(mAwaked)
		{
			return;
		}
		
		mAwaked = true;
		
		pool = new Queue<GameObject>();
	}
	
	/// <summary>
	/// 生成或获取池中的实例
	/// </summary>
	/// <returns>
	/// The instanciate.
	/// </returns>
	public GameObject Instanciate(Vector3 position, Quaternion rotation)
	{
		if (pool == null) {
			Awake();
		}
		GameObject clone;
		if(pool.Count < 1) //pool中没有可用实例,实例化
		{
			clone = Instantiate(prefab, position, rotation) as GameObject;
			this._createdCount ++;
		}
		else //从pool中取出实例，并重置坐标信息
		{
			clone = pool.Dequeue();
			// Detaching from the pool lets Recycle's parent check accept this object again later.
			clone.transform.parent = null;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.SetActive(true);
		}
		
		//调用指定方法，该行为也是Unity特定的
		clone.SendMessage("OnSpawned", 
		                  SendMessageOptions.DontRequireReceiver);
		
		return clone;
	}
	
	/// <summary>
	/// 将指定GameObject回收到池中
	/// </summary>
	/// <param name='obj'>
	/// Object.
	/// </param>
	public void Recycle(GameObject obj)
	{
		// An object already parented here is already queued, so a second Recycle of the same
		// object is ignored instead of queuing it twice.
		if (obj.transform.parent != this.transform)
		{
			//调用指定方法
			obj.SendMessage("OnDespawned",SendMessageOptions.DontRequireReceiver);
			//非激活
			obj.SetActive(false);
			//设置在池范围内
			obj.transform.parent = this.gameObject.transform;
			//入队
			pool.Enqueue(obj);
		}
	}
	
	/// <summary>
	/// Destroies all.
	/// </summary>
	public void DestroyAll()
	{
		//销毁每个实例并清除Pool到初始状态
		foreach(GameObject go in pool)
		{
			// Only queued instances are destroyed; ones still handed out stay in the scene.
			Destroy(go);
		}
		pool.Clear();
	}
}
