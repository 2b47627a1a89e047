/*
 * A guide mask that lets a single tutorial target underneath it receive clicks. On pointer up,
 * PassEvent raycasts everything under the pointer. It acts only if the mask itself is the top hit
 * and the event is a click. It then forwards the click to the first hit whose name matches the Lua
 * guide's step target, and whose parent name matches too when one is set. 0.2 seconds later it
 * asks Lua to check whether the step is complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GuideMask : MonoBehaviour, IPointerClickHandler, IPointerUpHandler, IEventSystemHandler
{
	private GAME_EVENT_TYPE _EventType;

	private int r;

	private int g;

	private int b;

	public float a;

	public void OnBeginDrag(PointerEventData eventData)
	{
		_EventType = GAME_EVENT_TYPE.Drag;
		this.PassEvent(eventData, ExecuteEvents.endDragHandler);
	}

	public void OnDrag(PointerEventData eventData)
	{
		this.PassEvent(eventData, ExecuteEvents.dragHandler);
	}

	/// <summary>
	/// OnBeginDrag and OnEndDrag set non-click types, and PassEvent forwards only clicks, so these
	/// calls pass nothing on.
	/// </summary>
	public void OnEndDrag(PointerEventData eventData)
	{
		_EventType = GAME_EVENT_TYPE.Submit;
		this.PassEvent(eventData, ExecuteEvents.endDragHandler);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		_EventType = GAME_EVENT_TYPE.Click;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		_EventType = GAME_EVENT_TYPE.Click;
		this.PassEvent(eventData, ExecuteEvents.pointerClickHandler);
	}

	public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
	{
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(data, results);
		GameObject currentObject = data.pointerCurrentRaycast.gameObject;
		if (currentObject == gameObject)
		{
			string stepTargetName = LuaManager.Instance.GetLuaVariable<string>("GuideManager.StepTargetName");
			string stepTargetParent = LuaManager.Instance.GetLuaVariable<string>("GuideManager.StepTargetParent");
			for (int i = 0; i < results.Count; i++)
			{
				if (currentObject != results[i].gameObject && _EventType == GAME_EVENT_TYPE.Click)
				{
					if (results[i].gameObject.name == stepTargetName)
					{
						if (stepTargetParent != string.Empty && stepTargetParent != results[i].gameObject.transform.parent.name)
						{
							continue;
						}
						ExecuteEvents.Execute(results[i].gameObject, data, function);
						// The delegate captures the loop variable i, and the break right after it
						// keeps i on the matched result when the timer fires.
						SingletonMono<TimeClock>.Instance.New(0.2f, delegate
						{
							LuaManager.Instance.CallFunction("GuideManager.CheckStepComplete", results[i].gameObject);
						});
						break;
					}
				}
			}
		}
	}
}
