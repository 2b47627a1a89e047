/*
 * Holds the build target set through SetEnumProjectUrl and derives the asset base location from
 * it. Out_go yields a local folder path; any other value yields a remote HTTP address.
 */
using UnityEngine;

public class GameContext
{
    private static EnumProjectUrl projectLoad;
    public static void SetEnumProjectUrl(EnumProjectUrl _projectLoad)
    {
        projectLoad = _projectLoad;
    }
    public static string baseAssetURL
    {
        get
        {
            #region 发布输出一个文件夹，同时替换两个文件
            if (projectLoad == EnumProjectUrl.Out_go)
            {
                return "F:\\UnityClient\\WN01_UI\\AssetBundle\\DoAndroid\\";
            }
            else
            {
                return "http://resource.develop.studio.example/S01_TianDaoMoNiQi/DoAndroid/";
            }
            #endregion
        }
    }

    public static string assetRegisterURL
    {
        // A relative config path, independent of projectLoad.
        get { return "config/Q_AssetRegisterData.json"; }
    }
}
