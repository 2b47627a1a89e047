/*
 * Plays background music on one persistent AudioSource and manages pooled sound-effect objects. An
 * effect's object comes from a name-keyed cache pool. Failing that, it is cloned from a stored
 * template, and failing that, an asset-bundle load builds the template. If none of these yields an
 * object, a placeholder with a bare AudioSource is used. Callers hand each SoundInfo back through
 * GiveBackAudioInfo, which queues it in SoundList with a removal time. Update then quiets each
 * expired object, caches or destroys it, and returns the pooled records. Music moves through
 * AudioStatus: PlayMusic sets Loading, a loaded clip copy sets Ready, and Update swaps it in and
 * sets Playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static SoundManager Instance;

    /// <summary>
    /// Only Loading, Ready and Playing make Update act on music; Init and Null leave the music
    /// source alone, and Unknown is never assigned here.
    /// </summary>
    private enum AudioStatus
    {
        Init,
        Null,
        Loading,
        Ready,
        Playing,
        Unknown,
    }

    /// <summary>
    /// Scratch vector that QuietGameObject reuses for local position and scale.
    /// </summary>
    private Vector3 vect3 = Vector3.zero;
    private ObjectCachePool audioCachePool = null;
    /// <summary>
    /// Wired in Init to ReleaseAudioObj, so objects handed to the release callback wait in
    /// AudioStack for destruction.
    /// </summary>
    private ObjectCachePool.CacheReleaser audioReleaser = null;
    private Transform MusicPlayers = null;
    /// <summary>
    /// Objects awaiting destruction; Update destroys at most one per frame, ClearAll drains all of
    /// them at once.
    /// </summary>
    private Stack<GameObject> AudioStack = new Stack<GameObject>();
    /// <summary>
    /// Each entry pairs a given-back SoundInfo with the absolute Time.time at which it is
    /// reclaimed; GiveBackAudioInfo keeps at most one entry per SoundInfo.
    /// </summary>
    private List<SoundRemove> SoundList = new List<SoundRemove>();
    public AudioSource mSceneAudioSource = null;
    /// <summary>
    /// Name last passed to PlayMusic; a repeat of the same name only stops the source and returns.
    /// </summary>
    private string CurrentMusicName = string.Empty;
    private ObjectPool_ZH SoundInfoPool = null;
    private ObjectPool_ZH SoundRemovePool = null;

    /// <summary>
    /// Keyed by object name, which is the asset id; templates sit inactive under MusicPlayers and
    /// are only ever cloned, never handed out.
    /// </summary>
    public Dictionary<string, GameObject> AudioTemplateDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// Filled by onLoaderCompleteHandler under info.id and read by GetAudioClip with the
    /// lower-cased name.
    /// </summary>
    private Dictionary<string, AudioClip> AssetInfoDic = new Dictionary<string, AudioClip>();


    private SoundManager.AudioStatus audioStatus = SoundManager.AudioStatus.Init;
    /// <summary>
    /// Copy of the next music clip staged by PlayMusic or InstantiateAudio; Update moves it onto
    /// the source and clears this field.
    /// </summary>
    private AudioClip mAudioClip = null;


    void Awake()
    {
        Instance = this;
        Init();
    }

    /// <summary>
    /// Must run before the other members, which use the pools and mSceneAudioSource without null
    /// checks; Awake calls it.
    /// </summary>
    public void Init()
    {
        audioReleaser = new ObjectCachePool.CacheReleaser();
        audioReleaser.RegisterRelease(this.ReleaseAudioObj);

        audioCachePool = new ObjectCachePool(audioReleaser, 128, 256);

        GameObject obj = new GameObject("MusicPlayers");
        // Everything parented here survives scene loads, including the music source and every
        // object QuietGameObject parks under it.
        GameObject.DontDestroyOnLoad(obj);
        MusicPlayers = obj.transform;
        MusicPlayers.position = Vector3.zero;
        MusicPlayers.localScale = Vector3.one;
        MusicPlayers.rotation = Quaternion.identity;

        obj = new GameObject("Scene Music");
        obj.transform.SetParent(MusicPlayers);
        obj.transform.localPosition = Vector3.zero;

        mSceneAudioSource = obj.AddComponent<AudioSource>();
        mSceneAudioSource.loop = false;
        mSceneAudioSource.volume = 0.7f;

        SoundInfoPool = new ObjectPool_ZH();
        SoundInfoPool.Initialize(typeof(SoundInfo), null, 10, 20);
        SoundRemovePool = new ObjectPool_ZH();
        SoundRemovePool.Initialize(typeof(SoundRemove), null, 10, 20);
    }

    /// <summary>
    /// Non-GameObject values are ignored; destruction is deferred to Update rather than done inside
    /// the pool's callback.
    /// </summary>
    private void ReleaseAudioObj(object obj)
    {
        GameObject gameObj = obj as GameObject;
        if (gameObj != null)
        {
            AudioStack.Push(gameObj);
        }
    }

    /// <summary>
    /// Each frame does three passes in order: reclaim expired sound entries, destroy one pending
    /// object, then advance the music state.
    /// </summary>
    public void Update()
    {
        float currentTime = Time.time;

        // Walks backwards so RemoveAt(i) never shifts an entry that has not been visited yet.
        for (int i = SoundList.Count - 1; i >= 0; --i)
        {
            SoundRemove soundRemove = SoundList[i];

            if (soundRemove.soundInfo.mAudioSource != null)
            {
                // Re-applies the stored sound-mute preference every frame, so sounds queued after
                // the toggle still follow it.
                soundRemove.soundInfo.Mute = mSoundMute;
            }

            if (soundRemove == null)
            {
                SoundList.RemoveAt(i);
            }
            else if (soundRemove.RemoveTime <= currentTime)
            {
                // Example: given back at Time.time 10 with a 2 second delay, the entry is
                // reclaimed on the first frame where the time reaches 12.
                SoundList.RemoveAt(i);

                SoundInfo info = soundRemove.soundInfo;
                if (info != null)
                {
                    // Placeholder objects are never cached and go straight to destruction; real
                    // objects are cached under their name and destroyed only if the cache refuses
                    // them.
                    bool isFakeObj = info.UsingFakeGameObject;
                    GameObject obj = info.UnCast();
                    if (obj != null)
                    {
                        QuietGameObject(ref obj);
                        if (isFakeObj)
                        {
                            AudioStack.Push(obj);
                        }
                        else if (!audioCachePool.AddCache(obj.name, obj))
                        {
                            AudioStack.Push(obj);
                        }
                    }

                    // Both pools identify rented objects by GetHashCode, so the same instances
                    // must be returned.
                    SoundInfoPool.GiveBackObject(info.GetHashCode());
                }
                SoundRemovePool.GiveBackObject(soundRemove.GetHashCode());
            }
        }

        if (0 < AudioStack.Count)
        {
            GameObject obj = AudioStack.Pop();
            if (obj != null)
                GameObject.Destroy(obj);
        }


        if (mSceneAudioSource != null)
        {
            // While a new track loads, the source is stopped every frame so the old clip stays
            // silent.
            if (audioStatus == SoundManager.AudioStatus.Loading)
            {
                if (mSceneAudioSource != null && mSceneAudioSource.clip != null)
                    mSceneAudioSource.Stop();
            }
            else if (audioStatus == SoundManager.AudioStatus.Playing)
            {
                // The source is not looping, so this restart each time a clip ends makes the track
                // repeat.
                if (!mSceneAudioSource.isPlaying)
                    PlaySceneMusic();
            }
            else if (audioStatus == SoundManager.AudioStatus.Ready)
            {
                // Swaps only once a staged copy exists; Ready with no clip waits.
                if (mAudioClip != null)
                {
                    audioStatus = SoundManager.AudioStatus.Playing;
                    // The previous track's copy is released before the new one takes its place.
                    if (mSceneAudioSource.clip != null)
                        Destroy(mSceneAudioSource.clip);
                    mSceneAudioSource.clip = mAudioClip;
                    mAudioClip = null;
                    PlaySceneMusic();
                }
            }
            else if (audioStatus == SoundManager.AudioStatus.Init)
            {
                return;
            }
        }
    }

    private void PlaySceneMusic()
    {
        if (mSceneAudioSource != null && mSceneAudioSource.clip != null)
        {
            mSceneAudioSource.Play();
        }
    }

    /// <summary>
    /// Stopping comes first, so a repeated name restarts the track: the status is still Playing and
    /// Update plays it from the start next frame. A null or empty name sets Null, which leaves the
    /// music silent. Otherwise the status becomes Loading. A clip already in AssetInfoDic is copied
    /// and staged at once; if none is found, a bundle load is started and InstantiateAudio stages
    /// the copy when it completes. If no resource info exists, the status stays Loading.
    /// </summary>
    public void PlayMusic(string name)
    {
        if (mSceneAudioSource != null)
            mSceneAudioSource.Stop();

        if (CurrentMusicName == name)
        {
            return;
        }

        // The name is stored before validation; a failed lookup clears it, so a retry with the
        // same name asks again.
        CurrentMusicName = name;

        if (name == null || name == string.Empty)
        {
            audioStatus = SoundManager.AudioStatus.Null;
            return;
        }

        audioStatus = SoundManager.AudioStatus.Loading;
        ResourceInfo resourceInfo = ResourceManager.getInfoById(name);
        if (resourceInfo == null)
        {
            LogUtil.error("背景音乐为空");
            CurrentMusicName = string.Empty;
            return;
        }

        if (GetAudioClip(name) != null)
        {
            // A copy is staged because Update destroys the outgoing clip; the cached asset in
            // AssetInfoDic stays intact.
            AudioClip resource = GetAudioClip(name);
            if (resource != null && mSceneAudioSource != null)
            {
                AudioClip audioClip = Instantiate(resource);
                audioStatus = SoundManager.AudioStatus.Ready;
                mAudioClip = audioClip;
            }
        }
        else
        {
            LoaderManager.instance().load(resourceInfo.id, new System.Action<ResourceInfo>(InstantiateAudio), 1);
        }
    }

    /// <summary>
    /// Lower-cases the name, so "Town_BGM" is looked up as "town_bgm"; returns null when absent,
    /// and a null name throws in ToLower.
    /// </summary>
    public AudioClip GetAudioClip(string name)
    {
        AudioClip audioClip = null;
        string id = name.ToLower();
        if (AssetInfoDic.TryGetValue(id, out audioClip))
        {
            return audioClip;
        }
        return audioClip;
    }

    /// <summary>
    /// Preloads a clip into AssetInfoDic so a later PlayMusic can stage it without waiting for a
    /// load.
    /// </summary>
    public void AssetBundleLoad(string name)
    {
        string id = name.ToLower();
        ResourceInfo resourceInfo = ResourceManager.getInfoById(id);

        if (resourceInfo != null)
        {
            LoaderManager.instance().loadInfo(resourceInfo, new System.Action<ResourceInfo>(onLoaderCompleteHandler), null, 1);
        }
        else
        {
            LogUtil.debug("资源为空!!");
        }
    }

    /// <summary>
    /// Non-bundle results are ignored; only the first clip found for an id is kept.
    /// </summary>
    public void onLoaderCompleteHandler(ResourceInfo info)
    {
        AssetBundleInfo assetBundleInfo = info as AssetBundleInfo;
        if (assetBundleInfo != null)
        {
            AudioClip audioClip = assetBundleInfo.assetBundle.LoadAsset<AudioClip>(info.id);
            if (GetAudioClip(info.id) == null)
                AssetInfoDic.Add(info.id, audioClip);
        }
    }

    /// <summary>
    /// Completion handler for PlayMusic's load; it stages an instantiated copy exactly as the
    /// cached path does.
    /// </summary>
    private void InstantiateAudio(ResourceInfo _info)
    {
        AssetBundleInfo assetBundleInfo = _info as AssetBundleInfo;
        if (assetBundleInfo != null)
        {
            AudioClip resource = assetBundleInfo.assetBundle.LoadAsset<AudioClip>(assetBundleInfo.id);
            if (resource != null && mSceneAudioSource != null)
            {
                AudioClip audioClip = Instantiate(resource);
                audioStatus = SoundManager.AudioStatus.Ready;
                mAudioClip = audioClip;
            }
        }
    }

    /// <summary>
    /// Schedules the info to be reclaimed removeDelay seconds from now. A delay of -1 means the
    /// sound's full length: Duration 1.5 and Delay 0.2 given back at Time.time 10 give a removal
    /// time of 11.8.
    /// </summary>
    public void GiveBackAudioInfo(SoundInfo info, float removeDelay = 0)
    {
        if (info != null)
        {
            if (removeDelay == -1)
            {
                removeDelay = info.Duration + info.Delay + 0.1f;
            }

            float removeTime = Time.time + removeDelay;

            //如果此info正在移除列表里,则只更新移除时间为最新的
            for (int i = 0; i < SoundList.Count; ++i)
            {
                if (SoundList[i].soundInfo == info)
                {
                    SoundList[i].RemoveTime = removeTime;
                    return;
                }
            }

            // If no record can be rented, the object is reclaimed immediately and the delay is
            // ignored.
            SoundRemove remove = SoundRemovePool.RentObject() as SoundRemove;
            if (remove != null)
            {
                remove.soundInfo = info;
                remove.RemoveTime = removeTime;
                SoundList.Add(remove);
            }
            else
            {
                bool isFakeObj = info.UsingFakeGameObject;
                GameObject obj = info.UnCast();
                if (obj != null)
                {
                    if (isFakeObj)
                    {
                        AudioStack.Push(obj);
                    }
                    else
                    {
                        QuietGameObject(ref obj);
                        if (!audioCachePool.AddCache(obj.name, obj))
                        {
                            AudioStack.Push(obj);
                        }
                    }
                }
                SoundInfoPool.GiveBackObject(info.GetHashCode());
            }
        }
    }

    /// <summary>
    /// 背景音乐开关
    /// </summary>
    public bool mMusicMute
    {
        // Any stored value other than "true" counts as unmuted, including the empty string
        // PlayerPrefs returns for a missing key.
        get
        {
            string isMute = PlayerPrefs.GetString("MusicMute");
            if (isMute == string.Empty || isMute == "false")
            {
                return false;
            }
            if (isMute == "true")
            {
                return true;
            }
            return false;
        }
        set
        {
            // Applied to the source first, then persisted.
            MusicOnOff(value);
            // Stored lower case ("true"/"false"), the form the getter above reads.
            PlayerPrefs.SetString("MusicMute", value.ToString().ToLower());
        }
    }

    /// <summary>
    /// 音效开关
    /// </summary>
    public bool mSoundMute
    {
        get
        {
            string isMute = PlayerPrefs.GetString("SoundMute");
            if (isMute == string.Empty || isMute == "false")
            {
                return false;
            }
            if (isMute == "true")
            {
                return true;
            }
            return false;
        }
        set
        {
            // Reaches only sounds already in SoundList; Update re-applies the stored value to that
            // list each frame.
            SoundOnOff(value);
            PlayerPrefs.SetString("SoundMute", value.ToString().ToLower());
        }
    }

    /// <summary>
    /// Mute leaves the source playing, so isPlaying stays true and Update does not restart
    /// anything.
    /// </summary>
    public void MusicOnOff(bool mute)
    {
        mSceneAudioSource.mute = mute;
    }

    public void SoundOnOff(bool mute)
    {
        foreach (SoundRemove soundRemove in SoundList)
        {
            if (soundRemove.soundInfo.mAudioSource != null)
            {
                soundRemove.soundInfo.Mute = mute;
            }
        }
    }


    /// <summary>
    /// Applied to each new SoundInfo and each new template; changing it does not touch existing
    /// sounds or the scene music source.
    /// </summary>
    private float volume = 0.7f;
    public float Volume
    {
        get
        {
            return volume;
        }
        set
        {
            volume = value;
        }
    }

    /// <summary>
    /// Plays at the origin and gives the info straight back with -1, so the object is reclaimed
    /// after the sound's own length.
    /// </summary>
    public void PlaySound(string name)
    {
        SoundInfo info = null;
        info = CreateSoundInfo(name, Vector3.zero);
        if (info != null)
        {
            info.PlayAudio(false);
            GiveBackAudioInfo(info, -1);
        }
    }

    /// <summary>
    /// Returns null for an empty name or when the info pool yields nothing. When the bundle is not
    /// loaded yet, LoadResource starts the load and returns null, so this call falls back to a
    /// placeholder object. The template built on completion then serves later calls.
    /// </summary>
    public SoundInfo CreateSoundInfo(string name, Vector3 pos, int audioWeight = 10)
    {
        if (name == null || name == string.Empty)
        {
            LogUtil.error("声音文件不存在");
            return null;
        }

        AddWeightKey(name, audioWeight);
        SoundInfo info = SoundInfoPool.RentObject() as SoundInfo;
        if (info != null)
        {
            info.Name = name;
            GameObject obj = audioCachePool.TryHitCache(name) as GameObject;
            if (obj == null)
            {
                //1.从模板克隆
                obj = CloneAudioTemplate(name);
                //2.模板里是空的，从本地加载资源
                if (obj == null)
                {
                    obj = LoadResource(name, new System.Action<ResourceInfo>(info.OnLoadGameObjectComplete));
                }
            }
            if (obj != null)
            {
                info.UsingFakeGameObject = false;
            }
            else
            {
                obj = new GameObject("Fake Audio GameObject");
                obj.AddComponent<AudioSource>();
                info.UsingFakeGameObject = true;
            }
            // Detaches from the persistent root and reactivates it, because cached and cloned
            // objects are inactive children of MusicPlayers.
            obj.transform.parent = null;
            obj.transform.position = pos;
            obj.SetActive(true);
            if (obj.GetComponent<AudioSource>() != null)
            {
                obj.GetComponent<AudioSource>().playOnAwake = false;
                // Stops any playback a reused object might still carry.
                obj.GetComponent<AudioSource>().Stop();
            }
            info.Cast(obj);
            info.CreateAudio();
            info.AudioVolume = volume;
        }
        return info;
    }

    /// <summary>
    /// Combined delegates run in order, so the caller's handler fires before loadComplete. If the
    /// bundle is not loaded, an asynchronous load is started and null is returned. If it is loaded,
    /// the template is built synchronously and a clone is returned.
    /// </summary>
    private GameObject LoadResource(string name, System.Action<ResourceInfo> loadCompleteHandle)
    {
        if (loadCompleteHandle != null)
        {
            loadCompleteHandle += this.loadComplete;
        }
        else
        {
            loadCompleteHandle = this.loadComplete;
        }
        ResourceInfo resource = ResourceManager.getInfoById(name);
        if (resource == null)
        {
            LogUtil.error("资源为空");
            return null;
        }
        if (!resource.isLoaded)
        {
            LoaderManager.instance().load(resource.id, loadCompleteHandle, 1);
            return null;
        }
        else
        {
            AssetBundleInfo bundleInfo = resource as AssetBundleInfo;
            var obj = bundleInfo.assetBundle.LoadAsset<AudioClip>(bundleInfo.id);
            obj.name = resource.id + string.Empty;
            loadComplete(bundleInfo);
        }
        return CloneAudioTemplate(name);
    }

    /// <summary>
    /// Builds a template holding a copy of the clip with the current volume. If a template with
    /// this id already exists, the new object is queued for destruction instead.
    /// </summary>
    private void loadComplete(ResourceInfo info)
    {
        AssetBundleInfo bundleInfo = info as AssetBundleInfo;
        if (bundleInfo != null)
        {
            AudioClip audioClip = bundleInfo.assetBundle.LoadAsset<AudioClip>(info.id);

            if (audioClip != null)
            {
                AudioClip clonedClip = Instantiate(audioClip);
                GameObject obj = new GameObject();
                AudioSource source = obj.AddComponent<AudioSource>();
                source.clip = clonedClip;
                source.pitch = 1;
                source.volume = volume;
                source.loop = false;
                obj.name = info.id + string.Empty;
                if (!AddAudioTemplate(obj))
                {
                    AudioStack.Push(obj);
                }
            }
        }
    }

    /// <summary>
    /// Returns null when no template exists or the stored one has been destroyed.
    /// </summary>
    private GameObject CloneAudioTemplate(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        GameObject template = null;
        GameObject newObj = null;
        if (AudioTemplateDic.TryGetValue(name, out template))
        {
            if (template == null)
            {
                return null;
            }
            newObj = GameObject.Instantiate(template);
            if (newObj != null)
            {
                // Renamed because Instantiate appends "(Clone)"; the cache keys objects by
                // obj.name, so the name must match the one callers look up.
                newObj.name = name;
            }
        }

        return newObj;
    }

    /// <summary>
    /// The first template per name wins; objects without an AudioSource are refused.
    /// </summary>
    private bool AddAudioTemplate(GameObject obj)
    {
        if (obj == null || obj.GetComponent<AudioSource>() == null)
        {
            return false;
        }
        if (AudioTemplateDic.ContainsKey(obj.name))
        {
            return false;
        }
        QuietGameObject(ref obj);
        AudioTemplateDic.Add(obj.name, obj);
        return true;
    }

    /// <summary>
    /// Deactivates the object, parents it under the persistent root and resets its local transform,
    /// ready for caching or cloning.
    /// </summary>
    private void QuietGameObject(ref GameObject obj)
    {
        if (obj != null)
        {
            obj.SetActive(false);
            obj.transform.parent = MusicPlayers;
            vect3.Set(0, 0, 0);
            obj.transform.localPosition = vect3;
            obj.transform.rotation = Quaternion.identity;
            vect3.Set(1, 1, 1);
            obj.transform.localScale = vect3;
        }
    }

    /// <summary>
    /// When the cache refuses the object, it has still been quieted and stays with the caller.
    /// </summary>
    public bool AddAudioCachePool(GameObject obj)
    {
        if (obj == null || obj.GetComponent<AudioSource>() == null)
        {
            return false;
        }
        QuietGameObject(ref obj);

        return audioCachePool.AddCache(obj.name, obj);
    }

    /// <summary>
    /// What the returned status means is decided by SoundInfoPool for the info's hash code.
    /// </summary>
    public bool CheckInfoStatus(SoundInfo info)
    {
        if (info == null)
        {
            return false;
        }
        return SoundInfoPool.CheckObjectStatus(info.GetHashCode());
    }

    private List<string> LowKeyList = new List<string>();
    private List<string> HighKeyList = new List<string>();
    /// <summary>
    /// Weight 0 puts a name in HighKeyList and any other value puts it in LowKeyList. A low name
    /// moves to high when later seen with weight 0, but never moves back. Masking first means 65536
    /// counts as 0.
    /// </summary>
    private void AddWeightKey(string name, int weight)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        //仅关心低16位的值
        int audioWeight = weight & 0xFFFF;
        //修改键的权重
        if (HighKeyList.Contains(name) || LowKeyList.Contains(name))
        {
            if (audioWeight == 0)
            {
                if (HighKeyList.Contains(name))
                {
                    return;
                }
                else
                {
                    LowKeyList.Remove(name);
                    HighKeyList.Add(name);
                }
            }
        }
        //新添加
        else
        {
            if (audioWeight == 0)
            {
                HighKeyList.Add(name);
            }
            else
            {
                LowKeyList.Add(name);
            }
        }
    }

    /// <summary>
    /// Keys are copied first because removing from a Dictionary while enumerating its Keys throws.
    /// Entries still waiting in SoundList are not touched.
    /// </summary>
    public void ClearAll()
    {
        GameObject obj = null;
        List<string> keyList = new List<string>();

        foreach (string key in AudioTemplateDic.Keys)
        {
            keyList.Add(key);
        }

        for (int i = 0; i < keyList.Count; i++)
        {
            if (AudioTemplateDic.TryGetValue(keyList[i], out obj))
            {
                AudioStack.Push(obj);
                AudioTemplateDic.Remove(keyList[i]);
            }
        }

        // Clearing runs before the drain, so anything the cache passes to ReleaseAudioObj is
        // destroyed in this same call.
        audioCachePool.ClearAllCache();

        while (AudioStack.Count > 0)
        {
            obj = AudioStack.Pop();
            if (obj != null)
                GameObject.Destroy(obj);
        }
        AudioStack.Clear();
    }

}
