using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps copies of prefabs for reuse: a destroyed copy is hidden and handed out again by the next
/// create of the same prefab.
/// </summary>
public class ObjectPoolManager
{
    private static Dictionary<GameObject, Queue<GameObject>> _poolMap = new Dictionary<GameObject, Queue<GameObject>>();

    /// <summary>
    /// The prefab each pooled copy was made from.
    /// </summary>
    private static Dictionary<GameObject, GameObject> _prefabMap = new Dictionary<GameObject, GameObject>();

    public static GameObject CreatePooled(GameObject prefab)
    {
        return CreatePooled(prefab, prefab.transform.position, prefab.transform.rotation);
    }

    public static GameObject CreatePooled(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        Queue<GameObject> pool;
        if (_poolMap.TryGetValue(prefab, out pool))
        {
            while (pool.Count > 0)
            {
                GameObject pooled = pool.Dequeue();
                // A copy destroyed along with its parent is gone; skip it.
                if (pooled == null)
                {
                    _prefabMap.Remove(pooled);
                    continue;
                }
                pooled.transform.position = position;
                pooled.transform.rotation = rotation;
                pooled.SetActive(true);
                return pooled;
            }
        }
        GameObject go = Object.Instantiate(prefab, position, rotation) as GameObject;
        _prefabMap[go] = prefab;
        return go;
    }

    /// <summary>
    /// A copy made by CreatePooled is hidden and kept; anything else is destroyed.
    /// </summary>
    public static void DestroyPooled(GameObject go)
    {
        GameObject prefab;
        if (!_prefabMap.TryGetValue(go, out prefab))
        {
            Object.Destroy(go);
            return;
        }
        go.SetActive(false);
        Queue<GameObject> pool;
        if (!_poolMap.TryGetValue(prefab, out pool))
        {
            pool = new Queue<GameObject>();
            _poolMap.Add(prefab, pool);
        }
        pool.Enqueue(go);
    }
}
