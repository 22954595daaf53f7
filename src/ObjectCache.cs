/*
 * Keeps one ObjectPool per type, keyed by Type. A pool is created on first request through Get or
 * GetObjectPool, using Activator.CreateInstance as its factory. RegisterCustomObjectPool installs
 * a pool with its own factory and reset action, Push returns objects to it, and Reset drops every
 * pool.
 */
using System;
using System.Collections.Generic;

public class ObjectCache
{
    private Dictionary<Type, object> _objectPools;

    public ObjectCache()
    {
        _objectPools = new Dictionary<Type, object>();
    }

    public ObjectPool<T> GetObjectPool<T>() where T : new()
    {
        object objectPool;
        var type = typeof(T);
        if (!_objectPools.TryGetValue(type, out objectPool))
        {
            objectPool = new ObjectPool<T>(() => Activator.CreateInstance<T>());
            _objectPools.Add(type, objectPool);
        }
        return (ObjectPool<T>)objectPool;
    }

    public T Get<T>() where T : new()
    {
        return GetObjectPool<T>().Get();
    }

    public void Push<T>(T obj)
    {
        ((ObjectPool<T>)_objectPools[typeof(T)]).Push(obj);
    }

    public void RegisterCustomObjectPool<T>(ObjectPool<T> objectPool)
    {
        _objectPools.Add(typeof(T), objectPool);
    }

    public void Reset()
    {
        _objectPools.Clear();
    }
}
