// The host example: does the engine's part for the start scene and nothing more. It sets the
// device values, makes the scene's objects (GameMain with its inspector values, ShareSDK,
// AndroidManager), and runs frames.
using System;
using System.IO;
using cn.sharesdk.unity3d;
using HotfixLoader;
using UnityEngine;

public static class Player
{
    public static int Main(string[] args)
    {
        string repo = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
        string data = Path.Combine(Path.GetTempPath(), "game-data");
        float seconds = 10f;
        var openServer = EnumProjectUrl.Local;
        var operation = EnumOperatingServer.NetEase;
        var scriptLoad = default(EnumScript);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string value = args[i + 1];
            switch (args[i])
            {
                case "--data": data = Path.GetFullPath(value); break;
                case "--seconds": seconds = float.Parse(value); break;
                case "--open-server": openServer = Enum.Parse<EnumProjectUrl>(value); break;
                case "--operation": operation = Enum.Parse<EnumOperatingServer>(value); break;
                case "--script": scriptLoad = Enum.Parse<EnumScript>(value); break;
                default: Console.Error.WriteLine("unknown flag " + args[i]); return 2;
            }
        }
        Directory.CreateDirectory(data);
        Application.platform = RuntimePlatform.Android;
        Application.persistentDataPath = data;
        Application.streamingAssetsPath = Path.Combine(repo, "src", "StreamingAssets");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        EngineHost.ResourcesFolder = Path.Combine(repo, "src", "Resources");
        Screen.width = 1080;
        Screen.height = 1920;

        // The scene's objects: inspector values are in place before Awake, as when a scene loads.
        new GameObject("ShareSDK").AddComponent<ShareSDK>();
        new GameObject("AndroidManager").AddComponent<AndroidManager>();
        var go = new GameObject("GameMain");
        go.SetActive(false);
        var main = go.AddComponent<GameMain>();
        main.OpenServer = openServer;
        main.Operation = operation;
        main.ScriptLoad = scriptLoad;
        go.SetActive(true);
        EngineHost.Run(seconds);
        Console.WriteLine("ran " + Time.frameCount + " frames, " + Time.time.ToString("0.00") + " s");
        return 0;
    }
}
