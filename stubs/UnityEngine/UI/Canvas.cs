// Stand-in for UnityEngine's Canvas and CanvasGroup (UI types; nothing is drawn here).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
