/*
 * Keeps serialized Unity objects and finds them by name. AssetCache wraps a DataInfo, whose object
 * array is scanned in order. AssetsCacheManager scans its own list of named ScriptableObject
 * entries the same way.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class AssetCache : ScriptableObject
{
    public DataInfo myDataInfo;
}

[System.Serializable]
public class DataInfo
{
    public Object[] objs;

    public List<Object> lists = new List<Object>();

    /// <summary>
    /// Returns the first non-null entry whose name matches exactly. An empty name or a null array
    /// returns null.
    /// </summary>
    public Object GetObj(string name)
    {
        if (!string.IsNullOrEmpty(name) && this.objs != null)
        {
            for (int i = 0; i < this.objs.Length; i++)
            {
                if (this.objs[i] != null && this.objs[i].name == name)
                {
                    return this.objs[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Has no bounds check, so an out-of-range index throws.
    /// </summary>
    public Object GetObj(int index)
    {
        return objs[index];
    }
}

[System.Serializable]
public class ScriptableInfo
{
    public ScriptableObject scriptableObject;
    public string name;
}

public class AssetsCacheManager : MonoBehaviour
{
    public ScriptableInfo[] scriptableInfos;

    public ScriptableObject GetScriptableObject(string name)
    {
        if (!string.IsNullOrEmpty(name) && scriptableInfos != null)
        {
            for (int i = 0; i < scriptableInfos.Length; i++)
            {
                // Entries are not null-checked, so a null slot throws. With duplicate names, the
                // earliest entry wins.
                if (scriptableInfos[i].name == name)
                {
                    return scriptableInfos[i].scriptableObject;
                }
            }
        }
        return null;
    }
}
