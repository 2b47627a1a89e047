using System;

/// <summary>
/// The config files Lua asks for: AddConfigResource them by registry id, load() them, then read them with getStringByConfigId.
/// </summary>
public class DataManager
{
    private static DataManager mInstance;

    public ResourceBag configBag = new ResourceBag();
    public Action onConfigLoadComplete;

    public static DataManager GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new DataManager();
        }
        return mInstance;
    }

    public void AddConfigResource(string id)
    {
        ResourceInfo info = ResourceManager.getInfoById(id);
        if (info == null)
        {
            LogUtil.error("配置未注册: " + id);
            return;
        }
        configBag.addResource(info, 1);
    }

    public void load()
    {
        configBag.mLoadedCompleteHandler -= onConfigBagLoaded;
        configBag.mLoadedCompleteHandler += onConfigBagLoaded;
        configBag.CreateEnd();
    }

    private void onConfigBagLoaded(ResourceBag bag)
    {
        if (onConfigLoadComplete != null)
        {
            onConfigLoadComplete();
        }
    }

    public ResourceInfo getStringByConfigId(string configId)
    {
        return configBag.getResource(configId);
    }

    /// <summary>
    /// Forgets the added configs; a load still running no longer raises onConfigLoadComplete.
    /// </summary>
    public void Clear()
    {
        configBag.mLoadedCompleteHandler -= onConfigBagLoaded;
        configBag = new ResourceBag();
    }
}
