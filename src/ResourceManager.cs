using System.Collections.Generic;
using System.Text.Json.Nodes;

/// <summary>
/// The asset registry and the named resource bags.
/// The registry (config/Q_AssetRegisterData.json) is an array with one entry per asset:
/// [{"id":"atl_ui","path":"assetbundle/atl_ui","type":"assetbundle"},{"id":"Q_Item","path":"config/Q_Item.json","type":"json"}]
/// path is relative to LoaderManager.baseAssetURL; type "json" makes a JSONInfo, any other an AssetBundleInfo.
/// </summary>
public static class ResourceManager
{
    private static Dictionary<string, ResourceInfo> infos = new Dictionary<string, ResourceInfo>();
    private static Dictionary<string, ResourceBag> bags = new Dictionary<string, ResourceBag>();

    public static void Init()
    {
        infos.Clear();
        bags.Clear();
    }

    public static void init(JSONInfo registry)
    {
        foreach (JsonNode item in registry.data.AsArray())
        {
            string id = (string)item["id"];
            string path = (string)item["path"];
            if ((string)item["type"] == "json")
            {
                infos[id] = new JSONInfo(id, id, 0, path);
            }
            else
            {
                infos[id] = new AssetBundleInfo(id, path);
            }
        }
    }

    public static ResourceInfo getInfoById(string id)
    {
        ResourceInfo info;
        infos.TryGetValue(id, out info);
        return info;
    }

    public static ResourceBag getResourceBag(string name)
    {
        ResourceBag bag;
        if (!bags.TryGetValue(name, out bag))
        {
            bag = new ResourceBag();
            bags.Add(name, bag);
        }
        return bag;
    }
}
