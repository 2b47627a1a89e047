using UnityEngine;

public class ResourceUtil
{
    /// <summary>
    /// StreamingAssets as a URL WWW can read: Android's path is already one (jar:file://...), elsewhere file:// is added.
    /// </summary>
    public static string GetStreamingAssetsPath()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return Application.streamingAssetsPath;
        }
        return "file://" + Application.streamingAssetsPath;
    }

    public static string GetWWWStreamingAssetsPath()
    {
        return GetStreamingAssetsPath() + "/";
    }

    /// <summary>
    /// The folder LoadingPanel.CheckUpdateHotData writes the updated files into (by its platform rule).
    /// </summary>
    public static string GetLocalPath()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return Application.persistentDataPath;
        }
        return Application.streamingAssetsPath;
    }

    // GetLocalPath as a URL ending in "/".
    public static string GetLocalPath2()
    {
        return "file://" + GetLocalPath() + "/";
    }
}
