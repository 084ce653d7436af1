/*
 * Reuses objects of a given type instead of allocating new ones. SteinObjectPoolManager keeps one
 * SteinObjectPool per exact runtime type in a static map and creates each pool on its first
 * request. A pool hands out queued objects marked active by POInit, and on return marks them
 * inactive with POReset before queuing them again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractPoolObject
{
    private bool _active;

    protected AbstractPoolObject() { }
    /// <summary>
    /// Set by POInit when the object is handed out and cleared by POReset when it is returned.
    /// </summary>
    public virtual bool Active
    {
        get { return _active; }
    }

    public virtual void POInit()
    {
        _active = true;
    }

    public virtual void POReset()
    {
        _active = false;
    }
}

public class SteinObjectPool
{
    private const int CreateStep = 4;

    private Type _type;

    private Queue<AbstractPoolObject> objectQueue = new Queue<AbstractPoolObject>();

    public SteinObjectPool(Type type)
    {
        _type = type;
    }

    public AbstractPoolObject GetPoolObject()
    {
        AbstractPoolObject instance = null;
        if (objectQueue.Count > 0)
        {
            instance = objectQueue.Dequeue();
        }
        else
        {
            // When the queue is empty, four spare instances are queued and a fifth is returned, so
            // five are created; the type needs a public parameterless constructor for Activator.
            for (int i = 0; i < CreateStep; i++)
            {
                instance = Activator.CreateInstance(_type) as AbstractPoolObject;
                objectQueue.Enqueue(instance);
            }
            instance = Activator.CreateInstance(_type) as AbstractPoolObject;
        }
        instance.POInit();
        return instance;
    }

    public void PutToPool(AbstractPoolObject poolObject)
    {
        // POReset runs before queuing, so a subclass releases its state when it is returned, not
        // when it is taken.
        poolObject.POReset();
        objectQueue.Enqueue(poolObject);
    }

    public void ReleasePool()
    {
    }
}

public class SteinObjectPoolManager
{
    private static SteinObjectPoolManager _instance;
    private SteinObjectPoolManager()
    {

    }


    private static readonly object _lockHelper = new object();
    private static Dictionary<Type, SteinObjectPool> PoolMap = new Dictionary<Type, SteinObjectPool>();

    public static SteinObjectPoolManager GetInstance()
    {
        if (_instance == null)
        {
            lock (_lockHelper)
            {
                if (_instance == null)
                {
                    _instance = new SteinObjectPoolManager();
                }
            }
        }
        return _instance;
    }
    /// <summary>
    /// 从对象池中获取Type类型的对象
    /// </summary>
    /// <typeparam name="T">AbstractPoolObject的子类</typeparam>
    /// <returns>从池子里取出来的对象</returns>
    public static T GetFromPool<T>() where T : AbstractPoolObject
    {
        Type type = typeof(T);
        // A type's pool is created the first time that type is requested.
        if (!PoolMap.ContainsKey(type))
        {
            PoolMap.Add(type, new SteinObjectPool(type));
        }
        return PoolMap[type].GetPoolObject() as T;
    }

    public static AbstractPoolObject GetFromPool(Type type)
    {
        if (!PoolMap.ContainsKey(type))
        {
            PoolMap.Add(type, new SteinObjectPool(type));
        }
        return PoolMap[type].GetPoolObject();
    }

    /// <summary>
    /// 将对象放回Pool
    /// </summary>
    public static void PutToPool(AbstractPoolObject poolObject)
    {
        // Uses the runtime type, so a subclass instance goes to its own pool; a missing pool is
        // created and a warning is logged.
        Type type = poolObject.GetType();
        if (!PoolMap.ContainsKey(type))
        {
            PoolMap.Add(type, new SteinObjectPool(type));
            Debug.LogWarning(poolObject.ToString() + " 在池子没有被创建的时候尝试放回池子");
        }
        PoolMap[type].PutToPool(poolObject);
    }
    
   
}
