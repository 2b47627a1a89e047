// Stand-in for UnityEngine.UI's CanvasScaler and GraphicRaycaster (kept as state; EventSystem does the hit-testing).
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight;
    }

    public class GraphicRaycaster : MonoBehaviour
    {
    }
}
