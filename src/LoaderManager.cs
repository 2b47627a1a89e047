using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// Loads resources with WWW from baseAssetURL + info.path on CoroutineController, one at a time,
/// higher priority first (equal priorities in request order).
/// </summary>
public class LoaderManager
{
    public static string baseAssetURL;
    private static LoaderManager mInstance;

    // Callbacks of every info queued or loading; an info is loaded at most once at a time.
    private Dictionary<ResourceInfo, Action<ResourceInfo>> waiting = new Dictionary<ResourceInfo, Action<ResourceInfo>>();
    private List<KeyValuePair<ResourceInfo, int>> queue = new List<KeyValuePair<ResourceInfo, int>>();
    private ResourceInfo loading;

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
        ResourceInfo info = ResourceManager.getInfoById(id);
        if (info == null)
        {
            Debug.LogError("资源未注册: " + id);
            return;
        }
        loadInfo(info, onComplete, null, priority);
    }

    /// <summary>
    /// assetParam, when not null, is added to info.assetParams for the load handler.
    /// </summary>
    public void loadInfo(ResourceInfo info, Action<ResourceInfo> onComplete, object assetParam, int priority)
    {
        if (assetParam != null)
        {
            info.assetParams.Add(assetParam);
        }
        if (info.isLoaded)
        {
            if (onComplete != null)
            {
                onComplete(info);
            }
            return;
        }
        Action<ResourceInfo> callbacks;
        if (waiting.TryGetValue(info, out callbacks))
        {
            waiting[info] = callbacks + onComplete;
            return;
        }
        waiting.Add(info, onComplete);
        int index = queue.FindIndex(item => item.Value < priority);
        queue.Insert(index < 0 ? queue.Count : index, new KeyValuePair<ResourceInfo, int>(info, priority));
        loadNext();
    }

    private void loadNext()
    {
        if (loading != null || queue.Count == 0)
        {
            return;
        }
        loading = queue[0].Key;
        queue.RemoveAt(0);
        CoroutineController.Instance.StartCoroutine(loadWWW(loading));
    }

    private IEnumerator loadWWW(ResourceInfo info)
    {
        WWW www = new WWW(baseAssetURL + info.path);
        yield return www;
        Action<ResourceInfo> callbacks = waiting[info];
        waiting.Remove(info);
        // The next load starts before the callbacks run, so a failing callback cannot stop the queue.
        loading = null;
        loadNext();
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
        if (callbacks != null)
        {
            callbacks(info);
        }
    }
}
