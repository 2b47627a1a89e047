/*
 * While its animator state plays, lifts the animated object above other UI with a sorting canvas.
 * On exit, it passes the parent's name to a Lua function and removes the canvas again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUnmaskModuleEnd : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Animations.AnimatorControllerPlayable controller)
    {
        Canvas canvas = animator.gameObject.GetComponent<Canvas>();
        GraphicRaycaster ray = animator.gameObject.GetComponent<GraphicRaycaster>();

        // A raycaster is added only along with a new Canvas, so that clicks still reach the lifted
        // object.
        if (canvas == null)
        {
            canvas = animator.gameObject.AddComponent<Canvas>();
            ray = animator.gameObject.AddComponent<GraphicRaycaster>();
        }
        canvas.overrideSorting = true;
        canvas.sortingOrder = 230;
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Animations.AnimatorControllerPlayable controller)
    {
        GameObject parentOBJ = animator.gameObject.transform.parent != null ? animator.gameObject.transform.parent.gameObject : null;
        if (animator != null && parentOBJ != null)
        {
            LuaManager.Instance.CallFunctionStr("UIMenuBottomModule.SetDessertTrue", parentOBJ.name);
            // Index 0 places the parent first among its siblings, so it draws behind them.
            parentOBJ.transform.SetSiblingIndex(0);
        }
        else
        {
            LuaManager.Instance.CallFunctionStr("UIMenuBottomModule.SetDessertTrue", string.Empty);
        }

        Canvas canvas = animator.gameObject.GetComponent<Canvas>();
        GraphicRaycaster ray = animator.gameObject.GetComponent<GraphicRaycaster>();

        if (canvas != null)
        {
            // The raycaster goes first because it depends on the Canvas.
            Object.Destroy(ray);
            Object.Destroy(canvas);
        }
    }
}
