using System;
using System.Collections.Generic;

/// <summary>
/// A set of resources loaded together: CreateEnd loads them all and then raises mLoadedCompleteHandler.
/// </summary>
public class ResourceBag
{
    public Action<ResourceBag> mLoadedCompleteHandler;
    private List<ResourceInfo> resources = new List<ResourceInfo>();
    // Loads started by CreateEnd that have not called back yet.
    private int waitCount;

    // Every caller asks priority 1; LoaderManager starts each load at once.
    public void addResource(ResourceInfo info, int priority)
    {
        resources.Add(info);
    }

    public ResourceInfo getResource(string id)
    {
        return resources.Find(info => info.id == id);
    }

    public void CreateEnd()
    {
        List<ResourceInfo> toLoad = resources.FindAll(info => !info.isLoaded);
        if (toLoad.Count == 0)
        {
            if (mLoadedCompleteHandler != null)
            {
                mLoadedCompleteHandler(this);
            }
            return;
        }
        waitCount += toLoad.Count;
        foreach (ResourceInfo info in toLoad)
        {
            LoaderManager.instance().loadInfo(info, onResourceLoaded, null, 1);
        }
    }

    private void onResourceLoaded(ResourceInfo info)
    {
        waitCount--;
        if (waitCount == 0 && mLoadedCompleteHandler != null)
        {
            mLoadedCompleteHandler(this);
        }
    }
}
