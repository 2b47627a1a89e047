/*
 * Popup panel with two layouts under one object: Program1 has a single confirm button, and
 * Program2 has confirm and cancel. SetContent1 or SetContent2 shows one layout, hides the other,
 * sets the text and stores the callbacks. SetUI routes the open-time parameters to them. Each
 * button handler hides the panel, clears its stored callback and only then invokes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopWindow : BaseUI {
    #region   == 类型1
    private GameObject Program1;
    private Button ConfirmBtn1;
    private Text Content1;
    #endregion
    #region   == 类型2
    private GameObject Program2;
    private Button ConfirmBtn2;
    private Button CanCelBtn2;
    private Text Content2;
    public System.Action Action2;
    public System.Action Action3;
    #endregion
    /// <summary>
    /// 回调
    /// </summary>
    public System.Action Action1;
    void Awake() {
        Program1 = DisplayUtil.GetChild(this.gameObject, "Program1", true);
        ConfirmBtn1 = DisplayUtil.GetChildComponent<Button>(Program1.gameObject, "ConfirmBtn1");
        // Content1 is searched from the panel root, unlike the Program2 parts, which are found
        // under their own group.
        Content1 = DisplayUtil.GetChildComponent<Text>(this.gameObject, "Content1");

        Program2 = DisplayUtil.GetChild(this.gameObject, "Program2", true);
        ConfirmBtn2 = DisplayUtil.GetChildComponent<Button>(Program2.gameObject, "ConfirmBtn2");
        CanCelBtn2 = DisplayUtil.GetChildComponent<Button>(Program2.gameObject, "CanCelBtn2");
        Content2 = DisplayUtil.GetChildComponent<Text>(Program2.gameObject, "Content2");

        // Listeners are registered once here, so later SetContent calls only swap the stored
        // callbacks.
        addEventListener();
    }
    void OnEnable() {
        // Every activation moves the panel to the popup layer.
        UIManager.Instance.LayerChange(this.gameObject, EnumLayer.PopWindow);
    }

    protected override void SetUI(params object[] uiParams) {
        base.SetUI(uiParams);
        // Indices follow PopWinController: 0 is the layout tag, 1 the text, 2 and 3 the callbacks.
        // An unknown tag leaves the panel unchanged.
        string uiType = uiParams[0].ToString();
        if (uiType == "Program1") {
            string content = uiParams[1].ToString();
            // A null callback casts to null without error.
            System.Action callBack1 = (System.Action)uiParams[2];
            SetContent1(content, callBack1);
        } else if (uiType == "Program2") {
            string content1 = uiParams[1].ToString();
            System.Action callBack1 = (System.Action)uiParams[2];
            System.Action callBack2 = (System.Action)uiParams[3];
            SetContent2(content1, callBack1, callBack2);
        }

    }
    void addEventListener() {
        EventTriggerListener.Get(ConfirmBtn1.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnConfirmBtn1);
        EventTriggerListener.Get(ConfirmBtn2.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnConfirmBtn2);
        EventTriggerListener.Get(CanCelBtn2.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnCanCelBtn2);
    }
    //取消
    private void OnCanCelBtn2(GameObject _listener, object _args, params object[] _params) {
        System.Action action3 = Action3;
        hide();
        // Clearing before the call keeps a callback that this action stores, by showing a new
        // popup, from being wiped.
        this.Action3 = null;
        if (action3 != null) {
            // The callback runs after hide, so another popup it opens on this window stays open.
            action3();
        }
    }

    //确定
    private void OnConfirmBtn2(GameObject _listener, object _args, params object[] _params) {
        // Same hide, clear, then invoke order as the cancel handler.
        System.Action action2 = Action2;
        hide();
        this.Action2 = null;
        if (action2 != null) {
            action2();
        }
    }
    public void SetContent2(
        string content,
        System.Action QueDingCallBack = null,
        System.Action QuXiaoCallBack = null) {
        Program1.SetActive(false);
        Program2.SetActive(true);
        Content2.text = content;
        Action2 = QueDingCallBack;
        Action3 = QuXiaoCallBack;

    }

    #region  === 类型1
    //确定
    private void OnConfirmBtn1(GameObject _listener, object _args, params object[] _params) {
        // Same order as the Program2 handlers.
        System.Action action1 = Action1;
        hide();
        this.Action1 = null;
        if (action1 != null) {
            Debug.Log("执行--------------");
            action1();
            Debug.Log("执行--------------");
        }
    }
    public void SetContent1(string content, System.Action CallBack = null) {
        Program1.SetActive(true);
        Program2.SetActive(false);
        Content1.text = content;
        // Replaces any callback left from an earlier showing that was never confirmed.
        this.Action1 = CallBack;
    }
    #endregion
}
