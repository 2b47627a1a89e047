/*
 * A scene-level registry of object pools keyed by model name. Awake creates the dictionary and
 * publishes this instance as Main, so a later instance replaces it. InstantiateObjectPool adds
 * each pool with a new container object under this one. Objects are fetched and returned by name,
 * and each call is passed to the matching pool. Clear, also run in OnDestroy, destroys every pool
 * before emptying the registry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class _ObjectPool : MonoBehaviour, IClear, IContains, IDestroyPool, IGetObject, IGetCount, IRetrunObject
{
	private Dictionary<string, _IObjectPool> dicPool;

	private static _ObjectPool main;

	public static _ObjectPool Main
	{
		get
		{
			return main;
		}
	}

	private void Awake()
	{
		InitPool();
		main = this;
	}

	private void OnDestroy()
	{
		Clear();
	}

	public void InitPool()
	{
		// Replaces the dictionary outright, and unlike Clear it does not destroy pools that are
		// already registered.
		dicPool = new Dictionary<string, _IObjectPool>();
	}

	public bool Clear()
	{
		if (dicPool != null)
		{
			foreach (KeyValuePair<string, _IObjectPool> item in dicPool)
			{
				item.Value.DestroyPool(null);
			}
			dicPool.Clear();
		}
		return true;
	}

	public bool Contains(string name)
	{
		return !string.IsNullOrEmpty(name) && dicPool.ContainsKey(name);
	}

	public bool DestroyPool(string key = null)
	{
		_IObjectPool value;
		if (!string.IsNullOrEmpty(key) && dicPool.TryGetValue(key, out value))
		{
			value.DestroyPool(null);
			dicPool.Remove(key);
			value = null;
			return true;
		}
		return false;
	}

	public UnityEngine.Object GetObject(string modelName)
	{
		UnityEngine.Object result = null;
		if (!string.IsNullOrEmpty(modelName))
		{
			_IObjectPool pool = null;
			dicPool.TryGetValue(modelName, out pool);
			if (pool != null)
			{
				result = pool.GetObject(modelName);
			}
		}
		return result;
	}

	public int GetCount()
	{
		if (dicPool != null)
		{
			return dicPool.Count;
		}
		// -1 tells a missing registry apart from an empty one, which gives 0.
		return -1;
	}

	public void InstantiateObjectPool(UnityEngine.Object obj, int initCount, bool canSpawn)
	{
		if (dicPool != null && obj != null)
		{
			string name = obj.name;
			// A second pool for the same name throws, while a null object or registry is silently
			// ignored.
			if (Contains(obj.name))
			{
				throw new Exception("重复实例化对象池");
			}
			GameObjectPool value = new GameObjectPool(obj, GetParent(name), initCount, canSpawn);
			dicPool.Add(name, value);
		}
	}

	public void InstantiateObjectPool(UnityEngine.Object obj, int initCount, int limiCount)
	{
		if (dicPool != null && obj != null)
		{
			string name = obj.name;
			if (Contains(obj.name))
			{
				throw new Exception("重复实例化对象池");
			}
			GameObjectPool value = new GameObjectPool(obj, GetParent(name), initCount, limiCount);
			dicPool.Add(name, value);
		}
	}

	private Transform GetParent(string modelName)
	{
		Transform transform = null;
		if (!string.IsNullOrEmpty(modelName))
		{
			transform = new GameObject(modelName).transform;
			transform.SetParent(base.transform);
		}
		return transform;
	}

	public bool RetrunObject(UnityEngine.Object t)
	{
		if (t != null && dicPool != null)
		{
			_IObjectPool value = null;
			// The lookup uses the object's current name, so a renamed object finds no pool and
			// false is returned.
			if (dicPool.TryGetValue(t.name, out value))
			{
				return value.RetrunObject(t);
			}
		}
		return false;
	}
}
