/*
 * Startup tests. GameMain runs on a fresh object, and its HTTP requests go through http_proxy to a
 * server started on a free local port. The full start copies shipped files, updates from the
 * server, loads the asset registry and starts Lua, and a second start over the same data skips the
 * copy. Another test answers the time request with a plain body. The remaining tests open the
 * loading screen alone on folders whose files.txt lists "path|md5" lines. They count
 * InitResourseConfig events to see when it moves on to the config.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The start as the player runs it, and the loading screen's copy and update rules, against the
/// asset server stand-in reached through http_proxy.
/// </summary>
public class StartTests : GameTest
{
    /// <summary>
    /// Kept in a field so Dispose stops whichever server the test started.
    /// </summary>
    TcpListener server;

    void Serve(string root)
    {
        // Port 0 asks the system for a free port, which is then read back for the proxy address.
        server = ResourceServer.Start(root, 0);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
    }

    public override void Dispose()
    {
        server?.Stop();
        // Clearing the proxy and stopping the server keep the next test from reaching this one's
        // server.
        Environment.SetEnvironmentVariable("http_proxy", null);
        base.Dispose();
    }

    static void StartGame()
    {
        var go = new GameObject("GameMain");
        // The object is inactive while GameMain is added, so ScriptLoad is set before GameMain
        // runs its startup.
        go.SetActive(false);
        go.AddComponent<GameMain>().ScriptLoad = default(HotfixLoader.EnumScript);
        go.SetActive(true);
    }

    static bool LuaStarted()
    {
        return LuaManager.Instance != null && LuaManager.Instance.isFinish;
    }

    [Fact]
    public void StartCopiesUpdatesLoadsTheRegistryAndRunsLuaThenASecondStartSkipsTheCopy()
    {
        Serve(Path.Combine(Repo, "stubs", "ResourceServer", "sample"));
        StartGame();
        Assert.NotNull(UIManager.Instance.GetUI<LoadingPanel>("UILoadingModule"));
        Assert.True(EngineHost.RunUntil(LuaStarted, 30f));
        // The sample server gives no usable time, so the local clock fallback message is logged.
        Assert.True(Logged("无法获取服务器时间用本地时间"));
        Assert.True(File.Exists(Path.Combine(DataPath, "successfiles.txt")));
        Assert.True(File.Exists(Path.Combine(DataPath, "lua", "Main.lua")));
        Assert.Equal(ResourceUtil.GetLocalPath2(), LoaderManager.baseAssetURL);
        Assert.Equal(EnumLoadType.L_AssetBundle, UIManager.Instance.loadtype);
        Assert.True(EngineHost.RunUntil(() => Singleton<AssetBundlePreLoad>.Instance.isGameObject("atl_ui"), 5f));
        Assert.True(Logged("本地复制完成"));

        // EngineHost.Reset starts a new engine, so the data folder is kept and both paths are set
        // again. The second start then sees the files the first one left.
        string data = DataPath;
        EngineHost.Reset();
        Application.persistentDataPath = data;
        Application.streamingAssetsPath = Path.Combine(Repo, "src", "StreamingAssets");
        StartGame();
        Assert.True(EngineHost.RunUntil(LuaStarted, 30f));
        // The copy-complete message from the first start is not logged this time.
        Assert.False(Logged("本地复制完成"));
    }

    [Fact]
    public void ATimeAnswerWithoutATimestampFallsBackToTheLocalClock()
    {
        server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    using TcpClient client = server.AcceptTcpClient();
                    var reader = new StreamReader(client.GetStream());
                    // Read and discard the request headers up to the blank line. Then answer with
                    // a body that holds no timestamp and close the connection. Stopping the
                    // listener makes Accept throw, which ends the loop.
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    client.GetStream().Write(System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 4\r\nConnection: close\r\n\r\nbusy"));
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        StartGame();
        Assert.True(EngineHost.RunUntil(() => Logged("无法获取服务器时间用本地时间"), 5f));
    }

    // --- the loading screen's rules, on folders made here ---

    string shipped, online;
    int configEvents;

    /// <summary>
    /// Files are given as path and content pairs, and each adds a "path|md5" line to files.txt.
    /// </summary>
    string Folder(string name, params string[] files)
    {
        string root = Path.Combine(TestRoot, name);
        string list = "";
        for (int i = 0; i < files.Length; i += 2)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, files[i])));
            File.WriteAllText(Path.Combine(root, files[i]), files[i + 1]);
            list += files[i] + "|" + Md5(files[i + 1]) + "\n";
        }
        File.WriteAllText(Path.Combine(root, "files.txt"), list);
        return root;
    }

    static string Md5(string text)
    {
        // The hash is lower-case hex of the UTF-8 bytes.
        return Convert.ToHexString(MD5.HashData(System.Text.Encoding.UTF8.GetBytes(text))).ToLower();
    }

    string Data(string file)
    {
        string path = Path.Combine(DataPath, file);
        // Returns null when the data folder has no such file.
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    LoadingPanel OpenLoadingScreen()
    {
        StartServices();
        Application.streamingAssetsPath = shipped;
        Serve(online);
        // The listener is added before the screen opens, so the config event cannot fire unseen.
        Dispatcher.addEventListener(EventName.InitResourseConfig, () => configEvents++);
        UIManager.Instance.OpenUI("UILoadingModule", true);
        return UIManager.Instance.GetUI<LoadingPanel>("UILoadingModule");
    }

    static string Label(LoadingPanel panel)
    {
        return DisplayUtil.GetChildComponent<Text>(panel.gameObject, "BarLabel").text;
    }

    [Fact]
    public void FirstRunCopiesMissingAndChangedShippedFiles()
    {
        shipped = Folder("shipped", "config/a.txt", "A", "config/b.txt", "B");
        online = shipped;
        Directory.CreateDirectory(Path.Combine(DataPath, "config"));
        // A local copy that differs from the shipped one is overwritten on the first run.
        File.WriteAllText(Path.Combine(DataPath, "config", "b.txt"), "old B");
        OpenLoadingScreen();
        Assert.True(EngineHost.RunUntil(() => configEvents == 1, 10f));
        Assert.Equal("A", Data("config/a.txt"));
        Assert.Equal("B", Data("config/b.txt"));
        Assert.True(File.Exists(Path.Combine(DataPath, "successfiles.txt")));
    }

    [Fact]
    public void UpdateDownloadsMissingAndChangedFilesButNothingOutsideTheFolder()
    {
        shipped = Folder("shipped", "config/a.txt", "A", "config/b.txt", "B");
        online = Folder("online", "config/b.txt", "B2", "config/c.txt", "C");
        // An entry that points outside the folder is listed on the server but never written.
        File.AppendAllText(Path.Combine(online, "files.txt"), "../outside.txt|" + Md5("X") + "\n");
        LoadingPanel panel = OpenLoadingScreen();
        Assert.True(EngineHost.RunUntil(() => configEvents == 1, 10f));
        Assert.Equal("B2", Data("config/b.txt"));
        Assert.Equal("C", Data("config/c.txt"));
        Assert.Null(Data("../outside.txt"));
        // After the update the local files.txt equals the server's, and the label shows the
        // config-loading text.
        Assert.Equal(File.ReadAllText(Path.Combine(online, "files.txt")), Data("files.txt"));
        Assert.Equal("正在加载配置...", Label(panel));
    }

    [Fact]
    public void ServerListEqualToTheLocalOneGoesStraightToTheConfig()
    {
        shipped = Folder("shipped", "config/a.txt", "A");
        online = shipped;
        // successfiles.txt marks the copy as done, and files.txt equals the server's, so nothing
        // is copied or downloaded.
        File.WriteAllText(Path.Combine(DataPath, "successfiles.txt"), "");
        File.Copy(Path.Combine(shipped, "files.txt"), Path.Combine(DataPath, "files.txt"));
        OpenLoadingScreen();
        Assert.True(EngineHost.RunUntil(() => configEvents == 1, 10f));
        Assert.Null(Data("config/a.txt"));
    }

    [Fact]
    public void ListsWithoutATrailingNewlineFinishWhenTheirLastFileIsUpToDate()
    {
        shipped = Folder("shipped", "config/a.txt", "A");
        online = Folder("online", "config/b.txt", "B", "config/a.txt", "A");
        foreach (string folder in new[] { shipped, online })
        {
            string list = Path.Combine(folder, "files.txt");
            // Drop the final newline from each list to check that the last line is still read.
            File.WriteAllText(list, File.ReadAllText(list).TrimEnd('\n'));
        }
        Directory.CreateDirectory(Path.Combine(DataPath, "config"));
        File.WriteAllText(Path.Combine(DataPath, "config", "a.txt"), "A");
        OpenLoadingScreen();
        Assert.True(EngineHost.RunUntil(() => configEvents == 1, 10f));
        Assert.True(File.Exists(Path.Combine(DataPath, "successfiles.txt")));
        Assert.Equal("B", Data("config/b.txt"));
    }

    [Fact]
    public void DownloadErrorShowsTheErrorAndRetries()
    {
        shipped = Folder("shipped", "config/a.txt", "A");
        online = Folder("online", "config/a.txt", "A", "config/gone.txt", "G");
        File.Delete(Path.Combine(online, "config", "gone.txt"));
        LoadingPanel panel = OpenLoadingScreen();
        // The listed file is missing on the server, so the label shows the 404. Once the file
        // exists the retry downloads it.
        Assert.True(EngineHost.RunUntil(() => Label(panel).Contains("404"), 10f));
        File.WriteAllText(Path.Combine(online, "config", "gone.txt"), "G");
        Assert.True(EngineHost.RunUntil(() => configEvents == 1, 10f));
        Assert.Equal("G", Data("config/gone.txt"));
    }

    [Fact]
    public void WithoutNetworkTheOfflinePopupShows()
    {
        shipped = Folder("shipped", "config/a.txt", "A");
        online = shipped;
        // With no reachability, the popup shows its no-network message instead of an update.
        Application.internetReachability = NetworkReachability.NotReachable;
        OpenLoadingScreen();
        EngineHost.Run(2f);
        var popup = UIManager.Instance.GetUIGameObject("UIPopWindow");
        Assert.True(popup != null && popup.activeSelf);
        Assert.Equal("当前网络不可用，请检查手机设置是否打开WIFI或移动网络!",
            DisplayUtil.GetChildComponent<Text>(popup, "Content1").text);
    }
}
