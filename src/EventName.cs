using UnityEngine;

/// <summary>
/// 自定义事件名称
/// </summary>
public class EventName
{
    /// <summary>
    /// httpManage 获取URL
    /// </summary>
    public static string HttpRequestGetIpPort = "HttpRequestGetIpPort";

    //连接服务器成功
    public static string SocketConnectSuccess = "SocketConnectSuccess";

    // 连接服务器错误  失败
    public static string DisConectNotify = "DisConectNotify";

    //验证登录
    public static string LoginGetUserInfo = "LoginGetUserInfo";

    //验证版本
    public static string VersionRequest = "VersionRequest";

    //退出登录
    public static string QuitLoginRequest = "QuitLoginRequest";

    //游戏Peotobuf 解析完毕
    public static string GameOver = "GameOver";

    //重连
    public static string ReConnectHttp = "ReConnectHttp";

    //打开登录界面
    public static string OpenLoginPanel = "OpenLoginPanel";

    //安卓端获取电量
    public static string GetBatteryLevel = "GetBatteryLevel";

    //初始化加载配置文件
    public static string InitResourseConfig = "InitResourseConfig";

    //游戏请求
    public static string MasterRequest = "MasterRequest";
}
