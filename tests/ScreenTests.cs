using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ScreenTests : GameTest
{
    public ScreenTests()
    {
        Loom.Initialize();
        var main = new GameObject("GameMain");
        main.AddComponent<CoroutineController>();
        main.AddComponent<SocketEventHandle>();
        GameController.Init();
    }

    static GameObject Child(string screen, string name)
    {
        return DisplayUtil.GetChild(UIManager.Instance.GetUIGameObject(screen), name, true);
    }

    [Fact]
    public void PopupOpensOnceThenIsReusedAndItsButtonsRunTheirCallbacks()
    {
        int confirmed = 0, cancelled = 0;
        GameController.popwin.ShowProgram1("first", () => confirmed++);
        EngineHost.Run(0.1f);
        GameObject popup = UIManager.Instance.GetUIGameObject("UIPopWindow");
        Assert.Equal("PopWindow", popup.transform.parent.name);

        PointerInput.Click(Child("UIPopWindow", "ConfirmBtn1"));
        Assert.Equal(1, confirmed);
        Assert.False(popup.activeSelf);
        PointerInput.Click(Child("UIPopWindow", "ConfirmBtn1"));
        Assert.Equal(1, confirmed);

        GameController.popwin.ShowProgram2("second", null, () => cancelled++);
        EngineHost.Run(0.1f);
        Assert.Same(popup, UIManager.Instance.GetUIGameObject("UIPopWindow"));
        Assert.True(popup.activeSelf);
        PointerInput.Click(Child("UIPopWindow", "ConfirmBtn2"));
        Assert.False(popup.activeSelf);
        GameController.popwin.ShowProgram2("third", null, () => cancelled++);
        PointerInput.Click(Child("UIPopWindow", "CanCelBtn2"));
        Assert.Equal(1, cancelled);
    }

    [Fact]
    public void ScreensCloseAllButTheOneKept()
    {
        UIManager.Instance.OpenUI("UIPopWindow", false, "Program1", "hidden", null);
        UIManager.Instance.OpenUI("UILoadUIModule", true);
        EngineHost.Run(0.1f);
        Assert.False(UIManager.Instance.GetUIGameObject("UIPopWindow").activeSelf);
        Assert.NotNull(UIManager.Instance.GetUI<UILoadUIModule>("UILoadUIModule"));

        UIManager.Instance.CloseUIAllAndBao("UILoadUIModule");
        EngineHost.Run(0.1f);
        Assert.Null(UIManager.Instance.GetUIGameObject("UIPopWindow"));
        Assert.NotNull(UIManager.Instance.GetUIGameObject("UILoadUIModule"));
        UIManager.Instance.CloseUIAll();
        EngineHost.Run(0.1f);
        Assert.Null(UIManager.Instance.GetUIGameObject("UILoadUIModule"));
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
