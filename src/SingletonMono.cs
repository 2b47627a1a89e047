using UnityEngine;

/// <summary>
/// MonoBehaviour singleton: the component that last woke is the Instance.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : SingletonMono<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
