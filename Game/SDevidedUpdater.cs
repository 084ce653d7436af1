/*
 * Singleton that spreads update listeners over three frequency tiers: high-frequency listeners run
 * on every DivideUpdate call, the middle tier every fifth call and the low tier every fifteenth
 * call. Each listener's tier is chosen from the interface it implements, so adding and removing
 * always resolve to the same queue. Middle and low tiers receive the real time elapsed since their
 * own previous run rather than the delta passed in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SDevidedUpdater
{
    public const int UpdateCountPerMFUpdate = 5;//5帧更新一次
    public const int UpdateCountPerLFUpdate = 15;//15帧更新一次

    private int MFCount = 0;
    private int LFCount = 0;

    private float lastMFUpdateTime = 0;
    private float lastLFUpdateTime = 0;

    private SteinUpdateQueue<IUpdateListener> _updateListenerContainerMF = new SteinUpdateQueue<IUpdateListener>();
    private SteinUpdateQueue<IUpdateListener> _updateListenerContainerHF = new SteinUpdateQueue<IUpdateListener>();
    private SteinUpdateQueue<IUpdateListener> _updateListenerContainerLF = new SteinUpdateQueue<IUpdateListener>();

    private SDevidedUpdater()
    { }

    private static volatile SDevidedUpdater _instance = null;

    public static SDevidedUpdater GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SDevidedUpdater();
        }
        return _instance;
    }

    public void DivideUpdate(float deltaTime)
    {
        try
        {
            _updateListenerContainerHF.Update(deltaTime);

            // The first middle-tier run reports time since startup because lastMFUpdateTime starts
            // at zero; after that, at 60 fps each run gets roughly 5/60 = 0.083 s.
            if (++MFCount >= UpdateCountPerMFUpdate)
            {
                _updateListenerContainerMF.Update(Time.realtimeSinceStartup - lastMFUpdateTime);
                lastMFUpdateTime = Time.realtimeSinceStartup;

                MFCount = 0;
            }
            if (++LFCount >= UpdateCountPerLFUpdate)
            {
                _updateListenerContainerLF.Update(Time.realtimeSinceStartup - lastLFUpdateTime);
                lastLFUpdateTime = Time.realtimeSinceStartup;

                LFCount = 0;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("[Main Update Exception Info]{0}", e.ToString()));
            ExceptionCollector.CollectException(e);
        }
    }

    /// <summary>
    /// 根据Update的类型获得相应的存储子集合
    /// </summary>
    public SteinUpdateQueue<IUpdateListener> getQueueFromListener(IUpdateListener listener)
    {
        // A listener implementing both the high and low interfaces lands in the high queue;
        // anything implementing neither goes to the middle queue.
        if (listener is IHFUpdateListener)
        {
            return _updateListenerContainerHF;
        }
        else if (listener is ILFUpdateListener)
        {
            return _updateListenerContainerLF;
        }
        else
        {
            return _updateListenerContainerMF;
        }

    }


    private void InternalAddUpdateListener(IUpdateListener listener)
    {
        SteinUpdateQueue<IUpdateListener> queue = getQueueFromListener(listener);
        queue.Add(listener);
    }

    private void InternalRemoveUpdateListener(IUpdateListener listener)
    {
        SteinUpdateQueue<IUpdateListener> queue = getQueueFromListener(listener);
        queue.Remove(listener);
    }

    public static void AddUpdateListener(IUpdateListener listener)
    {
        SDevidedUpdater.GetInstance().InternalAddUpdateListener(listener);
    }

    public static void RemoveUpdateListener(IUpdateListener listener)
    {
        SDevidedUpdater.GetInstance().InternalRemoveUpdateListener(listener);
    }
}
