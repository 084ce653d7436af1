// Part of the stand-in for the Unity engine: assets read from "<Application.dataPath>/Resources/<path>.xml",
// each file one asset element of the ViewReader format; a path is read once and the same asset returned after.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        // Null when there is no such file or the asset is not of that type.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            Object asset;
            if (!s_Loaded.TryGetValue(path, out asset) || Object.IsNull(asset))
            {
                string file = Application.dataPath + "/Resources/" + path + ".xml";
                if (!File.Exists(file))
                {
                    return null;
                }
                asset = ViewReader.ReadAsset(File.ReadAllBytes(file), Path.GetFileName(path), file);
                s_Loaded[path] = asset;
            }
            return AssetBundle.Match(asset, systemTypeInstance);
        }

        // Forgets the loaded assets; a later Load reads the file again.
        public static void UnloadUnusedAssets()
        {
            s_Loaded.Clear();
        }
    }
}
