/*
 * Boots the game: adds the core manager components to this object, applies the inspector's server
 * and script choices, opens the loading screen and fixes frame and physics timing. Loading then
 * proceeds by event. When InitResourseConfig is dispatched, initConfig loads the asset register as
 * one JSON resource. Its completion handler initialises resources, switches asset loading to the
 * local path and only then adds and starts LuaManager. A coroutine separately fetches the network
 * time into DateUtil.nowtimeStamp, falling back to the local clock.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using HotfixLoader;
/**
 *游戏主入口 
 **/
public class GameMain : MonoBehaviour {

	[Tooltip("是否打开线上服务器")]
	public EnumProjectUrl OpenServer;
	/// <summary>
	/// 打开研发模式 出问题 输出，发布输出
	/// </summary>
	public static bool OpenDevelop;

    [Tooltip("目标服务器")]
    public EnumOperatingServer Operation;

    public EnumScript ScriptLoad;

    /// <summary>
    /// 是否显示重连界面
    /// </summary>
    public bool IsShowReConnect;

    /// <summary>
    /// 是否离开游戏
    /// </summary>
    public bool isPause;

    public bool isFocus;

	void Awake ()
	{
        Loom.Initialize();
        gameObject.AddComponent<CoroutineController>();
        gameObject.AddComponent<HttpManager>();
        gameObject.AddComponent<SocketEventHandle>();
        gameObject.AddComponent<HttpEventHandle>();
        gameObject.AddComponent<TimeClock>();
        gameObject.AddComponent<_ObjectPool>();
        gameObject.AddComponent<SoundManager>();
        gameObject.AddComponent<TopOnManager>();

        // Development mode is on only when the local project URL is selected.
        OpenDevelop = OpenServer == EnumProjectUrl.Local;
        GameContext.SetEnumProjectUrl(OpenServer);
        HttpURLStatus.SetNetEaseUrlStatus(Operation == EnumOperatingServer.NetEase);
        ResourceManager.Init();
        LoaderManager.baseAssetURL = GameContext.baseAssetURL;
        Init();
        InitGameSystem();
        // The listener is added after the loading UI opens; initConfig runs only when that event
        // is dispatched.
        Dispatcher.addEventListener(EventName.InitResourseConfig, initConfig);
        StartCoroutine(GetNetTime());
    }

    IEnumerator GetNetTime()
    {
        WWW www = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2");
        yield return www;
        string[] parts = www.error == null ? www.text.Split('=') : null;
        www.Dispose();
        // On a request error, or a body without 10 digits after its first '=', the local clock is
        // used for the timestamp instead.
        if (parts == null || parts.Length < 2 || parts[1].Length < 10 || !long.TryParse(parts[1].Substring(0, 10), out _))
        {
            DateUtil.nowtimeStamp = DateUtil.GetTimeStamp(true);
            Debug.LogError("无法获取服务器时间用本地时间" + DateUtil.nowtimeStamp);
            yield break;
        }

        // Takes the first 10 characters after the first '='. This is a seconds-resolution Unix
        // timestamp.
        string timeStamp = parts[1].Substring(0, 10);
        Debug.Log("网络时间" + timeStamp);
        DateUtil.nowtimeStamp = long.Parse(timeStamp);
    }

    void Init()
	{
        GameController.Init();
			Singleton<UIManager>.Instance.OpenUI("UILoadingModule", true);
	}

	/// <summary>
	/// 开始下载公共资源
	/// </summary>
	public void initConfig()
	{
        ResourceBag resConfigBag = ResourceManager.getResourceBag("resConfigBag");
        // 配置文件
        JSONInfo res = new JSONInfo("Q_AssetRegisterData", "Q_AssetRegisterData", 1, GameContext.assetRegisterURL);
        resConfigBag.addResource(res, 1);
        resConfigBag.mLoadedCompleteHandler += onConfigCompleteHandler;
        resConfigBag.CreateEnd();
	}



	//配置文件加载完
	private void onConfigCompleteHandler (ResourceBag resConfigBag)
	{
		ResourceManager.init ((JSONInfo)resConfigBag.getResource ("Q_AssetRegisterData"));//初始化资源配置
		ResourceBag fristBag = ResourceManager.getResourceBag ("fristBag");//检查基础资源配置的资源
        // From here assets load from the local path rather than the base URL set in Awake.
        LoaderManager.baseAssetURL = ResourceUtil.GetLocalPath2();
        Singleton<AssetBundlePreLoad>.Instance.AssetBundleLoad("atl_ui");

        Singleton<UIManager>.Instance.loadtype = EnumLoadType.L_AssetBundle;
        // LuaManager is created here, so LuaManager.Instance is usable only once the config has
        // loaded.
        gameObject.AddComponent<LuaManager>();
        LuaManager.Instance.SetEnumScript(ScriptLoad);
        LuaManager.Instance.Init();
    }

    private void InitGameSystem()
    {
        // Unity ignores targetFrameRate while vertical sync is on, so vSync is turned off first;
        // the fixed step of 0.01 s gives 100 physics updates per second.
        QualitySettings.vSyncCount = 0;
        Time.fixedDeltaTime = 0.01f;
        Application.targetFrameRate =60;
    }
}
