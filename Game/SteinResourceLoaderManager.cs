/*
 * Singleton that drives active loaders. PushLoader adds a loader to LoaderList and starts it at
 * once. After Startup registers the manager with SDevidedUpdater, FrameUpdate applies the list's
 * cache and calls Update on each loader so it can report progress and completion. Loaders stay in
 * the list until RemoveLoader takes them out.
 */
using System;
using System.Collections.Generic;

public class SteinResourceLoaderManager:IUpdateListener,IHFUpdateListener
{
    #region Static Fields

    static SteinResourceLoaderManager _instance;

    #endregion

    #region Fields

    CachedLinkedList<ASteinResLoaderBase> LoaderList = new CachedLinkedList<ASteinResLoaderBase>();

    #endregion

    #region Ctor

    SteinResourceLoaderManager()
    {
    }

    #endregion

    #region Methods

    public static SteinResourceLoaderManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SteinResourceLoaderManager();
        }

        return _instance;
    }

    public void Startup()
    {
        SDevidedUpdater.AddUpdateListener(this);
    }

    public void Terminate()
    {
        SDevidedUpdater.RemoveUpdateListener(this);
    }

    public void FrameUpdate(float deltaTime)
    {
        // Runs before the pass over the loaders in every FrameUpdate call.
        LoaderList.CacheApply();
        UpdateLoaders();
    }

    protected void UpdateLoaders()
    {
        foreach (var loader in LoaderList)
        {
            loader.Update();
        }
    }

    #endregion



    public void PushLoader(ASteinResLoaderBase loader)
    {
        //load this object
        LoaderList.Add(loader);
        // Started after being added, so a loader that completes inside StartLoad is already in the
        // list.
        loader.StartLoad();
    }

    public void RemoveLoader(ASteinResLoaderBase loader)
    {
        if (loader == null)
        {
            return;

        }

        if (LoaderList.Contains(loader))
        {
            LoaderList.Remove(loader);
        }
        else
        {
            // An unknown loader is only logged with its url; nothing is thrown.
            Log.Print("Trying to remove a unknown loader,make sure where this loader come from. loader url["+ loader.url +"]", Log.LogSource.SteinCore);
        }
    }
}
