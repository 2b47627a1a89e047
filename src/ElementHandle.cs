/*
 * Turns a press-and-hold on this element into repeated script calls keyed by its parent's sibling
 * index. A press enlarges the element and asks the script layer for its value. After one second
 * held, Update calls the infuse function about once per frame and ends the hold itself after 101
 * calls. Release runs PointerEnd, which shrinks the element back and tells the script layer to
 * settle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ElementHandle : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,IPointerExitHandler
{
    private bool isPointerDown;
    private bool longPressTriggered;
    private float timePressStarted;
    private int value = 1;
    private float time;
    private bool isClick;

    private void Update()
    {
        if (isPointerDown && !longPressTriggered)
        {
            timePressStarted += Time.deltaTime;
            if (timePressStarted >= 1f)
            {
                LuaManager.Instance.CallFunction("UIElementInfuseModule.ElementInfuseClick", transform.parent.GetSiblingIndex());
                if (time >= 100f)
                {
                    PointerEnd();
                    // Marks the hold as already ended so the later pointer-up does not run
                    // PointerEnd a second time.
                    isClick = true;
                }
                time++;
                // Resetting to 0.99 rather than 0 means the next call comes after another 0.01 s;
                // at 60 fps that is every frame.
                timePressStarted = 0.99f;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isClick = false;
        ScaleStatus(new Vector3(1.5f, 1.5f, 1.5f));
        LuaManager.Instance.CallFunction("UIElementInfuseModule.GetElementValue",transform.parent.GetSiblingIndex());
        timePressStarted = 0;
        time = 0;
        isPointerDown = true;
        longPressTriggered = false;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        isPointerDown = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isClick)
            return;
        PointerEnd();
    }

    void PointerEnd()
    {
        ScaleStatus(Vector3.one);
        LuaManager.Instance.CallFunction("UIElementInfuseModule.SettlementReduce", transform.parent.GetSiblingIndex());
        isPointerDown = false;
        timePressStarted = 0;
        time = 0;
    }

    /// <summary>
    /// 缩放状态
    /// </summary>
    void ScaleStatus(Vector3 target)
    {
        transform.DOScale(target, 0.2f).SetEase(Ease.Linear);
    }

}
