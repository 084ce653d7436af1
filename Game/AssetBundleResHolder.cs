/*
 * Holds one AssetBundle, taken from a finished WWW or given directly, and answers loads by name,
 * by type or in bulk from it. Every query returns null while no bundle is set. Release and Unload
 * both call Unload(false), which frees the bundle while leaving already loaded assets alive, but
 * only Release forgets the reference.
 */
using UnityEngine;
using System;

public class AssetBundleResHolder : IResourceHolder
{
    protected AssetBundle _assetBundle;

    public AssetBundleResHolder()
    {

    }

    public object MainRes
    {
        get
        {
            if (_assetBundle != null)
            {
                return _assetBundle.mainAsset;
            }
            else
            {
                return null;
            }
        }
    }

    public virtual object Load(string resName)
    {
        if (_assetBundle != null)
        {
            return _assetBundle.Load(resName);
        }
        {
            return null;
        }
    }

    public virtual object Load(string resName, Type resType)
    {
        if (_assetBundle != null)
        {
            return _assetBundle.Load(resName, resType);
        }
        else
        {
            return null;
        }
    }

    public virtual object[] LoadAll()
    {
        if (_assetBundle != null)
        {
            return _assetBundle.LoadAll();
        }
        else
        {
            return null;
        }
    }

    public virtual object[] LoadAll(System.Type resType)
    {
        if (_assetBundle != null)
        {
            return _assetBundle.LoadAll(resType);
        }
        else
        {
            return null;
        }
    }

    public virtual void Release()
    {
        if (_assetBundle != null)
        {
            // The reference is dropped after unloading, so later queries return null.
            _assetBundle.Unload(false);
            _assetBundle = null;
        }
    }

    public virtual void SetResource(object resource)
    {
        // A WWW result is unwrapped to its assetBundle. Any other type that is not an AssetBundle
        // leaves the current bundle unchanged.
        if (resource is WWW)
        {
            WWW www = resource as WWW;
            if (www == null)
            {
                Debug.LogError("Set res Failed resource is NULL");
                return;
                //we call it a day
            }
            _assetBundle = www.assetBundle;
        }
        if (resource is AssetBundle)
        {
            _assetBundle = resource as AssetBundle;
        }
    }

    public virtual void Unload()
    {
        if (_assetBundle != null)
        {
            // Unlike Release, this keeps the reference after unloading.
            _assetBundle.Unload(false);
        }
    }
}
