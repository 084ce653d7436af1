/*
 * Copies the main asset and all assets out of a bundle when the resource is set, then unloads the
 * bundle with false so the copied objects stay usable without it. Load ignores the name and type
 * and returns the main asset, and LoadAll ignores the type. Release only drops the references.
 */
using UnityEngine;
using System;

public class SimpleAssetBundleResHolder : IResourceHolder
{
    protected object _mainAsset;
    protected object[] _assets;
    protected AssetBundle _assetbundle;
    public SimpleAssetBundleResHolder()
    {

    }

    public object MainRes
    {
        get
        {
            return _mainAsset;
        }
    }

    public virtual object Load(string resName)
    {
        return _mainAsset;
    }

    public virtual object Load(string resName, Type resType)
    {
        return _mainAsset;
    }

    public virtual object[] LoadAll()
    {
        return _assets;
    }

    public virtual object[] LoadAll(System.Type resType)
    {
        return _assets;
    }

    public virtual void Release()
    {
        if (_mainAsset != null)
        {
            _mainAsset = null;
        }
        if (_assets != null)
        {
            _assets = null;
        }
    }

    public virtual void SetResource(object resource)
    {
        if (resource is WWW)
        {
            WWW www = resource as WWW;
            if (www == null)
            {
                Debug.LogError("Set res Failed resource is NULL");
                return;
                //we call it a day
            }
            _mainAsset = www.assetBundle.mainAsset;
            _assets = www.assetBundle.LoadAll();
            // The bundle reference is kept only for a WWW resource, not for a directly passed
            // AssetBundle.
            _assetbundle = www.assetBundle;
            // Unload(false) drops the bundle's data but not the objects already read into
            // _mainAsset and _assets.
            www.assetBundle.Unload(false);
        }
        if (resource is AssetBundle)
        {
            AssetBundle ab = resource as AssetBundle;
            _mainAsset = ab.mainAsset;
            _assets = ab.LoadAll();
            ab.Unload(false);
        }
    }


    public void Unload()
    {
    }
}
