/*
 * SoundManager tests on the shared Main object. Bundle writes a clip bundle with the given length,
 * and Wait steps the engine until a condition holds. Background music plays through
 * mSceneAudioSource, and one-shot sounds load once, then come from a per-name template and a cache
 * of inactive players. Missing clips, a full cache and ClearAll are checked, along with mute flags
 * that persist across SoundManager instances.
 */
using UnityEngine;
using Xunit;

public class SoundTests : BundleTest
{
    readonly SoundManager sound;

    public SoundTests()
    {
        sound = Main.AddComponent<SoundManager>();
    }

    [Fact]
    public void MusicLoadsPlaysRestartsSwitchesAndStops()
    {
        Bundle("bgm_a", "clip", "{\"length\":1}");
        Bundle("bgm_b", "clip", "{\"length\":2}");
        AudioSource music = sound.mSceneAudioSource;
        sound.PlayMusic("bgm_a");
        // Music starts once its bundle loads, and after 1.05 s a clip of length 1 is still
        // playing.
        Assert.True(Wait(() => music.isPlaying));
        EngineHost.Run(1.05f);
        Assert.True(music.isPlaying);

        sound.PlayMusic("bgm_b");
        // Switching to another name stops the current music at once, and the new clip plays once
        // its bundle has loaded.
        Assert.False(music.isPlaying);
        Assert.True(Wait(() => music.isPlaying));
        Assert.Equal(2f, music.clip.length);
        // Asking again for the music already set stops it and restarts it on the next frame.
        sound.PlayMusic("bgm_b");
        Assert.False(music.isPlaying);
        EngineHost.Step();
        Assert.True(music.isPlaying);

        sound.MusicOnOff(true);
        Assert.True(music.mute);
        // An empty name stops the music.
        sound.PlayMusic("");
        EngineHost.Run(0.5f);
        Assert.False(music.isPlaying);

        Bundle("bgm_c", "clip", "{\"length\":3}");
        // Clip names match regardless of case: "BGM_C", "Bgm_C" and "bgm_c" all reach the same
        // clip.
        sound.AssetBundleLoad("BGM_C");
        Assert.True(Wait(() => sound.GetAudioClip("Bgm_C") != null));
        sound.PlayMusic("bgm_c");
        EngineHost.Step();
        Assert.True(music.isPlaying);
        Assert.Equal(3f, music.clip.length);
    }

    [Fact]
    public void SoundLoadsLaterThenComesFromItsTemplateAndTheCache()
    {
        Bundle("hit", "clip", "{\"length\":0.5}");
        // The clip is not loaded yet, so the sound appears as an object named after it once
        // loading ends, and it is playing then.
        sound.PlaySound("hit");
        Assert.True(Wait(() => GameObject.Find("hit") != null));
        GameObject loaded = GameObject.Find("hit");
        Assert.True(loaded.GetComponent<AudioSource>().isPlaying);
        EngineHost.Step();
        Assert.True(loaded != null);

        sound.Volume = 0.4f;
        // Now that a template exists, a real object is cloned at the given position. PlayAudio
        // applies the manager's Volume to it.
        SoundInfo second = sound.CreateSoundInfo("hit", new Vector3(1, 2, 3));
        GameObject clone = second.InstanceObject;
        Assert.False(second.UsingFakeGameObject);
        Assert.Equal(new Vector3(1, 2, 3), clone.transform.position);
        second.PlayAudio();
        Assert.Equal(0.4f, clone.GetComponent<AudioSource>().volume);
        // With -1 the object stays active for the clip's 0.5 s length. It is then deactivated
        // under MusicPlayers and handed out again for the next request.
        sound.GiveBackAudioInfo(second, -1);
        EngineHost.Run(0.55f);
        Assert.True(clone.activeSelf);
        EngineHost.Run(0.1f);
        Assert.False(clone.activeSelf);
        Assert.Equal("MusicPlayers", clone.transform.parent.name);
        Assert.Same(clone, sound.CreateSoundInfo("hit", Vector3.zero).InstanceObject);
    }

    [Fact]
    public void StandInsAndWhatAFullCacheRefusesAreDestroyedOneAFrameAndClearAllEmptiesAll()
    {
        Bundle("tick", "clip", "{\"length\":0.1}");
        bool loaded = false;
        LoaderManager.instance().load("tick", info => loaded = true, 1);
        Assert.True(Wait(() => loaded));
        GameObject cached = null;
        // Fill the cache with 256 objects, each of them accepted.
        for (int i = 0; i < 256; i++)
        {
            cached = new GameObject("old");
            cached.AddComponent<AudioSource>();
            Assert.True(sound.AddAudioCachePool(cached));
        }

        // An unknown name logs a message and gets a placeholder object with UsingFakeGameObject
        // true and a 30 s Duration.
        SoundInfo[] infos = { sound.CreateSoundInfo("tick", Vector3.zero), sound.CreateSoundInfo("missing", Vector3.zero), sound.CreateSoundInfo("missing", Vector3.zero) };
        Assert.True(Logged("资源为空"));
        Assert.Equal(new[] { false, true, true }, System.Array.ConvertAll(infos, info => info.UsingFakeGameObject));
        Assert.Equal(new[] { 0.1f, 30f, 30f }, System.Array.ConvertAll(infos, info => info.Duration));
        GameObject[] objects = System.Array.ConvertAll(infos, info => info.InstanceObject);
        foreach (SoundInfo info in infos)
        {
            sound.GiveBackAudioInfo(info, 0.2f);
        }
        // Once the first of the three returned objects is destroyed, one more goes each frame: 2
        // left, then 1, then 0.
        Assert.True(Wait(() => System.Array.Exists(objects, go => go == null)));
        for (int alive = 2; alive >= 0; alive--)
        {
            Assert.Equal(alive, System.Array.FindAll(objects, go => go != null).Length);
            EngineHost.Step();
        }

        // ClearAll destroys the cached players by the next frame and empties the template table.
        sound.ClearAll();
        EngineHost.Step();
        Assert.True(cached == null);
        Assert.Empty(sound.AudioTemplateDic);
    }

    [Fact]
    public void MuteSettingsPersistAndReachPlayingSoundsAndVolumeNewOnes()
    {
        // The music mute reaches mSceneAudioSource at once, and both flags are read back by a new
        // SoundManager.
        sound.mMusicMute = true;
        Assert.True(sound.mSceneAudioSource.mute);
        sound.mSoundMute = true;
        var next = new GameObject("Next").AddComponent<SoundManager>();
        Assert.True(next.mMusicMute && next.mSoundMute);
        sound.mMusicMute = false;
        Assert.False(next.mMusicMute);

        sound.Volume = 0.3f;
        SoundInfo later = sound.CreateSoundInfo("missing", Vector3.zero);
        Assert.Equal(0.3f, later.mAudioSource.volume);
        // With a 1 s delay the sound keeps playing. It is unmuted right after being given back and
        // picks up the sound mute a frame later, and clearing the flag unmutes it at once.
        sound.GiveBackAudioInfo(later, 1f);
        Assert.False(later.Mute);
        EngineHost.Step();
        Assert.True(later.Mute);
        sound.mSoundMute = false;
        Assert.False(later.Mute);
    }
}
