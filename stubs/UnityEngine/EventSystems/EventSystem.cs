// Stand-in for UnityEngine.EventSystems' EventSystem (hit-tests the UI by its rectangles, topmost first).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static EventSystem s_Current;

        // Made on its own object at first ask (the scene has none).
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_Current;
            }
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<(Graphic g, int order, List<int> path)> hits = new List<(Graphic, int, List<int>)>();
            foreach (Graphic g in Graphic.s_Active)
            {
                if (!g.isActiveAndEnabled || !Contains(g.rectTransform, eventData.position))
                {
                    continue;
                }
                hits.Add((g, SortingOrder(g.transform), DrawPath(g.transform)));
            }
            hits.Sort((a, b) =>
            {
                if (a.order != b.order)
                {
                    return b.order.CompareTo(a.order);
                }
                for (int i = 0; i < a.path.Count && i < b.path.Count; i++)
                {
                    if (a.path[i] != b.path[i])
                    {
                        return b.path[i].CompareTo(a.path[i]);
                    }
                }
                return b.path.Count.CompareTo(a.path.Count);
            });
            foreach (var hit in hits)
            {
                raycastResults.Add(new RaycastResult { gameObject = hit.g.gameObject });
            }
        }

        // The screen rectangle of a RectTransform: world position as screen position, rect size
        // times lossyScale, placed by the pivot. Gives xMin, yMin, width, height.
        internal static (float x, float y, float w, float h) ScreenRect(RectTransform rt)
        {
            Vector3 pos = rt.position;
            Vector3 scale = rt.lossyScale;
            float w = rt.rect.width * scale.x;
            float h = rt.rect.height * scale.y;
            return (pos.x - rt.pivot.x * w, pos.y - rt.pivot.y * h, w, h);
        }

        private static bool Contains(RectTransform rt, Vector2 p)
        {
            var r = ScreenRect(rt);
            return p.x >= r.x && p.x <= r.x + r.w && p.y >= r.y && p.y <= r.y + r.h;
        }

        // The sortingOrder of the nearest overriding Canvas up the parents, else of the root Canvas.
        private static int SortingOrder(Transform t)
        {
            Canvas root = null;
            for (; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && canvas.enabled)
                {
                    if (canvas.overrideSorting)
                    {
                        return canvas.sortingOrder;
                    }
                    root = canvas;
                }
            }
            return root != null ? root.sortingOrder : 0;
        }

        // Sibling indices from the root down: later in this order is drawn on top.
        private static List<int> DrawPath(Transform t)
        {
            List<int> path = new List<int>();
            for (; t != null; t = t.parent)
            {
                path.Insert(0, t.GetSiblingIndex());
            }
            return path;
        }
    }
}
