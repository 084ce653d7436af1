// Part of the stand-in for the Unity engine: the assets of a bundle file (the XML format of ViewReader), found by name and type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        internal readonly List<Object> m_Assets = new List<Object>();
        internal Object m_MainAsset;

        public Object mainAsset
        {
            get { return m_MainAsset; }
        }

        public Object Load(string name)
        {
            return Load(name, typeof(Object));
        }

        // Names compare without case; for a component type a prefab yields its root's component.
        public Object Load(string name, Type type)
        {
            if (m_Destroyed)
            {
                return null;
            }
            foreach (Object asset in m_Assets)
            {
                if (string.Equals(asset.name, name, StringComparison.OrdinalIgnoreCase))
                {
                    Object match = Match(asset, type);
                    if (match != null)
                    {
                        return match;
                    }
                }
            }
            return null;
        }

        public Object[] LoadAll()
        {
            return LoadAll(typeof(Object));
        }

        public Object[] LoadAll(Type type)
        {
            if (m_Destroyed)
            {
                return null;
            }
            List<Object> result = new List<Object>();
            foreach (Object asset in m_Assets)
            {
                Object match = Match(asset, type);
                if (match != null)
                {
                    result.Add(match);
                }
            }
            return result.ToArray();
        }

        internal static Object Match(Object asset, Type type)
        {
            if (IsNull(asset))
            {
                return null;
            }
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return null;
        }

        // The bundle is gone afterwards (loads return null); with true its assets are destroyed too.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in m_Assets)
                {
                    DestroyImmediate(asset);
                }
            }
            m_Destroyed = true;
        }
    }
}
