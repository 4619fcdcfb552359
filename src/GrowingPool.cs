using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of one item kept inactive under Holder. Get hands out a free copy and makes a new one
/// when every copy is in use.
/// </summary>
public class GrowingPool<T> where T : PooledItem
{
    public GameObject Holder { get; }

    private readonly T item;
    private readonly List<T> items = new List<T>();

    public GrowingPool(T item, int initCount)
    {
        this.item = item;
        Holder = new GameObject(typeof(T).Name + " Pool");
        for (int i = 0; i < initCount; i++)
        {
            AddCopy();
        }
    }

    /// <summary>
    /// The copy comes back active, keeping whatever its last user left on it.
    /// </summary>
    public T Get()
    {
        var free = items.Find(i => !i.gameObject.activeSelf) ?? AddCopy();
        free.gameObject.SetActive(true);
        return free;
    }

    private T AddCopy()
    {
        var copy = Object.Instantiate(item, Holder.transform);
        copy.gameObject.SetActive(false);
        items.Add(copy);
        return copy;
    }
}
