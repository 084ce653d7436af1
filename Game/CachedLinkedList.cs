using System.Collections.Generic;

/// <summary>
/// Linked list whose Add and Remove are queued and take effect, in call order, only at CacheApply,
/// so the owner can change it while iterating. Clear acts at once and drops the queue.
/// </summary>
public class CachedLinkedList<T>
{
    private LinkedList<T> _list = new LinkedList<T>();

    /// <summary>
    /// Queued changes: true adds the item, false removes it.
    /// </summary>
    private List<KeyValuePair<T, bool>> _cache = new List<KeyValuePair<T, bool>>();

    public void Add(T item)
    {
        _cache.Add(new KeyValuePair<T, bool>(item, true));
    }

    public void Remove(T item)
    {
        _cache.Add(new KeyValuePair<T, bool>(item, false));
    }

    public void CacheApply()
    {
        if (_cache.Count == 0)
        {
            return;
        }
        List<KeyValuePair<T, bool>> cache = _cache;
        _cache = new List<KeyValuePair<T, bool>>();
        foreach (KeyValuePair<T, bool> change in cache)
        {
            if (change.Value)
            {
                _list.AddLast(change.Key);
            }
            else
            {
                _list.Remove(change.Key);
            }
        }
    }

    /// <summary>
    /// Answers for the list as it will be after CacheApply: the last queued change of the item wins.
    /// </summary>
    public bool Contains(T item)
    {
        EqualityComparer<T> comparer = EqualityComparer<T>.Default;
        for (int i = _cache.Count - 1; i >= 0; i--)
        {
            if (comparer.Equals(_cache[i].Key, item))
            {
                return _cache[i].Value;
            }
        }
        return _list.Contains(item);
    }

    public void Clear()
    {
        _list.Clear();
        _cache.Clear();
    }

    /// <summary>
    /// Walks the applied items; a Clear during the walk ends it.
    /// </summary>
    public IEnumerator<T> GetEnumerator()
    {
        for (LinkedListNode<T> node = _list.First; node != null; node = node.Next)
        {
            yield return node.Value;
        }
    }
}
