using System;
using System.Collections;
using UnityEngine.Events;

/// <summary>
/// How a GameObjectPool grows when it has no parked object: Not (never), Spawn (always),
/// Limit (until it has made limiCount objects).
/// </summary>
public enum EPoolType
{
    Not,
    Spawn,
    Limit,
}

// A pool as _ObjectPool keeps it by name.
public interface _IObjectPool : IClear, IContains, IDestroyPool, IGetObject, IGetCount, IRetrunObject
{
}

public interface IClear
{
    bool Clear();
}

public interface IContains
{
    bool Contains(string name);
}

public interface IDestroyPool
{
    bool DestroyPool(string key = null);
}

public interface IGetObject
{
    UnityEngine.Object GetObject(string modelName);
}

public interface IGetCount
{
    int GetCount();
}

public interface IRetrunObject
{
    bool RetrunObject(UnityEngine.Object t);
}

public interface IObjectDestroy
{
    bool _DestroyObject(UnityEngine.Object t);
}

public interface IObjectInstantiate
{
    void _Instantiate(out UnityEngine.Object t);
}

public interface IInitPool
{
    void InitPool(UnityAction<UnityEngine.Object> initAction);
}

public interface IIEInitPool
{
    IEnumerator IEInitPool(UnityAction<UnityEngine.Object> initAction, Action initFinisheAction);
}

// An object ObjectPool_ZH lends out; Reset runs when it is given back.
public interface IPooledObjSupporter
{
    void Reset();
}
