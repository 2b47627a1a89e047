using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Pool of one model's GameObjects. Parked objects are inactive under objInfos.parent; GetObject
/// activates one, RetrunObject parks it again. Only objects this pool made are taken back.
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
    {
        objInfos = new AbstractMonoBehaviourObjInfos();
        objInfos.model = model;
        objInfos.parent = parent;
        objInfos.initCount = initCount;
        objInfos.canSpawn = canSpawn;
        ePoolType = canSpawn ? EPoolType.Spawn : EPoolType.Not;
        InitPool(null);
    }

    /// <summary>
    /// initCount objects are made at once; when empty the pool makes more until limiCount exist.
    /// </summary>
    public GameObjectPool(UnityEngine.Object model, Transform parent, int initCount, int limiCount)
    {
        objInfos = new AbstractMonoBehaviourObjInfos();
        objInfos.model = model;
        objInfos.parent = parent;
        objInfos.initCount = initCount;
        objInfos.limiCount = limiCount;
        ePoolType = EPoolType.Limit;
        InitPool(null);
    }

    // Makes one object and parks it inactive under the parent (not yet in idle).
    private UnityEngine.Object Spawn()
    {
        UnityEngine.Object t;
        _Instantiate(out t);
        if (t != null)
        {
            GameObject go = (GameObject)t;
            go.SetActive(false);
            go.transform.SetParent(objInfos.parent);
            objects.Add(t);
        }
        return t;
    }

    public override bool Contains(string name)
    {
        // The pool serves the objects named after its model.
        return objInfos.model != null && objInfos.model.name == name;
    }

    /// <summary>
    /// Destroys every object the pool made, in use or parked, and the parent that holds them.
    /// key is not used: this is a single pool.
    /// </summary>
    public override bool DestroyPool(string key = null)
    {
        foreach (UnityEngine.Object t in objects)
        {
            if (t != null)
            {
                UnityEngine.Object.Destroy(t);
            }
        }
        objects.Clear();
        idle.Clear();
        if (objInfos.parent != null)
        {
            UnityEngine.Object.Destroy(objInfos.parent.gameObject);
        }
        return true;
    }

    // The number of parked objects ready to hand out.
    public override int GetCount()
    {
        return idle.Count;
    }

    public override void InitPool(UnityAction<UnityEngine.Object> initAction)
    {
        for (int i = 0; i < objInfos.initCount && SpawnIdle(initAction); i++)
        {
        }
    }

    // One more parked object, handed to initAction; false when none can be made.
    bool SpawnIdle(UnityAction<UnityEngine.Object> initAction)
    {
        UnityEngine.Object t = Spawn();
        if (t == null)
        {
            return false;
        }
        idle.Push(t);
        if (initAction != null)
        {
            initAction(t);
        }
        return true;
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
        if (!Contains(modelName))
        {
            return null;
        }
        // Objects destroyed elsewhere (EDestroy with isDestroy) no longer count.
        objects.RemoveAll(o => o == null);
        UnityEngine.Object t = null;
        while (t == null && idle.Count > 0)
        {
            t = idle.Pop();
        }
        if (t == null && (ePoolType == EPoolType.Spawn || ePoolType == EPoolType.Limit && objects.Count < objInfos.limiCount))
        {
            t = Spawn();
        }
        if (t != null)
        {
            ((GameObject)t).SetActive(true);
        }
        return t;
    }

    public override bool RetrunObject(UnityEngine.Object t)
    {
        if (t == null || !objects.Contains(t) || idle.Contains(t))
        {
            return false;
        }
        GameObject go = (GameObject)t;
        go.SetActive(false);
        go.transform.SetParent(objInfos.parent);
        idle.Push(t);
        return true;
    }

    public override bool _DestroyObject(UnityEngine.Object t)
    {
        objects.Remove(t);
        if (t == null)
        {
            return false;
        }
        UnityEngine.Object.Destroy(t);
        return true;
    }

    // InitPool spread over frames, one object a frame, then initFinisheAction.
    public override IEnumerator IEInitPool(UnityAction<UnityEngine.Object> initAction, Action initFinisheAction)
    {
        for (int i = 0; i < objInfos.initCount && SpawnIdle(initAction); i++)
        {
            yield return null;
        }
        if (initFinisheAction != null)
        {
            initFinisheAction();
        }
    }
}
