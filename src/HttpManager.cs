using UnityEngine;

/// <summary>
/// Http 服务组件，GameMain 挂在主对象上。
/// </summary>
public class HttpManager : MonoBehaviour
{
}
