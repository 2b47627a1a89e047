/*
 * Base for UI panels. Unity lifecycle calls are forwarded to virtual hooks, and every assignment
 * to State raises StateChange. SetUIWhenOpenning marks the panel Loading and, a frame later on the
 * main thread, passes the parameters to SetUI and marks it Ready. Update drives OnUpdate only
 * while the panel is Ready. hide and show switch activity and state, and show also raises the
 * panel above its siblings. Release runs the closing hooks and destroys the object.
 */
using UnityEngine;
public abstract class BaseUI : MonoBehaviour {
    #region property：

    /// <summary>
    /// UI状态改变事件
    /// </summary>
    public event StateChangedObject StateChange;
    private EnumObjectState _state;

    /// <summary>
    /// UI状态
    /// </summary>
    public EnumObjectState State {
        get { return _state; }

        set {
            EnumObjectState tempState = _state;

            _state = value;

            // Handlers receive the object, then the new state, then the previous one. The event
            // fires even when the value is unchanged.
            if (StateChange != null) StateChange(this, _state, tempState);
        }
    }

    private UnityEngine.GameObject LayerGUI;

    #endregion

    #region  === 1、5个生命周期
    void Start() {
        OnStart();
    }
    void Awake() {
        this.State = EnumObjectState.Initial;
        OnAwake();
    }
    void Update() {
        if (this.State == EnumObjectState.Ready) {
            OnUpdate(Time.deltaTime);
        }
    }
    protected virtual void OnStart() { }
    protected virtual void OnAwake() { }
    protected virtual void OnUpdate(float deltaTime) { }
    protected virtual void OnRelease() { }
    protected virtual void BaseOnEnable() { }
    protected virtual void BaseOnDisable() { }


    void OnEnable() {

    }
    #endregion
    #region   === 播放音乐设置事件

    /// <summary>
    /// 播放ui音乐
    /// </summary>
    protected virtual void OnPlayUIMusic() {

    }

    /// <summary>
    ///  关闭ui音乐
    /// </summary>
    protected virtual void OnCloseUIMusic() {

    }

    /// <summary>
    /// 播放UI音效
    /// </summary>
    protected virtual void OnPlayUISound() {

    }

    /// <summary>
    /// 停止UI音效
    /// </summary>
    protected virtual void OnCloseUISound() {

    }
    #endregion
    #region === 基础设置（设置数据，删除）
    /// <summary>
    /// 释放UI
    /// </summary>
    public void Release() {
        this.State = EnumObjectState.Closing;

        OnCloseUIMusic();

        OnCloseUISound();

        OnRelease();

        this.State = EnumObjectState.None;

        if (this.gameObject != null) {
            Resources.UnloadUnusedAssets();
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// 显示面板传值
    /// </summary>
    /// <param name="uiParams"></param>
    protected virtual void SetUI(params object[] uiParams) { }
    /// <summary>
    /// 打开时设置面板相关参数
    /// </summary>
    /// <param name="uiParams"></param>
    public void SetUIWhenOpenning(params object[] uiParams) {
        this.State = EnumObjectState.Loading;
        Loom.QueueOnMainThread(() => {
            SingletonMono<CoroutineController>.Instance.StartCoroutine(LoadDataAysn(uiParams));
            OnPlayUISound();
        });
    }
    System.Collections.IEnumerator LoadDataAysn(params object[] uiParams) {
        // WaitForSeconds(0) still yields, so SetUI runs on a later frame.
        yield return new WaitForSeconds(0);
        // If hide is called during the wait, State becomes Disable, so SetUI is skipped and the
        // panel never reaches Ready.
        if (this.State == EnumObjectState.Loading) {
            SetUI(uiParams);
            this.State = EnumObjectState.Ready;
        }
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    public void hide() {
        this.State = EnumObjectState.Disable;
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 显示
    /// </summary>
    public void show() {
        if (this.gameObject != null) {
            this.gameObject.SetActive(true);
            this.State = EnumObjectState.Ready;
            LayerGUI = this.gameObject.transform.parent.gameObject;
            // Returns the sibling index of the parent's last child, so this panel moves to the end
            // of the list and draws on top.
            int index = SingletonMono<CoroutineController>.Instance.SetLayerBestTop(LayerGUI);
            this.transform.SetSiblingIndex(index);
        }
    }
    /// <summary>
    /// 删除
    /// </summary>
    public void RemoveUI() {
        UIManager.Instance.CloseUI(this.name);
    }
    #endregion

}
