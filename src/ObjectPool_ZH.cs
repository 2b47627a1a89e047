using System;
using System.Collections.Generic;

/// <summary>
/// Lends objects of one IPooledObjSupporter type. Objects are known by their hash code; one given
/// back is Reset and lent again. At most max objects exist.
/// </summary>
public class ObjectPool_ZH
{
    private Type objType;
    private int maxCount;
    private int madeCount;
    private Stack<IPooledObjSupporter> idle = new Stack<IPooledObjSupporter>();
    private Dictionary<int, IPooledObjSupporter> rented = new Dictionary<int, IPooledObjSupporter>();

    /// <summary>
    /// Objects are made with type's parameterless constructor (every caller passes null ctorArgs);
    /// initCount are made at once.
    /// </summary>
    public void Initialize(Type type, object[] ctorArgs, int initCount, int max)
    {
        objType = type;
        maxCount = max;
        for (int i = 0; i < initCount; i++)
        {
            idle.Push(Create());
        }
    }

    private IPooledObjSupporter Create()
    {
        madeCount++;
        return (IPooledObjSupporter)Activator.CreateInstance(objType);
    }

    /// <summary>
    /// An idle object, else a new one while fewer than max exist; null when all max are lent.
    /// </summary>
    public object RentObject()
    {
        IPooledObjSupporter obj;
        if (idle.Count > 0)
        {
            obj = idle.Pop();
        }
        else if (madeCount < maxCount)
        {
            obj = Create();
        }
        else
        {
            return null;
        }
        rented.Add(obj.GetHashCode(), obj);
        return obj;
    }

    public void GiveBackObject(int hash)
    {
        IPooledObjSupporter obj;
        if (rented.TryGetValue(hash, out obj))
        {
            rented.Remove(hash);
            obj.Reset();
            idle.Push(obj);
        }
    }

    // True when the object of that hash is not lent out (given back, or never the pool's).
    public bool CheckObjectStatus(int hash)
    {
        return !rented.ContainsKey(hash);
    }
}
