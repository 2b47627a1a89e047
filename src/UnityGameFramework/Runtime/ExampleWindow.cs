/*
 * Draws a debugger window whose scrollable body shows a bold heading above a boxed row of example
 * text.
 */
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public class ExampleWindow : ScrollableDebuggerWindowBase
    {
        public ExampleWindow()
        {
        }

        protected override void OnDrawScrollableWindow()
        {
            GUILayout.Label("<b>Example</b>");
            // Each Begin call is closed by its matching End call below, so the layout groups stay
            // balanced.
            GUILayout.BeginVertical("box");
            {
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("This is an example.");
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();
        }
    }
}
