using System.Collections.Generic;

/// <summary>
/// One asset of the registry: its id, its path under LoaderManager.baseAssetURL and its load state.
/// </summary>
public abstract class ResourceInfo
{
    public string id;
    public string path;
    public bool isLoaded;
    // Requests waiting on this asset (e.g. EffectInfo), consumed by the load handlers.
    public List<object> assetParams = new List<object>();

    protected ResourceInfo(string id, string path)
    {
        this.id = id;
        this.path = path;
    }
}
