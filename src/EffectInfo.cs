/*
 * One queued effect request: path, parent, local position, loop flag and callback, read when its
 * asset finishes loading.
 */
using UnityEngine;

//特效信息
public class EffectInfo
{
    public string _path
    {
        get;
        set;
    }

    public Transform _parent
    {
        get;
        set;
    }

    public Vector3 _pos
    {
        get;
        set;
    }

    public bool _isLoop
    {
        get;
        set;
    }

    public System.Action _callBack
    {
        get;
        set;
    }
}
