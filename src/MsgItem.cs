/*
 * A floating message. ShowMsg shows the text and moves the item 150 units up over 0.6 seconds; its
 * CanvasGroup then fades out over 2 seconds and the object destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MsgItem : MonoBehaviour {
    private CanvasGroup MsgSp;
    private Text MsgLabel;
    private Tweener twer;

    void Awake() {
        MsgSp = DisplayUtil.GetChildComponent<CanvasGroup>(gameObject, "MsgSp");
        MsgLabel = DisplayUtil.GetChildComponent<Text>(gameObject, "MsgLabel");
    }
    /// <summary>
    /// If this component was added to an inactive object, Awake runs on the activation here, before
    /// MsgLabel is used.
    /// </summary>
    public void ShowMsg(string content) {
        gameObject.SetActive(true);
        MsgLabel.text = content;

        twer = transform.DOLocalMoveY(transform.localPosition.y + 150, 0.6f).SetAutoKill(true).SetEase(Ease.OutCirc);
        twer.OnComplete(onCompleteHandle);
    }
    private void onCompleteHandle() {
        MsgSp.DOFade(0f, 2.0f).SetAutoKill(true).SetEase(Ease.Linear).OnComplete(() => {
            Destroy(gameObject);
        });
    }
}
