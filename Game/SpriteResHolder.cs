/*
 * Extends AssetBundleResHolder by reading every asset of the bundle into a list on SetResource and
 * answering named and typed loads from that list. Types must match exactly, so subclasses of
 * resType are not returned, and a missing name gives null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpriteResHolder : AssetBundleResHolder
{
    List<UnityEngine.Object> assetList = new List<UnityEngine.Object>();
    public SpriteResHolder()
    {

    }

    public override void SetResource(object resource)
    {
        base.SetResource(resource);
        // The resource must yield a bundle, since _assetBundle is read right after the base call.
        assetList.AddRange(_assetBundle.LoadAll());
    }

    public override void Release()
    {
        base.Release();
        assetList.Clear();
    }

    public override object Load(string resName)
    {
        return assetList.Find(X => X.name == resName);
    }

    public override object Load(string resName, System.Type resType)
    {
        return assetList.Find(X => X.name == resName && X.GetType() == resType);
    }

    public override object[] LoadAll()
    {
        // Goes to the bundle, not the list, so it returns null after Release.
        return base.LoadAll();
    }

    public override object[] LoadAll(System.Type resType)
    {
        List<object> resList = new List<object>(); ;
        foreach (UnityEngine.Object obj in assetList)
        {
            if (obj.GetType() == resType)
            {
                resList.Add(obj);
            }
        }
        return resList.ToArray();
    }
    /// <summary>
    /// Hides rather than overrides the base Unload, so calls through AssetBundleResHolder or
    /// IResourceHolder still run the base version.
    /// </summary>
    public void Unload()
    {
    }
}
