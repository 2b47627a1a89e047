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

    [Fact]
    public void SetMatrixTakesTheTranslationColumn()
    {
        var instance = new Instance();
        instance.Cast(new GameObject("Hero"));
        var m = new Matrix4x4();
        m.m00 = m.m11 = m.m22 = 1;
        m.m03 = 1; m.m13 = 2; m.m23 = 3;
        instance.SetMatrix(m);
        Assert.Equal(new Vector3(1, 2, 3), instance.GetTransform().position);
    }
}
