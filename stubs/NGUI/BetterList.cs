// Replaces NGUI: BetterList<T>, a list that exposes its size and indexer.
using System.Collections.Generic;

public class BetterList<T>
{
    T[] buffer;
    public int size = 0;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            T[] newList = new T[buffer == null ? 32 : buffer.Length * 2];
            if (buffer != null) System.Array.Copy(buffer, newList, size);
            buffer = newList;
        }
        buffer[size++] = item;
    }

    public bool Contains(T item)
    {
        if (buffer == null) return false;
        EqualityComparer<T> comp = EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i)
            if (comp.Equals(buffer[i], item)) return true;
        return false;
    }

    public bool Remove(T item)
    {
        if (buffer == null) return false;
        EqualityComparer<T> comp = EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i)
        {
            if (comp.Equals(buffer[i], item))
            {
                RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    public void RemoveAt(int index)
    {
        if (buffer == null || index < 0 || index >= size) return;
        --size;
        System.Array.Copy(buffer, index + 1, buffer, index, size - index);
        buffer[size] = default(T);
    }

    public void Clear()
    {
        if (buffer != null) System.Array.Clear(buffer, 0, size);
        size = 0;
    }
}
