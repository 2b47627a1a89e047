/*
 * Wraps a GameObject carrying an AudioSource and keeps its playback state: name, loop, delay,
 * clamped volume, duration and a playing flag. A placeholder object can stand in while the real
 * clip loads. When loading finishes, OnLoadGameObjectComplete puts the AudioClip on the current
 * AudioSource. It then either hands the object to SoundManager's cache pool or keeps it as the
 * instance, rebuilding the audio and replaying if PlayAudio was called and not stopped. Clear
 * resets all state and runs from both the constructor and Reset.
 */
using UnityEngine;

public class SoundInfo : Instance, IPooledObjSupporter, System.IDisposable
{
    public SoundInfo()
    {
        Clear();
    }

    public override void Cast(GameObject go, bool destroyOldObject = true)
    {
        base.Cast(go, destroyOldObject);

        // Every cast object is kept across scene loads, so sounds survive level changes.
        Object.DontDestroyOnLoad(go);
    }

    public void Clear()
    {
        Name = string.Empty;
        Duration = 0;
        StartDate = 0;
        mAudioSource = null;
        mIsPlaying = false;
        mIsUsingFakeObject = false;
        mLoop = false;
        mDelay = 0;
        mAudioVolume = 1.0f;
    }

    /// <summary>
    /// Instantiates a copy of the bundle's main asset. A copy without an AudioSource is destroyed.
    /// If SoundManager accepts this info, the copy goes to the cache pool and is destroyed when the
    /// pool refuses it.
    /// </summary>
    public void AddCacheAduio(ResourceInfo info)
    {
        var assetBundleInfo = info as AssetBundleInfo;

        var go = assetBundleInfo.assetBundle.mainAsset as GameObject;
        var inst = Object.Instantiate(go);

        inst.name = info.id + "";

        if (inst != null)
        {
            if (inst.GetComponent<AudioSource>() == null)
            {
                Object.Destroy(inst); // 如果不是声音
                return;
            }

            if (SoundManager.Instance.CheckInfoStatus(this))
            {
                if (!SoundManager.Instance.AddAudioCachePool(inst))
                {
                    Object.Destroy(inst);
                }
            }
        }
    }

    /// <summary>
    /// Loads the clip named by info.id from the bundle onto the existing mAudioSource, so
    /// CreateAudio must already have set that source.
    /// </summary>
    public void OnLoadGameObjectComplete(ResourceInfo info)
    {
        var assetBundleInfo = info as AssetBundleInfo;
        var clip = assetBundleInfo.assetBundle.LoadAsset(info.id) as AudioClip;
        var inst = mAudioSource.gameObject;

        mAudioSource.clip = clip;

        inst.name = info.id + "";
        mName = inst.name;

        // 替换原始GameObject

        if (inst != null)
        {
            if (inst.GetComponent<AudioSource>() == null)
            {
                Object.Destroy(inst); // 如果不是声音
                return;
            }

            if (SoundManager.Instance.CheckInfoStatus(this))
            {
                if (!SoundManager.Instance.AddAudioCachePool(inst))
                {
                    Object.Destroy(inst);
                }
            }
            else
            {
                // The loaded object replaces the current instance object, usually a placeholder;
                // the old one is destroyed only after the new one is kept across scene loads.
                // inst is the placeholder itself (it got the clip above): it is not destroyed.
                var oObject = ReplaceInstanceObject(inst);
                Object.DontDestroyOnLoad(inst);

                if (oObject != null && oObject != inst)
                {
                    Object.Destroy(oObject);
                }

                // Re-reads the AudioSource and recomputes Duration from the loaded clip; this runs
                // while the fake flag is still set.
                CreateAudio();
                mIsUsingFakeObject = false;

                // Replays with the stored loop and delay, so a play request made while the
                // placeholder was active still takes effect.
                if (IsPlaying())
                {
                    PlayAudio(mLoop, mDelay);
                }
            }
        }
    }

    public void CreateAudio()
    {
        if (InstanceObject != null)
        {
            mAudioSource = InstanceObject.GetComponent<AudioSource>();
            InstanceObject.SetActive(true);

            // A 2.5 s clip gives Duration 2.5. With no clip, a fake object with Duration 0 gets
            // 30, and a real object with nonzero Duration is reset to 0.
            if (mAudioSource != null && mAudioSource.clip != null)
            {
                Duration = mAudioSource.clip.length;
            }
            else if (Duration != 0 && !mIsUsingFakeObject)
                Duration = 0;
            else if (Duration == 0)
                if (mIsUsingFakeObject)
                    Duration = 30; // 如果是临时对象，默认时间设置为30s
                else
                    Duration = 0; // 否则如果为0，不用默认设置时间，以表示声音会永久存在
        }
    }

    public override void Dispose()
    {
    }


    public void Follow(Transform parent)
    {
        if (InstanceObject != null)
        {
            InstanceObject.transform.parent = parent;
            InstanceObject.transform.localPosition = Vector3.zero;
        }
    }


    /// <summary>
    /// localPosition is zeroed first, then the world position is set, so the object ends at the
    /// given world point while parented.
    /// </summary>
    public void Follow(Transform parent, Vector3 position)
    {
        if (InstanceObject != null)
        {
            InstanceObject.transform.parent = parent;
            InstanceObject.transform.localPosition = Vector3.zero;
            InstanceObject.transform.position = position;
        }
    }

    public bool IsPlaying()
    {
        return mIsPlaying;
    }

    /// <summary>
    /// State is stored before the source check, so a call made before the clip loads is remembered
    /// and replayed by OnLoadGameObjectComplete.
    /// </summary>
    public void PlayAudio(bool isLoop = false, float delay = 0.0f)
    {
        mIsPlaying = true;
        mLoop = isLoop;
        mDelay = delay;

        if (mAudioSource != null && mAudioSource.clip != null)
        {
            if (isLoop) mAudioSource.loop = true;
            else mAudioSource.loop = false;

            mAudioSource.volume = mAudioVolume;

            if (delay <= 0)
                mAudioSource.Play();
            else
                mAudioSource.PlayDelayed(delay);
        }
    }

    public override void Reset()
    {
        Clear();
    }

    public void StopAudio()
    {
        // The flag is cleared even without a source, so a pending load will not start playback.
        mIsPlaying = false;

        if (mAudioSource != null)
        {
            mAudioSource.Stop();
        }
    }

    public override GameObject UnCast()
    {
        return base.UnCast();
    }

    public void UnFollow(bool keepPos = true)
    {
        if (InstanceObject != null)
        {
            InstanceObject.transform.parent = null;

            // With keepPos false, the object moves to the world origin after detaching.
            if (!keepPos)
                InstanceObject.transform.position = Vector3.zero;
        }
    }

    public float AudioVolume
    {
        set
        {
            var vol = value;

            // Clamps to the range 0 to 1, so 1.5 becomes 1.0 and -0.2 becomes 0.
            if (vol < 0.0f)
                vol = 0.0f;

            if (vol > 1.0f)
                vol = 1.0f;

            mAudioVolume = vol;

            if (mAudioSource != null)
                mAudioSource.volume = mAudioVolume;
        }
        get { return mAudioVolume; }
    }

    public bool Mute
    {
        // Reads and writes mAudioSource directly, so it needs a source set first.
        set { mAudioSource.mute = value; }
        get { return mAudioSource.mute; }
    }

    public float Delay
    {
        get { return mDelay; }
    }

    public bool Loop
    {
        get { return mLoop; }
    }

    public string Name
    {
        set { mName = value; }
        get { return mName; }
    }

    public bool UsingFakeGameObject
    {
        set { mIsUsingFakeObject = value; }
        get { return mIsUsingFakeObject; }
    }

    /// <summary>
    /// The constructor's Clear call replaces this value with 1.0, so a new instance starts at full
    /// volume.
    /// </summary>
    private float mAudioVolume = 10;
    /// <summary>
    /// A value of 0 means the sound has no set end.
    /// </summary>
    public float Duration;
    public AudioSource mAudioSource;
    private float mDelay;
    private bool mIsPlaying;
    private bool mIsUsingFakeObject;
    private bool mLoop;
    private string mName;

    public float StartDate;
}
