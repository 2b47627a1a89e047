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
            LogUtil.error("config not in the registry: " + id);
            return;
        }
        configBag.addResource(info, 1);
    }

    public void load()
    {
        configBag.mLoadedCompleteHandler = bag =>
        {
            if (onConfigLoadComplete != null)
            {
                onConfigLoadComplete();
            }
        };
        configBag.CreateEnd();
    }

    public ResourceInfo getStringByConfigId(string configId)
    {
        return configBag.getResource(configId);
    }

    // Forgets the added configs.
    public void Clear()
    {
        configBag = new ResourceBag();
    }
}
