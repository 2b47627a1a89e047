using System;
using System.Collections.Generic;

/// <summary>
/// Objects kept by name for reuse. The cache holds at most maxNameCount names and maxObjCount
/// objects in all; what it lets go of goes to its CacheReleaser.
/// </summary>
public class ObjectCachePool
{
    /// <summary>
    /// Hands objects the cache lets go of to the registered release actions.
    /// </summary>
    public class CacheReleaser
    {
        private Action<object> releaseAction;

        public void RegisterRelease(Action<object> action)
        {
            releaseAction += action;
        }

        public void Release(object obj)
        {
            releaseAction(obj);
        }
    }

    private CacheReleaser releaser;
    private int maxNameCount;
    private int maxObjCount;
    private int objCount = 0;
    private Dictionary<string, Stack<object>> caches = new Dictionary<string, Stack<object>>();

    public ObjectCachePool(CacheReleaser releaser, int maxNameCount, int maxObjCount)
    {
        this.releaser = releaser;
        this.maxNameCount = maxNameCount;
        this.maxObjCount = maxObjCount;
    }

    /// <summary>
    /// False when the cache is full (maxObjCount objects, or a new name past maxNameCount); the
    /// object then stays the caller's.
    /// </summary>
    public bool AddCache(string name, object obj)
    {
        Stack<object> stack;
        if (objCount >= maxObjCount)
        {
            return false;
        }
        if (!caches.TryGetValue(name, out stack))
        {
            if (caches.Count >= maxNameCount)
            {
                return false;
            }
            stack = new Stack<object>();
            caches.Add(name, stack);
        }
        stack.Push(obj);
        objCount++;
        return true;
    }

    /// <summary>
    /// Takes a cached object of that name out of the cache; null when there is none.
    /// </summary>
    public object TryHitCache(string name)
    {
        Stack<object> stack;
        if (!caches.TryGetValue(name, out stack))
        {
            return null;
        }
        object obj = stack.Pop();
        objCount--;
        // An emptied name frees its place among the maxNameCount.
        if (stack.Count == 0)
        {
            caches.Remove(name);
        }
        return obj;
    }

    // Every cached object goes to the releaser.
    public void ClearAllCache()
    {
        foreach (Stack<object> stack in caches.Values)
        {
            foreach (object obj in stack)
            {
                releaser.Release(obj);
            }
        }
        caches.Clear();
        objCount = 0;
    }
}
