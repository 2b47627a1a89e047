// Stand-in only (no Unity counterpart): taps the UI as a finger would, for the host and tests.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        // Hit-tests the point; the topmost hit gets pointer down, up and click. Returns the object that took the click.
        public static GameObject Tap(Vector2 screenPosition)
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { position = screenPosition };
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data, results);
            if (results.Count == 0)
            {
                return null;
            }
            data.pointerCurrentRaycast = results[0];
            return Deliver(results[0].gameObject, data);
        }

        public static void Click(GameObject target)
        {
            Deliver(target, At(target));
        }

        public static void Press(GameObject target)
        {
            PointerEventData data = At(target);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
        }

        public static void Release(GameObject target)
        {
            PointerEventData data = At(target);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerExitHandler);
        }

        // One drag step by delta from the middle of the target (no handler here takes begin or end of a drag).
        public static void Drag(GameObject target, Vector2 delta)
        {
            PointerEventData data = At(target);
            data.position = new Vector2(data.position.x + delta.x, data.position.y + delta.y);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.dragHandler);
        }

        private static GameObject Deliver(GameObject target, PointerEventData data)
        {
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            return ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
        }

        // Event data for a finger on the middle of the target's rectangle.
        private static PointerEventData At(GameObject target)
        {
            Vector3 p = target.transform.position;
            Vector2 position = new Vector2(p.x, p.y);
            if (target.transform is RectTransform rt)
            {
                var r = EventSystem.ScreenRect(rt);
                position = new Vector2(r.x + r.w / 2, r.y + r.h / 2);
            }
            return new PointerEventData(EventSystem.current) { position = position, pointerCurrentRaycast = new RaycastResult { gameObject = target } };
        }
    }
}
