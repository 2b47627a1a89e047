using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Pool of one model's GameObjects. Parked objects are inactive under objInfos.parent; GetObject
/// activates one, RetrunObject parks it again.
/// </summary>
public class GameObjectPool : AbstractMonoBehaviourPool
{
    // Every live object the pool made, and the parked ones among them.
    private List<UnityEngine.Object> objects = new List<UnityEngine.Object>();
    private Stack<UnityEngine.Object> idle = new Stack<UnityEngine.Object>();

    /// <summary>
    /// initCount objects are made at once; canSpawn lets the pool make more whenever it is empty.
    /// </summary>
    public GameObjectPool(UnityEngine.Object model, Transform parent, int initCount, bool canSpawn)
        : this(model, parent, initCount, canSpawn ? EPoolType.Spawn : EPoolType.Not)
    {
        objInfos.canSpawn = canSpawn;
        InitPool(null);
    }

    /// <summary>
    /// initCount objects are made at once; when empty the pool makes more until limiCount exist.
    /// </summary>
    public GameObjectPool(UnityEngine.Object model, Transform parent, int initCount, int limiCount)
        : this(model, parent, initCount, EPoolType.Limit)
    {
        objInfos.limiCount = limiCount;
        InitPool(null);
    }

    private GameObjectPool(UnityEngine.Object model, Transform parent, int initCount, EPoolType type)
    {
        objInfos = new AbstractMonoBehaviourObjInfos();
        objInfos.model = model;
        objInfos.parent = parent;
        objInfos.initCount = initCount;
        ePoolType = type;
    }

    // Makes one object, parks it and hands it to initAction.
    private void Spawn(UnityAction<UnityEngine.Object> initAction)
    {
        UnityEngine.Object t;
        _Instantiate(out t);
        objects.Add(t);
        RetrunObject(t);
        if (initAction != null)
        {
            initAction(t);
        }
    }

    public override bool Contains(string name)
    {
        // The pool serves the objects named after its model.
        return objInfos.model.name == name;
    }

    /// <summary>
    /// Destroys every object the pool made, in use or parked, and the parent that holds them.
    /// key is not used: this is a single pool.
    /// </summary>
    public override bool DestroyPool(string key = null)
    {
        objects.ForEach(t => UnityEngine.Object.Destroy(t));
        objects.Clear();
        idle.Clear();
        UnityEngine.Object.Destroy(objInfos.parent.gameObject);
        return true;
    }

    // The number of parked objects ready to hand out.
    public override int GetCount()
    {
        return idle.Count;
    }

    public override void InitPool(UnityAction<UnityEngine.Object> initAction)
    {
        for (int i = 0; i < objInfos.initCount; i++)
        {
            Spawn(initAction);
        }
    }

    // Destroys the parked objects; those in use stay the pool's.
    public override bool Clear()
    {
        while (idle.Count > 0)
        {
            _DestroyObject(idle.Pop());
        }
        return true;
    }

    /// <summary>
    /// A parked object, else a new one if the pool type allows; null when none can be had.
    /// </summary>
    public override UnityEngine.Object GetObject(string modelName)
    {
        // Objects destroyed elsewhere (EDestroy with isDestroy) no longer count.
        objects.RemoveAll(o => o == null);
        if (idle.Count == 0 && (ePoolType == EPoolType.Spawn || ePoolType == EPoolType.Limit && objects.Count < objInfos.limiCount))
        {
            Spawn(null);
        }
        if (idle.Count == 0)
        {
            return null;
        }
        UnityEngine.Object t = idle.Pop();
        ((GameObject)t).SetActive(true);
        return t;
    }

    public override bool RetrunObject(UnityEngine.Object t)
    {
        GameObject go = (GameObject)t;
        go.SetActive(false);
        go.transform.SetParent(objInfos.parent);
        idle.Push(t);
        return true;
    }

    public override bool _DestroyObject(UnityEngine.Object t)
    {
        objects.Remove(t);
        UnityEngine.Object.Destroy(t);
        return true;
    }

    // InitPool spread over frames, one object a frame, then initFinisheAction.
    public override IEnumerator IEInitPool(UnityAction<UnityEngine.Object> initAction, Action initFinisheAction)
    {
        for (int i = 0; i < objInfos.initCount; i++)
        {
            Spawn(initAction);
            yield return null;
        }
        if (initFinisheAction != null)
        {
            initFinisheAction();
        }
    }
}
