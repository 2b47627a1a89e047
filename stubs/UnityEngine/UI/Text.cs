// Stand-in for UnityEngine.UI's Text (the engine cannot run here; nothing is drawn).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text = "";
    }
}
