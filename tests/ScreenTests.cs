using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// A screen that writes down what BaseUI does to it (the bundle test's UILoginModule).
public class RecordingScreen : BaseUI
{
    public List<string> log;
    public int updates;

    protected override void OnAwake()
    {
        log = new List<string> { State.ToString() };
        StateChange += (sender, now, old) => log.Add(now.ToString());
    }

    protected override void OnStart() { log.Add("Start"); }
    protected override void SetUI(params object[] uiParams) { log.Add("SetUI " + string.Join(",", uiParams)); }
    protected override void OnUpdate(float deltaTime) { updates++; }
}

public class ScreenTests : GameTest
{
    public ScreenTests()
    {
        StartServices();
    }

    static GameObject UI(string screen) { return UIManager.Instance.GetUIGameObject(screen); }

    // A finger on the middle of the named object of an open screen, in screen pixels.
    static GameObject Tap(string screen, string name)
    {
        Vector3 p = DisplayUtil.GetChild(UI(screen), name, true).transform.position;
        return PointerInput.Tap(new Vector2(p.x, p.y));
    }

    [Fact]
    public void ScreensOpenHideMoveAndCloseThroughLuaHelper()
    {
        LuaHelper.OpenUI("UIPopWindow", 0, "Program1", "hidden", null);
        LuaHelper.OpenUI("UIMsgModule", 1, "toast");
        LuaHelper.OpenUI("UILoadUIModule", 2);
        EngineHost.Run(0.1f);
        Assert.False(LuaHelper.GetUIObj("UIPopWindow").activeSelf);
        Assert.Equal("hidden", DisplayUtil.GetChildComponent<Text>(UI("UIPopWindow"), "Content1").text);
        Assert.True(LuaHelper.GetUI("UIMsgModule"));
        Assert.False(LuaHelper.GetUI("UILoadUIModule"));
        var msg = UIManager.Instance.GetUI<UIMsgModule>("UIMsgModule");
        Assert.Equal(EnumObjectState.Ready, msg.State);

        // Reused, not made again: the params go to the open screen.
        LuaHelper.OpenUI("UIMsgModule", 1, "again");
        EngineHost.Run(0.1f);
        Assert.Same(msg, UIManager.Instance.GetUI<UIMsgModule>("UIMsgModule"));
        Assert.Equal(3, msg.transform.childCount);
        LuaHelper.HideUI("UIMsgModule");
        Assert.False(msg.gameObject.activeSelf);

        Transform root = msg.transform.parent.parent;
        Assert.Equal(new[] { "Normal", "PopWindow", "KeyWindow" }, new[] { root.GetChild(0).name, root.GetChild(1).name, root.GetChild(2).name });
        LuaHelper.LayerChangeUI(msg.gameObject, (int)EnumLayer.KeyWindow);
        Assert.Same(root.GetChild(2), msg.transform.parent);
        var item = new GameObject("item");
        LuaHelper.SetParentTrf(item.transform, msg.transform);
        Assert.Same(msg.transform, item.transform.parent);

        LuaHelper.CloseUIAllAndBao("UIMsgModule");
        EngineHost.Run(0.1f);
        Assert.Null(UI("UIPopWindow"));
        Assert.True(msg.gameObject.activeSelf);
        LuaHelper.CloseUI("UIMsgModule");
        EngineHost.Run(0.1f);
        Assert.True(msg == null);
        UIManager.Instance.OpenUI("UIPopWindow", true, "Program1", "x", null);
        LuaHelper.OpenUI("UILoadUIModule", 1);
        Assert.True(UI("UILoadUIModule").activeSelf);
        UIManager.Instance.CloseUIAll();
        EngineHost.Run(0.1f);
        Assert.Null(UI("UIPopWindow"));
        Assert.Null(UI("UILoadUIModule"));
    }

    [Fact]
    public void ScreenFromItsBundleGoesThroughItsStatesAndQuitLoginReopensIt()
    {
        string folder = Path.Combine(DataPath, "assets");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "uiloginmodule"),
            "{\"assets\":{\"UILoginModule\":{\"prefab\":{\"rect\":{\"w\":720,\"h\":1280},\"components\":[{\"type\":\"RecordingScreen\"}]}}}}");
        LoaderManager.baseAssetURL = "file://" + folder + "/";
        var registry = new JSONInfo("Q_AssetRegisterData", "Q_AssetRegisterData", 1, "");
        registry.data = System.Text.Json.Nodes.JsonNode.Parse("[{\"id\":\"uiloginmodule\",\"path\":\"uiloginmodule\",\"type\":\"assetbundle\"}]");
        ResourceManager.init(registry);
        UIManager.Instance.loadtype = EnumLoadType.L_AssetBundle;

        // Closed while its bundle loads: it never opens.
        UIManager.Instance.OpenUI("UILoginModule", true, "a");
        UIManager.Instance.CloseUI("UILoginModule");
        Assert.True(EngineHost.RunUntil(() => ResourceManager.getInfoById("uiloginmodule").isLoaded, 5));
        EngineHost.Run(0.1f);
        Assert.Null(UI("UILoginModule"));

        // Released before its SetUI: SetUI is skipped.
        UIManager.Instance.OpenUI("UILoginModule", true, "b");
        var released = UIManager.Instance.GetUI<RecordingScreen>("UILoginModule");
        released.RemoveUI();
        EngineHost.Run(0.1f);
        Assert.True(released == null);
        Assert.Equal(new[] { "Initial", "Ready", "Loading", "Closing", "None" }, released.log.GetRange(0, 5));
        Assert.DoesNotContain(released.log, line => line.StartsWith("SetUI"));

        UIManager.Instance.OpenUI("UILoginModule", true, "c", 1);
        var screen = UIManager.Instance.GetUI<RecordingScreen>("UILoginModule");
        EngineHost.Step();
        Assert.Equal(EnumObjectState.Loading, screen.State);
        EngineHost.Step();
        Assert.Equal(new[] { "Initial", "Ready", "Loading", "Start", "SetUI c,1", "Ready" }, screen.log);
        Assert.Equal(0, screen.updates);
        EngineHost.Step();
        Assert.Equal(1, screen.updates);

        screen.hide();
        Assert.Equal(EnumObjectState.Disable, screen.State);
        Assert.False(screen.gameObject.activeSelf);
        new GameObject("above").transform.SetParent(screen.transform.parent);
        screen.show();
        Assert.Equal(screen.transform.parent.childCount - 1, screen.transform.GetSiblingIndex());

        // QuitLogin: the popup's confirm closes every screen and opens the login screen again.
        PlayerPrefs.SetString("playerInfo", "someone");
        LuaHelper.QuitLogin("quit?");
        EngineHost.Run(0.1f);
        Assert.Equal("ConfirmBtn2", Tap("UIPopWindow", "ConfirmBtn2").name);
        EngineHost.Run(0.1f);
        Assert.Null(UI("UIPopWindow"));
        Assert.True(screen == null);
        Assert.Equal("SetUI Login", UIManager.Instance.GetUI<RecordingScreen>("UILoginModule").log[4]);
        Assert.Equal("", PlayerPrefs.GetString("playerInfo"));
    }

    [Fact]
    public void PopupOpensOnceThenIsReusedAndItsButtonsRunTheirCallbacks()
    {
        int confirmed = 0, cancelled = 0;
        GameController.popwin.ShowProgram1("first", () => confirmed++);
        EngineHost.Run(0.1f);
        GameObject popup = UI("UIPopWindow");
        var window = popup.GetComponent<UIPopWindow>();
        Assert.Equal("PopWindow", popup.transform.parent.name);
        // The prefab puts ConfirmBtn1 170 below the screen's centre.
        Assert.Equal("ConfirmBtn1", PointerInput.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f - 170)).name);
        Assert.Equal(1, confirmed);
        Assert.False(popup.activeSelf);
        Assert.Null(window.Action1);

        // A null callback only hides.
        LuaHelper.PoPwinShowProgram3("no callback");
        Assert.Same(popup, UI("UIPopWindow"));
        Assert.True(popup.activeSelf);
        Tap("UIPopWindow", "ConfirmBtn1");
        Assert.False(popup.activeSelf);

        GameController.popwin.ShowProgram2("second", () => confirmed++, () => cancelled++);
        Assert.Equal("second", DisplayUtil.GetChildComponent<Text>(popup, "Content2").text);
        Assert.Null(Tap("UIPopWindow", "ConfirmBtn1"));
        Tap("UIPopWindow", "ConfirmBtn2");
        Assert.Equal(new[] { 2, 0 }, new[] { confirmed, cancelled });
        Assert.Null(window.Action2);
        Assert.NotNull(window.Action3);
        GameController.popwin.ShowProgram2("third", () => confirmed++, () => cancelled++);
        Tap("UIPopWindow", "CanCelBtn2");
        Assert.Equal(new[] { 2, 1 }, new[] { confirmed, cancelled });
        Assert.False(popup.activeSelf);
        Assert.Null(window.Action3);

        // From Lua: the Lua function is the confirm callback.
        var lua = new XLua.LuaEnv();
        LuaHelper.PoPwinShowProgram1("lua", (XLua.LuaFunction)lua.DoString("n = 0 return function() n = n + 1 end")[0]);
        Tap("UIPopWindow", "ConfirmBtn1");
        Assert.Equal(1, lua.Global.Get<int>("n"));
    }

    [Fact]
    public void ToastsStandTogetherRiseFadeAndGo()
    {
        GameController.msg.showMsg("one");
        EngineHost.Run(0.3f);
        GameController.msg.showMsg("two");
        var module = UI("UIMsgModule");
        Assert.Equal("PopWindow", module.transform.parent.name);
        Transform one = module.transform.GetChild(1), two = module.transform.GetChild(2);
        Assert.Equal("two", two.GetComponentInChildren<Text>().text);
        EngineHost.Run(0.3f);
        Assert.InRange(two.localPosition.y, 100f, 149f);
        EngineHost.Run(0.35f);
        Assert.Equal(150f, two.localPosition.y, 3);
        Assert.Equal(150f, one.localPosition.y, 3);
        CanvasGroup fade = two.GetComponentInChildren<CanvasGroup>();
        EngineHost.Run(1f);
        Assert.InRange(fade.alpha, 0.45f, 0.55f);
        Assert.True(one != null);
        EngineHost.Run(0.8f);
        Assert.True(one == null);
        Assert.True(two != null);
        EngineHost.Run(0.2f);
        Assert.True(two == null);
        Assert.Equal(1, module.transform.childCount);
    }

    [Fact]
    public void LoadingOverlayShowsHidesAndHidesItselfAfterSixSeconds()
    {
        GlobalDataScript.showLoadUI(true);
        EngineHost.Run(0.1f);
        var overlay = UIManager.Instance.GetUI<UILoadUIModule>("UILoadUIModule");
        Assert.Equal("KeyWindow", overlay.transform.parent.name);
        Transform spinner = overlay.transform.Find("LoadingAnimation");
        Assert.NotEqual(0f, spinner.localEulerAngles.z);

        GlobalDataScript.showLoadUI(false);
        Assert.False(overlay.gameObject.activeSelf);
        float angle = spinner.localEulerAngles.z;
        EngineHost.Run(0.25f);
        Assert.Equal(angle, spinner.localEulerAngles.z);

        GlobalDataScript.showLoadUI(true);
        EngineHost.Run(0.25f);
        Assert.True(overlay.gameObject.activeSelf);
        Assert.NotEqual(angle, spinner.localEulerAngles.z);
        EngineHost.Run(5.6f);
        Assert.True(overlay.gameObject.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(overlay.gameObject.activeSelf);

        // Without network nothing is shown, nor opened.
        SocketEventHandle.Instance.isHasNerWork = false;
        GlobalDataScript.showLoadUI(true);
        Assert.False(overlay.gameObject.activeSelf);
        UIManager.Instance.CloseUI("UILoadUIModule");
        GlobalDataScript.showLoadUI(true);
        Assert.Null(UI("UILoadUIModule"));
    }

    [Fact]
    public void ImageTextToggleAndCanvasHelpers()
    {
        var go = new GameObject("Icon");
        go.AddComponent<RectTransform>();
        var image = go.AddComponent<Image>();
        var cc = CoroutineController.Instance;
        cc.ImageGray(image);
        Assert.Equal("UIButtonGray", image.material.name);
        cc.ImageNormal(image);
        Assert.Equal("UIButtonNormal", image.material.name);

        // A 30x20 PNG (its header is what gives the size).
        byte[] png = new byte[24];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }.CopyTo(png, 0);
        png[19] = 30;
        png[23] = 20;
        Application.streamingAssetsPath = DataPath;
        File.WriteAllBytes(Path.Combine(DataPath, "icon.png"), png);
        cc.ChangeImage(image, "/icon.png");
        EngineHost.Run(0.1f);
        Assert.Equal(new Vector2(30, 20), image.rectTransform.sizeDelta);
        LuaHelper.SetWidthAndHeight(go, 10, 11);
        LuaHelper.SetSizeWithCurrentAnchors(image.rectTransform, (int)RectTransform.Axis.Horizontal, 77);
        Assert.Equal(new Vector2(77, 11), image.rectTransform.sizeDelta);
        LuaHelper.SetNativeSizeImage(image);
        Assert.Equal(new Vector2(30, 20), image.rectTransform.sizeDelta);
        LuaHelper.DoSize(go.transform);
        EngineHost.Run(2.1f);
        Assert.Equal(new Vector2(42, 22), image.rectTransform.sizeDelta);

        var group = new GameObject("Tabs").AddComponent<ToggleGroup>();
        for (int i = 0; i < 3; i++)
        {
            var toggle = new GameObject("Tab" + i).AddComponent<Toggle>();
            toggle.transform.SetParent(group.transform);
            toggle.group = group;
            toggle.isOn = i == 1;
        }
        Assert.Equal("Tab1", cc.GetToggleName(group));
        Assert.Equal("Tab1", LuaHelper.GetToggleName(group));
        Assert.Equal(2, cc.SetLayerBestTop(group.gameObject));
        Assert.Equal(new[] { 5, 3 }, new[] { cc.GetItemCount(7, 5), cc.GetItemCount(3, 5) });

        var text = go.AddComponent<Text>();
        LuaHelper.ChangeTextLength(text, new string('a', 45));
        Assert.Equal(new string('a', 39) + "\n" + new string('a', 6), text.text);
        LuaHelper.ChangeTextLength(text, "short ");
        Assert.Equal("short", text.text);

        LuaHelper.AddCanvasDepth(go, 5);
        Assert.True(go.GetComponent<Canvas>().overrideSorting);
        Assert.Equal(5, go.GetComponent<Canvas>().sortingOrder);
        LuaHelper.RemoveCanvasDepth(go);
        EngineHost.Step();
        Assert.Null(go.GetComponent<Canvas>());
        Assert.Null(go.GetComponent<GraphicRaycaster>());
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void LoomRunsWorkFromOtherThreadsOnTheMainThread()
    {
        Loom.Initialize();
        int mainThread = System.Environment.CurrentManagedThreadId, ranOn = -1;
        System.Threading.Tasks.Task.Run(() => Loom.QueueOnMainThread(() => ranOn = System.Environment.CurrentManagedThreadId)).Wait();
        Assert.Equal(-1, ranOn);
        EngineHost.Step();
        EngineHost.Step();
        Assert.Equal(mainThread, ranOn);
    }
}
