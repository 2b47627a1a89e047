/*
 * Plays particle effect prefabs from asset bundles. PlayParticleEffect finds the resource by its
 * lower-cased path, appends an EffectInfo request to that resource's assetParams and asks
 * LoaderManager to load it. onLoaderCompleteHandler then caches the prefab by resource id,
 * instantiates it for the oldest pending request and attaches ParticleAutoDestroy. PlayEffect and
 * StopEffect start or stop the particle systems under a transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager
{
    /// <summary>
    /// Shared by all instances, keyed by resource id, and filled only by onLoaderCompleteHandler.
    /// </summary>
    private static Dictionary<string, GameObject> AssetInfoDic = new Dictionary<string, GameObject>();

    public GameObject GetGameObject(string name)
    {
        GameObject effectGameObj = null;
        string itemName = name.ToLower();
        if (AssetInfoDic.ContainsKey(itemName))
        {
            effectGameObj = AssetInfoDic[itemName];
        }
        // Null when the effect has not finished loading yet.
        return effectGameObj;
    }

    //播放特效
    public static void PlayParticleEffect(string resPath, GameObject parent, bool isLoop = false, System.Action callBack = null)
    {
        // Places the effect at the parent's local origin.
        PlayParticleEffect(resPath, parent, Vector3.zero, isLoop, callBack);
    }

    //特效播放--注意子对象挂载
    public static void PlayParticleEffect(string resPath, GameObject parent, Vector3 pos, bool isLoop = false, System.Action callBack = null)
    {
        string itemName = resPath.ToLower();
        ResourceInfo resourceInfo = ResourceManager.getInfoById(itemName);
        if (resourceInfo != null)
        {
            EffectInfo effectInfo = new EffectInfo();
            effectInfo._path = resPath;
            effectInfo._parent = parent.transform;
            effectInfo._isLoop = isLoop;
            effectInfo._pos = pos;
            effectInfo._callBack = callBack;
            // Requests accumulate on the shared ResourceInfo, and each load completion consumes
            // one of them from the front.
            resourceInfo.assetParams.Add(effectInfo);
            LoaderManager.instance().loadInfo(resourceInfo, onLoaderCompleteHandler, null, 1);
        }
        else
        {
            LogUtil.debug("资源为空!!");
        }
    }
    //开启所有粒子特效--启动播放
    public static void PlayEffect(Transform parent)
    {
        if (parent == null)
        {
            return;
        }
        // This overload includes the parent itself and skips inactive children.
        ParticleSystem[] particleList = parent.GetComponentsInChildren<ParticleSystem>();
        if (particleList == null)
        {
            return;
        }
        for (int i = 0; i < particleList.Length; i++)
        {
            particleList[i].Play();
        }
    }

    //停止粒子特效
    public static void StopEffect(Transform parent)
    {
        if (parent == null)
        {
            return;
        }

        ParticleSystem[] particleList = parent.GetComponentsInChildren<ParticleSystem>();

        if (particleList == null)
        {
            return;
        }

        for (int i = 0; i < particleList.Length; i++)
        {
            particleList[i].Stop();
        }
    }

    /// <summary>
    /// load完成处理
    /// </summary>
    /// <param name="info"></param>
    public static void onLoaderCompleteHandler(ResourceInfo info)
    {
        AssetBundleInfo assetBundleInfo = info as AssetBundleInfo;
        // Nothing else filled the cache GetGameObject reads: the loaded effect is kept here.
        AssetInfoDic[info.id] = assetBundleInfo.assetBundle.LoadAsset<GameObject>(info.id);

        List<object> effectInfoList = info.assetParams;

        if (effectInfoList != null && effectInfoList.Count > 0)
        {
            int count = effectInfoList.Count;
            for (int i = 0; i < count; i++)
            {
                // Only index 0 is ever read. Entries that are not EffectInfo are removed from the
                // front until one is found, which is played, removed, and ends the handler.
                // Example: with [x, A, B] queued, x is dropped, A is instantiated, and B stays
                // queued.
                if (effectInfoList[0] is EffectInfo)
                {
                    EffectInfo effectInfo = (EffectInfo)effectInfoList[0];
                    GameObject gameObject = assetBundleInfo.assetBundle.LoadAsset<GameObject>(info.id);
                    GameObject gameOb = GameObject.Instantiate(gameObject, effectInfo._parent);

                    // A local scale of one makes the effect take its size from the parent's scale
                    // alone.
                    gameOb.transform.localScale = Vector3.one;
                    gameOb.transform.localPosition = effectInfo._pos;

                    // The added component runs the callback once all particle systems stop, and
                    // destroys the instance unless it loops.
                    ParticleAutoDestroy autoDestroy = gameOb.AddComponent<ParticleAutoDestroy>();
                    autoDestroy.isLoop = effectInfo._isLoop;
                    if (effectInfo._callBack != null)
                    {
                        gameOb.GetComponent<ParticleAutoDestroy>().SetCallBack(effectInfo._callBack);
                    }
                    info.assetParams.RemoveAt(0);
                    return;
                }
                info.assetParams.RemoveAt(0);
            }
        }
    }
}
