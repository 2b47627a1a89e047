/*
 * Shows the shared UIPopWindow in its one-button or two-button layout. The window is looked up
 * through UIManager and cached once found. If it is not yet available, it is opened instead with a
 * parameter array that UIPopWindow.SetUI decodes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopWinController {
    private UIPopWindow mpopWindow;
    /// <summary>
    /// PopWindow弹框
    /// </summary>
    public UIPopWindow mUIPopWindow {
        get {
            // Stays null, and is looked up again on each access, until UIManager returns the
            // window.
            if (mpopWindow == null) {
                mpopWindow = UIManager.Instance.GetUI<UIPopWindow>("UIPopWindow");
            }
            return mpopWindow;
        }
    }
    #region === 类型 Program1
    public void ShowProgram1(string content, System.Action CallBack = null) {
        // Hides the loading UI before the popup appears.
        GlobalDataScript.showLoadUI(false);
        if (mUIPopWindow != null) {
            mUIPopWindow.show();
            mUIPopWindow.SetContent1(content, CallBack);
        } else {
            // Array layout: type tag, then content, then the callbacks in order, matching the
            // indices SetUI reads.
            UIManager.Instance.OpenUI("UIPopWindow", true, new object[] { "Program1", content, CallBack });
        }
    }
    #endregion
    #region === 类型Program2
    /// <summary>
    /// 弹出选择
    /// </summary>
    /// <param name="content"></param>
    /// <param name="QueDingCallBack"></param>
    /// <param name="QuxiaoCallBack"></param>
    public void ShowProgram2(string content,
        System.Action QueDingCallBack = null,
        System.Action QuxiaoCallBack = null) {
        GlobalDataScript.showLoadUI(false);
        if (mUIPopWindow != null) {
            mUIPopWindow.show();
            mUIPopWindow.SetContent2(content, QueDingCallBack, QuxiaoCallBack);
        } else {
            UIManager.Instance.OpenUI("UIPopWindow", true, new object[] { "Program2", content, QueDingCallBack, QuxiaoCallBack });
        }
    }
    #endregion
}
