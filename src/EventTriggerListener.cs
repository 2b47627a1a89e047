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

    private readonly Dictionary<EnumTouchEventType, KeyValuePair<TouchEventHandle, object[]>> handles =
        new Dictionary<EnumTouchEventType, KeyValuePair<TouchEventHandle, object[]>>();

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    /// <summary>
    /// Sets (replaces) the handler of type; _params are handed back to it on every call.
    /// </summary>
    public void SetEventHandle(EnumTouchEventType type, TouchEventHandle handle, params object[] _params)
    {
        handles[type] = new KeyValuePair<TouchEventHandle, object[]>(handle, _params);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        KeyValuePair<TouchEventHandle, object[]> entry;
        if (handles.TryGetValue(EnumTouchEventType.OnClick, out entry) && entry.Key != null)
        {
            entry.Key(gameObject, eventData, entry.Value);
        }
    }
}
