/*
 * Message layer panel that keeps a template child named MsgItem. For each message it clones the
 * template, attaches a MsgItem component under this panel at the local origin and starts its float
 * and fade, so several messages can be on screen at once.
 */
using UnityEngine;

public class UIMsgModule : BaseUI {
    private GameObject msgItem;

    void Awake() {
        msgItem = DisplayUtil.GetChild(gameObject, "MsgItem", true);
    }
    protected override void SetUI(params object[] uiParams) {
        // Expects the message text as the first parameter.
        string content = uiParams[0].ToString();
        ShowMsg(content);
    }
    void OnEnable() {
        UIManager.Instance.LayerChange(gameObject, EnumLayer.PopWindow);
    }
    /// <summary>
    /// 开启消息
    /// </summary>
    /// <param name="content"></param>
    public void ShowMsg(string content) {
        GameObject tempGo = Instantiate(msgItem.gameObject);
        if (tempGo != null) {
            MsgItem msg = tempGo.AddComponent<MsgItem>();
            tempGo.transform.SetParent(this.transform);
            tempGo.transform.localScale = Vector3.one;
            tempGo.transform.localPosition = Vector3.zero;
            msg.ShowMsg(content);
        }
    }
}
