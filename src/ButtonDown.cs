using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Reports a held press once to the script layer by this object's name. Exiting or releasing before
/// that ends the hold.
/// </summary>
public class ButtonDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,IPointerExitHandler
{
    private bool isPointerDown;
    private bool longPressTriggered;
    private float timePressStarted;

    private void Update()
    {
        if (isPointerDown && !longPressTriggered)
        {
            timePressStarted += Time.deltaTime;
            // The hold threshold is half a second of accumulated frame time.
            if (timePressStarted >= .5f)
            {
                LuaManager.Instance.CallFunction("UIPeopleModule.TriggerBtnClick", gameObject.name);
                longPressTriggered = true;

            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Each new press restarts the hold timer from zero.
        timePressStarted = 0;
        isPointerDown = true;
        longPressTriggered = false;

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPointerDown = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
        timePressStarted = 0;
        longPressTriggered =true;
    }
}
