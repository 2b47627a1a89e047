using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine and the game keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine: no scene objects, time 0, an empty data folder, and the
/// repository's Resources and StreamingAssets, as the player sets them.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected static readonly string Repo = FindRepo();
    protected readonly string TestRoot, DataPath;

    protected GameTest()
    {
        EngineHost.Reset();
        // The game's static state outlives a start; a new start begins without the old one's.
        var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
        ((System.Collections.IDictionary)typeof(Dispatcher).GetField("listeners", flags).GetValue(null)).Clear();
        typeof(LoaderManager).GetField("mInstance", flags).SetValue(null, null);
        ResourceManager.Init();
        UIManager.Instance.loadtype = EnumLoadType.L_Resources;
        LuaManager.Instance = null;
        TestRoot = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        DataPath = Path.Combine(TestRoot, "data");
        Directory.CreateDirectory(DataPath);
        Application.platform = RuntimePlatform.Android;
        Application.persistentDataPath = DataPath;
        Application.streamingAssetsPath = Path.Combine(Repo, "src", "StreamingAssets");
        EngineHost.ResourcesFolder = Path.Combine(Repo, "src", "Resources");
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(TestRoot, true); } catch (IOException) { }
    }

    /// <summary>GameMain's services as its Awake attaches them, on a "GameMain" object.</summary>
    protected static GameObject StartServices()
    {
        Loom.Initialize();
        var main = new GameObject("GameMain");
        main.AddComponent<CoroutineController>();
        main.AddComponent<SocketEventHandle>();
        main.AddComponent<HttpEventHandle>();
        GameController.Init();
        return main;
    }

    /// <summary>Writes lua/&lt;name&gt;.lua pairs, then starts Lua on "GameMain" as GameMain does.</summary>
    protected LuaManager StartLua(params string[] files)
    {
        for (int i = 0; i < files.Length; i += 2)
        {
            string path = Path.Combine(DataPath, "lua", files[i] + ".lua");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, files[i + 1]);
        }
        GameObject main = GameObject.Find("GameMain") ?? new GameObject("GameMain");
        main.AddComponent<LuaManager>().SetEnumScript(HotfixLoader.EnumScript.Download);
        LuaManager.Instance.Init();
        return LuaManager.Instance;
    }

    protected static T Lua<T>(string path)
    {
        return LuaManager.Instance.GetLuaVariable<T>(path);
    }

    protected static bool Logged(string text)
    {
        return Debug.Logged.Exists(line => line.Contains(text));
    }

    static string FindRepo()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.slnx")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        return dir;
    }
}
