/*
 * Checks asset loading and the asset caches against real files on disk. BundleTest makes a new
 * GameMain object with a CoroutineController and points LoaderManager.baseAssetURL at a per-test
 * folder under DataPath. Bundle writes one JSON-described file into that folder and calls
 * ResourceManager.init with a registry naming it. The tests then run the engine through EngineHost
 * until the loads finish. AssetTests covers effects spawned from a queued load, preloaded assets
 * found whatever the case of the id, and lookups by name or index in DataInfo, AssetsCacheManager
 * and SpriteData.
 */
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// GameMain's services with bundles made at run time in a folder served as LoaderManager.baseAssetURL.
/// </summary>
public abstract class BundleTest : GameTest
{
    /// <summary>
    /// The GameMain object that subclasses add manager components to, as the cache test does.
    /// </summary>
    protected readonly GameObject Main;
    readonly string folder;

    protected BundleTest()
    {
        Main = new GameObject("GameMain");
        Main.AddComponent<CoroutineController>();
        folder = Path.Combine(DataPath, "assets");
        Directory.CreateDirectory(folder);
        LoaderManager.baseAssetURL = "file://" + folder + "/";
    }

    // A registered file: a bundle holding one asset of that kind and id, or (kind "json") a config file.
    protected void Bundle(string id, string kind, string asset)
    {
        // For example, Bundle("hero", "prefab", "{}") writes {"assets":{"hero":{"prefab":{}}}} to
        // a file named hero, while a "json" kind writes the asset text unchanged.
        string text = kind == "json" ? asset : "{\"assets\":{\"" + id + "\":{\"" + kind + "\":" + asset + "}}}";
        File.WriteAllText(Path.Combine(folder, id), text);
        var registry = new JSONInfo("reg", "reg", 0, "reg");
        // The registry entry uses the id as both id and path, so the loader finds the file just
        // written under the base URL.
        registry.data = JsonNode.Parse("[{\"id\":\"" + id + "\",\"path\":\"" + id + "\",\"type\":\"" + kind + "\"}]");
        ResourceManager.init(registry);
    }

    /// <summary>
    /// Runs engine frames until done returns true, with a limit of 5 seconds; tests assert on the
    /// result, so a load that never finishes fails the test instead of hanging it.
    /// </summary>
    protected static bool Wait(System.Func<bool> done)
    {
        return EngineHost.RunUntil(done, 5f);
    }
}

public class AssetTests : BundleTest
{
    /// <summary>
    /// The root system lasts 0.5 s and the Sparks child lasts 1 s, and neither loops, so one
    /// instance stays alive until about 1 s, when the longer child stops.
    /// </summary>
    const string Effect = "{\"components\":[{\"type\":\"ParticleSystem\",\"fields\":{\"looping\":false,\"duration\":0.5}}]," +
        "\"children\":[{\"name\":\"Sparks\",\"components\":[{\"type\":\"ParticleSystem\",\"fields\":{\"looping\":false,\"duration\":1}}]}]}";

    [Fact]
    public void QueuedEffectsSpawnOneALoadAndGoOnceAllTheirSystemsStopped()
    {
        Bundle("fx_boom", "prefab", Effect);
        var parent = new GameObject("Stage");
        int done = 0;
        // Both plays are asked for before the bundle has loaded; only this first one passes a
        // callback, and the second places its instance at local position (1, 2, 3).
        EffectManager.PlayParticleEffect("FX_Boom", parent, false, () => done++);
        EffectManager.PlayParticleEffect("FX_Boom", parent, new Vector3(1, 2, 3));
        Assert.True(Wait(() => parent.transform.childCount == 2));
        Transform first = parent.transform.GetChild(0), second = parent.transform.GetChild(1);
        Assert.Equal(Vector3.zero, first.localPosition);
        Assert.Equal(new Vector3(1, 2, 3), second.localPosition);

        // At 0.7 s the root has stopped but Sparks still plays, so the instance is kept and no
        // callback has run; by 1.2 s both instances are gone and the single callback has run once.
        EngineHost.Run(0.7f);
        Assert.True(first != null);
        Assert.Equal(0, done);
        EngineHost.Run(0.5f);
        Assert.True(first == null && second == null);
        Assert.Equal(1, done);

        // The lower-case id reaches the already loaded asset, so the child appears at once without
        // waiting; with true the instance is kept, and done going from 1 to above 2 within 1.2 s
        // shows the callback ran at least twice more.
        EffectManager.PlayParticleEffect("fx_boom", parent, true, () => done++);
        Assert.Equal(1, parent.transform.childCount);
        EngineHost.Run(1.2f);
        Transform kept = parent.transform.GetChild(0);
        Assert.True(done > 2);
        EffectManager.PlayEffect(kept);
        Assert.True(kept.GetComponent<ParticleSystem>().isPlaying && kept.GetChild(0).GetComponent<ParticleSystem>().isPlaying);
        EffectManager.StopEffect(kept);
        Assert.True(kept.GetChild(0).GetComponent<ParticleSystem>().isStopped);
    }

    [Fact]
    public void PreloadedAssetsAreFoundByLowerCaseId()
    {
        Bundle("hero", "prefab", "{}");
        Singleton<AssetBundlePreLoad>.Instance.AssetBundleLoad("Hero");
        Assert.True(Wait(() => Singleton<AssetBundlePreLoad>.Instance.isGameObject("HERO")));
        Assert.Equal("hero", Singleton<AssetBundlePreLoad>.Instance.GetGameObject("Hero").name);
        Assert.Null(Singleton<AssetBundlePreLoad>.Instance.GetGameObject("villain"));

        EffectManager.PlayParticleEffect("Hero", new GameObject("Stage"));
        // A new EffectManager finds the asset loaded by the static PlayParticleEffect call, by an
        // upper-case id.
        Assert.Equal("hero", new EffectManager().GetGameObject("HERO").name);
    }

    [Fact]
    public void CachesFindAssetsByNameAndIndex()
    {
        var cloud = new Material((Shader)null) { name = "cloud" };
        // Index 0 holds null: the lookup by name passes over it without failing, and index 1
        // returns the same object.
        var info = new DataInfo { objs = new Object[] { null, cloud } };
        Assert.Same(cloud, info.GetObj("cloud"));
        Assert.Null(info.GetObj("rain"));
        Assert.Same(cloud, info.GetObj(1));

        var cache = new AssetCache();
        var manager = Main.AddComponent<AssetsCacheManager>();
        manager.scriptableInfos = new[] { new ScriptableInfo { name = "items", scriptableObject = cache } };
        Assert.Same(cache, manager.GetScriptableObject("items"));
        Assert.Null(manager.GetScriptableObject("skills"));

        var sprites = Main.AddComponent<SpriteData>();
        Sprite coin = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
        coin.name = "coin";
        sprites.SetSP = new[] { coin };
        Assert.Same(coin, sprites.GetSprite("coin"));
        Assert.Null(sprites.GetSprite("gem"));
    }
}
