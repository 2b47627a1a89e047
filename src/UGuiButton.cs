/*
 * Forwards pointer down, pointer up and drag events on this UI object to optional callbacks set by
 * other code; unset callbacks are skipped, and a drag passes only the pointer's vertical screen
 * position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class UGuiButton : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IDragHandler{
    public Action _onPointerDown;
    public Action _onPointerUp;
    public Action<float> _onDrag;
    public void OnPointerDown(PointerEventData eventData)
    {
        if(_onPointerDown != null){
            _onPointerDown();
        }
    }
    
    public void OnPointerUp(PointerEventData eventData)
    {
        if (_onPointerUp != null)
        {
            _onPointerUp();
        }
    }
    
    public void OnDrag(PointerEventData eventData)
    {
        if (_onDrag != null)
        {
            _onDrag(eventData.position.y);
        }
    }

}
