/*
 * Same hold-to-repeat as the element handle, but each repeated infuse call passes the fixed value
 * 1 instead of an index, and settling takes no argument. A press enlarges the object and sends the
 * parent's sibling index to fetch the value. After one second held, calls repeat about once per
 * frame until 101 have been made or the pointer leaves.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ElementParchment : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,IPointerExitHandler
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
                LuaManager.Instance.CallFunction("UIParchmentModule.ElementInfuseClick",value);
                // time counts the calls already made, so the call made when it reaches 100 is the
                // 101st and ends the hold.
                if (time >= 100f)
                {
                    PointerEnd();
                    isClick = true;
                }
                time++;
                timePressStarted =0.99f;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isClick = false;
        ScaleStatus(new Vector3(1.5f, 1.5f, 1.5f));
        LuaManager.Instance.CallFunction("UIParchmentModule.GetElementValue",transform.parent.GetSiblingIndex());
        timePressStarted = 0;
        time = 0;
        isPointerDown = true;
        longPressTriggered = false;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving only stops the repeats; shrinking back and settling wait for the pointer-up.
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
        LuaManager.Instance.CallFunction("UIParchmentModule.SettlementReduce");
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
