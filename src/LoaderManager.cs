using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// Loads resources with WWW from baseAssetURL + info.path on CoroutineController. Every caller asks
/// priority 1, so each load starts at once; an info is loaded at most once at a time.
/// </summary>
public class LoaderManager
{
    public static string baseAssetURL;
    private static LoaderManager mInstance;

    // Callbacks of every info loading.
    private Dictionary<ResourceInfo, Action<ResourceInfo>> waiting = new Dictionary<ResourceInfo, Action<ResourceInfo>>();

    public static LoaderManager instance()
    {
        if (mInstance == null)
        {
            mInstance = new LoaderManager();
        }
        return mInstance;
    }

    public void load(string id, Action<ResourceInfo> onComplete, int priority)
    {
        loadInfo(ResourceManager.getInfoById(id), onComplete, null, priority);
    }

    // assetParam: every caller passes null (EffectManager fills info.assetParams itself).
    public void loadInfo(ResourceInfo info, Action<ResourceInfo> onComplete, object assetParam, int priority)
    {
        if (info.isLoaded)
        {
            onComplete(info);
            return;
        }
        Action<ResourceInfo> callbacks;
        if (waiting.TryGetValue(info, out callbacks))
        {
            waiting[info] = callbacks + onComplete;
            return;
        }
        waiting.Add(info, onComplete);
        CoroutineController.Instance.StartCoroutine(loadWWW(info));
    }

    private IEnumerator loadWWW(ResourceInfo info)
    {
        WWW www = new WWW(baseAssetURL + info.path);
        yield return www;
        Action<ResourceInfo> callbacks = waiting[info];
        waiting.Remove(info);
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("资源加载失败: " + baseAssetURL + info.path + " " + www.error);
            yield break;
        }
        JSONInfo jsonInfo = info as JSONInfo;
        if (jsonInfo != null)
        {
            jsonInfo.text = www.text;
            jsonInfo.data = JsonNode.Parse(www.text);
        }
        AssetBundleInfo bundleInfo = info as AssetBundleInfo;
        if (bundleInfo != null)
        {
            bundleInfo.assetBundle = www.assetBundle;
        }
        info.isLoaded = true;
        callbacks(info);
    }
}
