/*
 * Persistent registry of object pools, one per `PooledItem` type.
 */
using System.Collections.Generic;
using UnityEngine;

// THIS is acting like an 'object manager' more than 'resource' lol
public class ResourceManager : SingletonPersist<ResourceManager>
{
    public Dictionary<System.Type, object> pools = new Dictionary<System.Type, object>();

    private void Awake()
    {
        Startup(this);
    }

    public static GrowingPool<T> CreatePool<T>(T item, int initCount) where T : PooledItem
    {
        var newPool = new GrowingPool<T>(item, initCount);
        // A second `CreatePool` for the same type replaces the stored pool, and its holder is
        // parented under this persistent object.
        _.pools[typeof(T)] = newPool;
        newPool.Holder.transform.parent = _.transform;
        return newPool;
    }

    public static GrowingPool<T> GetPool<T>() where T : PooledItem
    {
        // The indexer throws if no pool was created for `T`.
        return _.pools[typeof(T)] as GrowingPool<T>;
    }
}
