// Stand-in for UnityGameFramework's ScrollableDebuggerWindowBase (UnityGameFramework.Runtime): a debugger window drawn through GUILayout.
namespace UnityGameFramework.Runtime
{
    public abstract class ScrollableDebuggerWindowBase
    {
        UnityEngine.Vector2 m_ScrollPosition;

        // The window's content, drawn inside its scroll view.
        public void OnDraw()
        {
            m_ScrollPosition = UnityEngine.GUILayout.BeginScrollView(m_ScrollPosition);
            OnDrawScrollableWindow();
            UnityEngine.GUILayout.EndScrollView();
        }

        protected abstract void OnDrawScrollableWindow();
    }
}
