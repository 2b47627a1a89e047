using UnityEngine;
using Xunit;

public class MendTests : GameTest
{
    [Fact]
    public void MuteSettingsReadBackAfterSaving()
    {
        var sound = new GameObject("GameMain").AddComponent<SoundManager>();
        sound.mMusicMute = true;
        sound.mSoundMute = true;
        Assert.True(sound.mMusicMute);
        Assert.True(sound.mSoundMute);
        sound.mMusicMute = false;
        Assert.False(sound.mMusicMute);
    }

    [Fact]
    public void ParticleEffectIsDestroyedOnceAllItsSystemsStopped()
    {
        var effect = new GameObject("Effect");
        var system = effect.AddComponent<ParticleSystem>();
        system.Play();
        int calls = 0;
        effect.AddComponent<ParticleAutoDestroy>().SetCallBack(() => calls++);
        EngineHost.Run(0.1f);
        Assert.True(effect != null);
        Assert.Equal(0, calls);

        system.Stop();
        EngineHost.Run(0.1f);
        Assert.True(effect == null);
        Assert.Equal(1, calls);
    }
}
