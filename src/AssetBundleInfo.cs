/*
 * A resource record whose assetBundle field LoaderManager fills after downloading it.
 */
using UnityEngine;

public class AssetBundleInfo : ResourceInfo
{
    public AssetBundle assetBundle;

    public AssetBundleInfo(string id, string path) : base(id, path)
    {
    }
}
