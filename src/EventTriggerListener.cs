using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public enum EnumTouchEventType
{
    OnClick,
}

/// <summary>
/// Calls the handler set for a touch event type when that pointer event reaches this object.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    public delegate void TouchEventHandle(GameObject _listener, object _args, params object[] _params);

    private readonly Dictionary<EnumTouchEventType, TouchEventHandle> handles = new Dictionary<EnumTouchEventType, TouchEventHandle>();

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    // Sets (replaces) the handler of type.
    public void SetEventHandle(EnumTouchEventType type, TouchEventHandle handle)
    {
        handles[type] = handle;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        TouchEventHandle handle;
        if (handles.TryGetValue(EnumTouchEventType.OnClick, out handle))
        {
            handle(gameObject, eventData);
        }
    }
}
