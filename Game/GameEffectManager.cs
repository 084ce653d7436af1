/*
 * Singleton that owns effect prefabs and the active effect instances. Prefabs load on demand by
 * id: RequestFxRes starts a load or joins one already running and queues callbacks per id.
 * HandleFxDataReady stores the preprocessed prefab and runs those callbacks. AddEffect and
 * StartEffect take effects from the object pool into activeList, and FrameUpdate returns to the
 * pool each effect whose Update reports false. InitRes must run before any load, and after Release
 * it is needed again.
 */
using UnityEngine;
using System.Collections.Generic;

public enum GameEffectType
{
    Common,
    Maintenance,
}

public partial class GameEffectManager : IUpdateListener,IHFUpdateListener
{
	protected static GameEffectManager _instance = null;

    /// <summary>
    /// An id enters resourceList when its load starts and enters effectPrefabList only when the
    /// prefab is ready; the difference tells loading from ready.
    /// </summary>
    private Dictionary<int, ASteinResourceBase> resourceList;
    private Dictionary<int, GameObject> effectPrefabList;

    private List<GameEffectBase> activeList = new List<GameEffectBase>();
	private Dictionary<int ,List<GameEffectBase>> effectBaseList = new Dictionary<int, List<GameEffectBase>>();

    /// <summary>
    /// Callbacks waiting for each effect id whose prefab is still loading.
    /// </summary>
    private Dictionary<int, BetterList<ASteinResourceBase.SteinResReadyDelegate>> fxReadyDeleMap
        = new Dictionary<int, BetterList<ASteinResourceBase.SteinResReadyDelegate>>();

	private GameEffectManager()
	{
	}
	
	public static GameEffectManager GetInstance()
	{
		if(_instance == null)
			_instance = new GameEffectManager();
		return _instance;
	}
	
	public void Startup()
	{
        AbstractEffectViewObject.DefaultNode = SteinSceneViewObject.GetInstance().effectNode;
		// Registering here makes the updater drive this manager; Terminate undoes both steps.
		SDevidedUpdater.AddUpdateListener(this);
	}

	public void Terminate()
	{
        AbstractEffectViewObject.DefaultNode = null;
        SDevidedUpdater.RemoveUpdateListener(this);
	}

	public void DestroyEffect(int effectId)
	{
	}

	public void FrameUpdate(float deltaTime)
	{
		GameEffectBase effect;
		int i = 0;
		// The index advances only for kept effects, because removal shifts later items down: with
		// [A,B,C] and B finished, C moves to index 1 and is checked next.
		while(i<activeList.Count)
		{
			effect = activeList[i];
			if(!effect.Update(deltaTime))
			{//如果有不合法，这从列表中移除
				RemoveEffect(effect);
			}
			else
			{
				i++;
			}
		}
	}

	public GameEffectBase StartEffect(GameEffectType type, int effectId, bool timeControl, 
	                                  ICreatureBip source, ICreatureBip target = null, 
	                                  string[] effectParam = null,EffectEventDelegate effectCompleteHandle = null)
	{
		GameEffectBase effect = AddEffect(type, effectId, true, effectParam);
		if(effect!=null)
		{
            if (effectCompleteHandle!=null)
            {
                // The handler is subscribed before StartUp so events raised during StartUp's first
                // update reach it.
                effect.EffectViewEvent += effectCompleteHandle;
            }
		    effect.StartUp(source, target);
		}
		return effect;
			
	}

    public void InitRes()
    {
        if (resourceList == null)
        {
            resourceList = new Dictionary<int, ASteinResourceBase>();
        }
        else
        {
            resourceList.Clear();
        }

        if (effectPrefabList == null)
        {
            effectPrefabList = new Dictionary<int, GameObject>();
        }
        else
        {
            effectPrefabList.Clear();
        }
    }

    public void LoadFXRes(int resId)
    {
        // Needs InitRes to have run; an id already loading or loaded is not requested twice.
        if (resourceList.ContainsKey(resId))
        {
            return;
        }
        ASteinResourceBase fxRes = SteinResourceManager.GetInstance().GetResource(SteinResType.Effect, resId);
        // The entry is added before ApplyResource because HandleFxDataReady reads it, including
        // when the callback runs at once.
        resourceList.Add(resId, fxRes);
        fxRes.ApplyResource(HandleFxDataReady);
    }

    private void HandleFxDataReady(SteinResType resType, int id)
    {
        GameObject obj = resourceList[id].MainRes as GameObject;
        var dataBase = obj.GetComponent<AbstractEffectViewObject>();
        if (dataBase != null)
        {
            // Only a prefab carrying an AbstractEffectViewObject is preprocessed, registered and
            // announced to waiting callbacks.
            dataBase.PreProcess();
            effectPrefabList.Add(id, obj);
            InvokeFXResReadyDele(id);
        }
    }

    public void RequestFxRes(int id, ASteinResourceBase.SteinResReadyDelegate resReadyDele)
    {
        // A ready prefab answers at once, a loading one queues the callback, and an unknown id
        // queues it and starts the load.
        if (effectPrefabList.ContainsKey(id))
        {
            resReadyDele(SteinResType.Effect,id);
        }
        else if (resourceList.ContainsKey(id))
        {
            CacheResReadyDele(id, resReadyDele);
        }
        else
        {
            // The callback is queued before the load starts so a load that completes at once still
            // finds it.
            CacheResReadyDele(id, resReadyDele);
            LoadFXRes(id);
        }
    }

    protected void CacheResReadyDele(int id, ASteinResourceBase.SteinResReadyDelegate resReadyDele)
    {
        BetterList<ASteinResourceBase.SteinResReadyDelegate> dele = null;
        if (fxReadyDeleMap.TryGetValue(id, out dele))
        {
        }
        else
        {
            dele = new BetterList<ASteinResourceBase.SteinResReadyDelegate>();
            fxReadyDeleMap.Add(id, dele);
        }
        dele.Add(resReadyDele);
    }

    /// <summary>
    /// Calls and forgets the callbacks waiting for this prefab.
    /// </summary>
    protected void InvokeFXResReadyDele(int id)
    {
        BetterList<ASteinResourceBase.SteinResReadyDelegate> deles = null;
        if (fxReadyDeleMap.TryGetValue(id, out deles))
        {
            // The entry is removed before the callbacks run, so a request made during them finds
            // the prefab ready and is answered directly.
            fxReadyDeleMap.Remove(id);
            for (int i = 0; i < deles.size; i++)
            {
                deles[i](SteinResType.Effect, id);
            }
        }
    }

    /// <summary>
    /// Takes an active effect out of the list and back to its pool; false when it is not active.
    /// </summary>
    public bool RemoveEffect(GameEffectBase effect)
    {
        // Remove returns false for an item that is not listed, so removing twice is harmless and
        // only active effects go to the pool.
        if (effect == null || !activeList.Remove(effect))
        {
            return false;
        }
        SteinObjectPoolManager.PutToPool(effect);
        return true;
    }

    public void RemoveAllEffect()
    {
        int index = 0;
        // RemoveEffect normally shrinks the list, so the index stays put; it moves on only past an
        // item that could not be removed, such as a null entry.
        while (index < activeList.Count)
        {
            if (!RemoveEffect(activeList[index]))
            {
                index++;
            }
        }
        // Clears any entries the loop stepped over.
        activeList.Clear();
    }

    public void Release()
    {
        RemoveAllEffect();
        if (effectPrefabList != null)
        {
            effectPrefabList.Clear();
            effectPrefabList = null;
        }
        if (resourceList != null)
        {
            // Each loaded resource is released before both tables are dropped.
            foreach (ASteinResourceBase fxResource in resourceList.Values)
            {
                fxResource.Release();
            }
            resourceList.Clear();
            resourceList = null;
        }
    }

    public void Pause()
    {
        foreach (GameEffectBase effect in activeList)
        {
            effect.Pause();
        }
    }

    public void Resume()
    {
        foreach (GameEffectBase effect in activeList)
        {
            effect.Resume();
        }
    }

    /// <summary>
    /// Each call makes a new instance; null comes back when the prefab is not ready or the instance
    /// lacks the view component.
    /// </summary>
    public AbstractEffectViewObject CreateFXView(int effectId)
    {
        if (effectPrefabList.ContainsKey(effectId))
        {
            GameObject obj = GameObject.Instantiate(effectPrefabList[effectId]) as GameObject;
            AbstractEffectViewObject fxViewObj = null;
            if (obj != null)
            {
                fxViewObj = obj.GetComponent<AbstractEffectViewObject>();
            }
            else
            {
                Debug.LogError("Create EffectViewObject failure [" + effectId + "][" + effectPrefabList[effectId].name + "]");
            }
            return fxViewObj;
        }
        return null;
    }

    public GameEffectBase AddEffect(GameEffectType type, int effectId, bool timeControl, string[] effectParam)
    {
        // Ids of zero or below return null without touching the pool.
        if (effectId<=0)
        {
            return null;
        }

		GameEffectBase effect = null;
		switch(type)
		{
            case GameEffectType.Common:
                effect = SteinObjectPoolManager.GetFromPool<GameEffectBase>();
				break;
            case GameEffectType.Maintenance:
                effect = SteinObjectPoolManager.GetFromPool<GameMaintenanceEffect>();
				break;
		}
        // Params must be stored before SetData, because SetData builds the view at once when the
        // prefab is cached.
        effect.SetEffectParams(effectParam);
        effect.SetData(effectId);
		// Keeps each effect in the list only once.
		if(!activeList.Contains(effect))
		{
			activeList.Add(effect);
		}
        return effect;
	}
	
}
