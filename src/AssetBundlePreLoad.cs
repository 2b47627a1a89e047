/*
 * Preloads prefabs from asset bundles into a name-keyed cache. AssetBundleLoad looks up the
 * resource info and hands it to the loader. The loader's completion callback loads the GameObject
 * named by the info id from the bundle and caches it. isGameObject and GetGameObject read the
 * cache with the name lowercased, and give false or null when it is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

public class AssetBundlePreLoad : Singleton<AssetBundlePreLoad>
{
	private Dictionary<string, GameObject> AssetInfoDic = new Dictionary<string, GameObject>();

	public bool isGameObject(string name)
	{
		GameObject go = null;
		string key = name.ToLower();
		if (AssetInfoDic.TryGetValue(key, out go))
		{
			return true;
		}
		return false;
	}

	public GameObject GetGameObject(string name)
	{
		GameObject go = null;
		string key = name.ToLower();
		if (AssetInfoDic.TryGetValue(key, out go))
		{
			return go;
		}
		return go;
	}

	public void AssetBundleLoad(string name)
	{
		ResourceInfo infoById = ResourceManager.getInfoById(name.ToLower());
		if (infoById != null)
		{
			LoaderManager.instance().loadInfo(infoById, onLoaderCompleteHandler, null, 1);
		}
		else
		{
			LogUtil.debug("预加载" + name + "资源为空!!");
		}
	}

	public void onLoaderCompleteHandler(ResourceInfo info)
	{
		AssetBundleInfo assetBundleInfo = info as AssetBundleInfo;
		if (assetBundleInfo != null)
		{
			GameObject gameObject = assetBundleInfo.assetBundle.LoadAsset<GameObject>(info.id);
			// Skips ids already cached, since Dictionary.Add throws on a duplicate key.
			if (!isGameObject(info.id))
			{
				AssetInfoDic.Add(info.id, gameObject);
			}
		}
	}
}
