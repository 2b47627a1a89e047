/*
 * Defines the pool settings record and an abstract base for pools of Unity objects. The base
 * leaves every pool operation to subclasses except cloning the model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AbstractMonoBehaviourObjInfos
{
	public UnityEngine.Object model;

	public List<UnityEngine.Object> assets;

	public int initCount;

	public bool canSpawn;

	public int limiCount;

	public Transform parent;
}

public abstract class AbstractMonoBehaviourPool : _IObjectPool, IObjectDestroy, IObjectInstantiate, IClear, IContains, IGetCount, IDestroyPool, IRetrunObject, IGetObject, IInitPool, IIEInitPool
{
	public AbstractMonoBehaviourObjInfos objInfos;

	protected EPoolType ePoolType = EPoolType.Not;

	public abstract bool Contains(string name);

	public abstract bool DestroyPool(string key = null);

	public abstract int GetCount();

	public abstract void InitPool(UnityAction<UnityEngine.Object> initAction);

	public abstract bool Clear();

	public abstract UnityEngine.Object GetObject(string modelName);

	public abstract bool RetrunObject(UnityEngine.Object t);

	public abstract bool _DestroyObject(UnityEngine.Object t);

	public abstract IEnumerator IEInitPool(UnityAction<UnityEngine.Object> initAction, Action initFinisheAction);

	public virtual void _Instantiate(out UnityEngine.Object t)
	{
		if (objInfos != null && objInfos.model != null)
		{
			t = UnityEngine.Object.Instantiate(objInfos.model);
			// Instantiate appends "(Clone)" to the name. Restoring the model's name keeps the
			// clone matching the key _ObjectPool uses in RetrunObject to find its pool.
			t.name = objInfos.model.name;
		}
		else
		{
			// Out parameters must be assigned, so a missing settings record or model yields null.
			t = null;
		}
	}
}
