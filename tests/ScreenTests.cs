/*
 * Screen tests run on the services started in the constructor. A RecordingScreen logs every state
 * and hook BaseUI drives, and is loaded from an asset bundle written to disk, opened, closed,
 * released, hidden and shown. Other tests cover the shared popup window and its callbacks, the
 * toasts' rise, fade and removal timing, the loading overlay's auto hide, and CoroutineController
 * helpers. Time only moves through EngineHost.Step and Run, so every check after an async load or
 * a timer follows one of those calls. Tap resolves a named child's position and sends a pointer
 * press there.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// A screen that writes down what BaseUI does to it (the bundle test's UILoginModule).
public class RecordingScreen : BaseUI
{
    /// <summary>
    /// The first entry is the state read in OnAwake, then one entry for each StateChange plus
    /// "Start" and "SetUI ..." lines, so tests can compare the whole sequence.
    /// </summary>
    public List<string> log;
    /// <summary>
    /// Counts OnUpdate calls, which the test uses to show updates begin only on the frame after the
    /// screen reaches Ready.
    /// </summary>
    public int updates;

    protected override void OnAwake()
    {
        log = new List<string> { State.ToString() };
        StateChange += (sender, now, old) => log.Add(now.ToString());
    }

    protected override void OnStart() { log.Add("Start"); }
    /// <summary>
    /// The parameters are joined with commas, so OpenUI(..., "c", 1) logs "SetUI c,1".
    /// </summary>
    protected override void SetUI(params object[] uiParams) { log.Add("SetUI " + string.Join(",", uiParams)); }
    protected override void OnUpdate(float deltaTime) { updates++; }
}

public class ScreenTests : GameTest
{
    public ScreenTests()
    {
        StartServices();
    }

    /// <summary>
    /// Returns null when the screen is not open.
    /// </summary>
    static GameObject UI(string screen) { return UIManager.Instance.GetUIGameObject(screen); }

    // A finger on the middle of the named object of an open screen, in screen pixels.
    static GameObject Tap(string screen, string name)
    {
        // The child's world position serves directly as the pixel position for the tap. The
        // returned object is what the press hit, and it is null when nothing clickable is there.
        Vector3 p = DisplayUtil.GetChild(UI(screen), name, true).transform.position;
        return PointerInput.Tap(new Vector2(p.x, p.y));
    }

    [Fact]
    public void ScreenFromItsBundleGoesThroughItsStatesAndQuitLoginReopensIt()
    {
        // The bundle file's name matches the registry's path below. Its prefab carries a
        // RecordingScreen and an Image whose material names a shader.
        string folder = Path.Combine(DataPath, "assets");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "uiloginmodule"),
            "{\"assets\":{\"UILoginModule\":{\"prefab\":{\"rect\":{\"w\":720,\"h\":1280},\"components\":[{\"type\":\"RecordingScreen\"},{\"type\":\"UnityEngine.UI.Image\",\"fields\":{\"m_Material\":{\"name\":\"IconMat\",\"shader\":{\"name\":\"UI/Default\"}}}}]}}}}");
        // The trailing slash lets the registry path be appended to this URL to form the file URL.
        LoaderManager.baseAssetURL = "file://" + folder + "/";
        var registry = new JSONInfo("Q_AssetRegisterData", "Q_AssetRegisterData", 1, "");
        registry.data = System.Text.Json.Nodes.JsonNode.Parse("[{\"id\":\"uiloginmodule\",\"path\":\"uiloginmodule\",\"type\":\"assetbundle\"}]");
        ResourceManager.init(registry);
        // With this load type, OpenUI fetches the screen through ResourceManager and its registry
        // rather than loading it directly.
        UIManager.Instance.loadtype = EnumLoadType.L_AssetBundle;

        // Closed while its bundle loads: it never opens.
        UIManager.Instance.OpenUI("UILoginModule", true, "a");
        UIManager.Instance.CloseUI("UILoginModule");
        // CloseUI came before the bundle finished, so once loading ends and a little more time
        // passes the screen still does not exist.
        Assert.True(EngineHost.RunUntil(() => ResourceManager.getInfoById("uiloginmodule").isLoaded, 5));
        EngineHost.Run(0.1f);
        Assert.Null(UI("UILoginModule"));

        // Released before its SetUI: SetUI is skipped.
        UIManager.Instance.OpenUI("UILoginModule", true, "b");
        var released = UIManager.Instance.GetUI<RecordingScreen>("UILoginModule");
        released.RemoveUI();
        EngineHost.Run(0.1f);
        Assert.True(released == null);
        // The release happens before the screen's first Start, so the log ends in Closing then
        // None, and SetUI is never called.
        Assert.Equal(new[] { "Initial", "Ready", "Loading", "Closing", "None" }, released.log.GetRange(0, 5));
        Assert.DoesNotContain(released.log, line => line.StartsWith("SetUI"));

        UIManager.Instance.OpenUI("UILoginModule", true, "c", 1);
        var screen = UIManager.Instance.GetUI<RecordingScreen>("UILoginModule");
        // After one frame the screen is still Loading. On the next frame Start runs, then SetUI
        // with "c,1", and the state returns to Ready.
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
        // A new sibling is placed above the hidden screen, and show still moves the screen to the
        // last sibling index, in front of the others.
        Assert.Equal(screen.transform.parent.childCount - 1, screen.transform.GetSiblingIndex());

        // QuitLogin: the popup's confirm closes every screen and opens the login screen again.
        PlayerPrefs.SetString("playerInfo", "someone");
        // QuitLogin shows the popup. Its confirm button closes the open screen, clears the saved
        // playerInfo and reopens the login screen, whose fifth log entry (index 4, after Initial,
        // Ready, Loading and Start) is "SetUI Login".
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
        // The single-button layout is shown, and the popup is parented under the PopWindow layer.
        GameController.popwin.ShowProgram1("first", () => confirmed++);
        EngineHost.Run(0.1f);
        GameObject popup = UI("UIPopWindow");
        var window = popup.GetComponent<UIPopWindow>();
        Assert.Equal("PopWindow", popup.transform.parent.name);
        // The prefab puts ConfirmBtn1 170 below the screen's centre.
        Assert.Equal("ConfirmBtn1", PointerInput.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f - 170)).name);
        Assert.Equal(1, confirmed);
        Assert.False(popup.activeSelf);
        // Tapping confirm runs the callback once, hides the popup and clears Action1.
        Assert.Null(window.Action1);


        GameController.popwin.ShowProgram2("second", () => confirmed++, () => cancelled++);
        Assert.Equal("second", DisplayUtil.GetChildComponent<Text>(popup, "Content2").text);
        // While the two-button layout shows, nothing clickable sits where ConfirmBtn1 is, so the
        // tap returns null.
        Assert.Null(Tap("UIPopWindow", "ConfirmBtn1"));
        Tap("UIPopWindow", "ConfirmBtn2");
        Assert.Equal(new[] { 2, 0 }, new[] { confirmed, cancelled });
        // Confirming clears Action2 but leaves the cancel callback in Action3 set until cancel is
        // pressed or the popup is reshown.
        Assert.Null(window.Action2);
        Assert.NotNull(window.Action3);
        GameController.popwin.ShowProgram2("third", () => confirmed++, () => cancelled++);
        Tap("UIPopWindow", "CanCelBtn2");
        Assert.Equal(new[] { 2, 1 }, new[] { confirmed, cancelled });
        Assert.False(popup.activeSelf);
        Assert.Null(window.Action3);

        // A callback that opens the next popup on this window leaves that popup open.
        GameController.popwin.ShowProgram2("fourth", null, () => GameController.popwin.ShowProgram2("fifth",
            () => GameController.popwin.ShowProgram1("sixth", () => cancelled++)));
        Tap("UIPopWindow", "CanCelBtn2");
        Assert.Equal("fifth", DisplayUtil.GetChildComponent<Text>(popup, "Content2").text);
        Tap("UIPopWindow", "ConfirmBtn2");
        Assert.Equal("sixth", DisplayUtil.GetChildComponent<Text>(popup, "Content1").text);
        Tap("UIPopWindow", "ConfirmBtn1");
        Assert.Equal(2, cancelled);
        Assert.False(popup.activeSelf);
    }

    [Fact]
    public void ToastsStandTogetherRiseFadeAndGo()
    {
        // The second toast starts 0.3 s after the first. Child 0 of the module is not a toast, so
        // the toasts are children 1 and 2.
        GameController.msg.showMsg("one");
        EngineHost.Run(0.3f);
        GameController.msg.showMsg("two");
        var module = UI("UIMsgModule");
        Assert.Equal("PopWindow", module.transform.parent.name);
        Transform one = module.transform.GetChild(1), two = module.transform.GetChild(2);
        Assert.Equal("two", two.GetComponentInChildren<Text>().text);
        EngineHost.Run(0.3f);
        // At 0.3 s old the second toast is partway through its rise to y 150, and at 0.65 s old it
        // has arrived.
        Assert.InRange(two.localPosition.y, 100f, 149f);
        EngineHost.Run(0.35f);
        Assert.Equal(150f, two.localPosition.y, 3);
        Assert.Equal(150f, one.localPosition.y, 3);
        CanvasGroup fade = two.GetComponentInChildren<CanvasGroup>();
        EngineHost.Run(1f);
        // At about 1.65 s old the second toast's alpha is near 0.5. The first toast is gone by
        // 2.75 s old, and the second is gone at 2.65 s old but not at 2.45 s.
        Assert.InRange(fade.alpha, 0.45f, 0.55f);
        Assert.True(one != null);
        EngineHost.Run(0.8f);
        Assert.True(one == null);
        Assert.True(two != null);
        EngineHost.Run(0.2f);
        Assert.True(two == null);
        // Once both toasts are removed, only the non-toast child is left.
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
        // The overlay sits in the KeyWindow layer, and its spinner has already turned.
        Assert.NotEqual(0f, spinner.localEulerAngles.z);

        GlobalDataScript.showLoadUI(false);
        Assert.False(overlay.gameObject.activeSelf);
        float angle = spinner.localEulerAngles.z;
        EngineHost.Run(0.25f);
        // While the overlay is hidden the spinner stays still.
        Assert.Equal(angle, spinner.localEulerAngles.z);

        GlobalDataScript.showLoadUI(true);
        EngineHost.Run(0.25f);
        Assert.True(overlay.gameObject.activeSelf);
        Assert.NotEqual(angle, spinner.localEulerAngles.z);
        // After reopening it is still shown at 5.85 s and hidden by 6.05 s.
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
    public void CoroutineControllerImageToggleAndCountHelpers()
    {
        var go = new GameObject("Icon");
        go.AddComponent<RectTransform>();
        var image = go.AddComponent<Image>();
        var cc = CoroutineController.Instance;
        cc.ImageGray(image);
        // Gray and normal swap the image's material, checked by material name.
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
        // The path is appended to streamingAssetsPath. The image is then resized to the loaded
        // picture's width and height.
        cc.ChangeImage(image, "/icon.png");
        EngineHost.Run(0.1f);
        Assert.Equal(new Vector2(30, 20), image.rectTransform.sizeDelta);

        var group = new GameObject("Tabs").AddComponent<ToggleGroup>();
        for (int i = 0; i < 3; i++)
        {
            var toggle = new GameObject("Tab" + i).AddComponent<Toggle>();
            toggle.transform.SetParent(group.transform);
            toggle.group = group;
            toggle.isOn = i == 1;
        }
        // Returns the name of the toggle that is on.
        Assert.Equal("Tab1", cc.GetToggleName(group));
        Assert.Equal(2, cc.SetLayerBestTop(group.gameObject));
        // These two calls give the smaller argument: 7 with 5 gives 5, and 3 with 5 gives 3.
        Assert.Equal(new[] { 5, 3 }, new[] { cc.GetItemCount(7, 5), cc.GetItemCount(3, 5) });
    }
}
