// Stand-in for UnityEngine's GUILayout (the engine cannot run here): records what it is asked to draw.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUILayout
    {
        // Stand-in only: every call in order, e.g. "Label <b>Example</b>", "BeginVertical box", "EndVertical".
        public static readonly List<string> drawn = new List<string>();

        public static void Label(string text) { drawn.Add("Label " + text); }
        public static void BeginVertical(string style) { drawn.Add("BeginVertical " + style); }
        public static void EndVertical() { drawn.Add("EndVertical"); }
        public static void BeginHorizontal() { drawn.Add("BeginHorizontal"); }
        public static void EndHorizontal() { drawn.Add("EndHorizontal"); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition) { drawn.Add("BeginScrollView"); return scrollPosition; }
        public static void EndScrollView() { drawn.Add("EndScrollView"); }
    }
}
