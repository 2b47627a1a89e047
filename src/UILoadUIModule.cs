/*
 * Shows a spinning loading indicator on the KeyWindow layer, with one endless rotation tween that
 * plays while the object is enabled and pauses while it is disabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix] 
public class UILoadUIModule : BaseUI {

    private Transform LoadingImage;

    Tweener tweer;
    void Awake()
    {
        LoadingImage = DisplayUtil.GetChildComponent<Transform>(this.gameObject, "LoadingAnimation");
        // Each loop turns the child 240 degrees in 0.4 seconds, and Incremental looping keeps
        // adding rotation.
        tweer = LoadingImage.DOLocalRotate(new Vector3(0, 0, 240.0f),0.4f,RotateMode.Fast).
            SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
    }

    protected override void SetUI(params object[] uiParams)
    {
        Singleton<UIManager>.Instance.LayerChange(this.gameObject, EnumLayer.KeyWindow);
    }

    void OnDisable()
    {
        base.BaseOnDisable();
        tweer.Pause();
    }

    void OnEnable()
    {
        tweer.Play();
        Singleton<UIManager>.Instance.LayerChange(this.gameObject, EnumLayer.KeyWindow);
    }

}
