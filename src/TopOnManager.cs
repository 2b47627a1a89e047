/*
 * Drives rewarded video ads for three placements through the UpArpu SDK and reports earned rewards
 * to Lua. Awake points the static delegates at this instance's methods and then starts SDK init.
 * On success, InitListener calls BindListener, which registers one VideoListener, gives each
 * placement the same settings and starts loading all three. VideoListener turns SDK events into
 * calls on those static delegates, so they reach whichever instance last ran Awake. A show request
 * through main either shows a ready ad or starts a load with a one-shot show attached, and every
 * ad that starts playing triggers a reload of its placement.
 */
using System.Collections.Generic;
using UnityEngine;
using UpArpuAds.Api;
using UpArpuAds.ThirdParty.MiniJSON;
using UpArpuAds.UnityAPI;

public class TopOnManager : MonoBehaviour
{
    /// <summary>
    /// Takes a placement position: MainPlayVideo maps 1 to merit, 2 to speed and any other value to
    /// gift.
    /// </summary>
    public delegate void mainEvent(int placementPos);
    public delegate void initListenerCallBack();
    public delegate void videoListenerCallBack(string unitId);
    public delegate void closeListenerCallBack(string unitId, bool isReward);

    // App_key，登录网站申请
    string app_key = "YOUR_APP_KEY";
    //app_id 与 package_name 须与网站上一致
    string app_id = "YOUR_APP_ID";

    private static string mPlacementId_rewardvideo_merit = "YOUR_PLACEMENT_ID_MERIT"; //激励视频广告位ID 功德
    private static string mPlacementId_rewardvideo_speed = "YOUR_PLACEMENT_ID_SPEED"; //激励视频广告位ID 加速
    private static string mPlacementId_rewardvideo_gift = "YOUR_PLACEMENT_ID_GIFT"; //激励视频广告位ID 礼包

    /// <summary>
    /// Static so that the nested listener classes can reach this component. Awake assigns all of
    /// these except loadVideoCallBack, which only MainPlayVideo sets.
    /// </summary>
    public static TopOnManager.initListenerCallBack sdkCallBack;
    public static TopOnManager.videoListenerCallBack loadVideoCallBack;
    public static TopOnManager.videoListenerCallBack startVideoCallBack;
    public static TopOnManager.videoListenerCallBack endVideoCallBack;
    public static TopOnManager.videoListenerCallBack clickVideoCallBack;
    public static TopOnManager.videoListenerCallBack loadCompleteCallBack;
    public static TopOnManager.closeListenerCallBack closeVideoCallBack;


    /// <summary>
    /// Entry point for showing an ad by position; it is null until Awake runs.
    /// </summary>
    public static TopOnManager.mainEvent main;
    // The placement whose load loadVideoCallBack waits for.
    private static string loadVideoUnitId;
    /// <summary>
    /// True while a load request for that placement is outstanding. Set before loadVideoAd and
    /// cleared when the SDK reports the ad loaded or its load failed.
    /// </summary>
    bool isLoadMerit = false;
    bool isLoadSpeed = false;
    bool isLoadGift = false;

    /// <summary>
    /// Because this field is static, the listener and placement settings are registered only on the
    /// first BindListener call; later calls just reload.
    /// </summary>
    private static VideoListener callbackListener;
    /// <summary>
    /// ID of the ad on screen, set at play start and cleared on close; while it is empty, pause and
    /// focus changes are not forwarded.
    /// </summary>
    string playUnitID = string.Empty;
    private bool isPaused;

    private void Awake()
    {
        main = MainPlayVideo;
        sdkCallBack = BindListener;
        loadCompleteCallBack = LoadCompleteCallBack;
        startVideoCallBack = PlayVideo;
        endVideoCallBack = EndVideo;
        clickVideoCallBack = ClickVideo;
        closeVideoCallBack = CloseVideo;
        // Runs after every delegate is assigned, so the SDK callbacks never find them unset.
        initSDK();
    }

    void initSDK()
    {
        Debug.Log("运行版本: " + Application.unityVersion);
        Debug.Log("初始化sdk");
        Debug.Log("场景大小 : {" + Screen.width + ", " + Screen.height + "}");
        // Init completes later through InitListener, and success reaches BindListener via
        // sdkCallBack.
        UpArpuSDKAPI.initSDK(app_id, app_key, new InitListener());
    }

    private void BindListener()
    {
        if (callbackListener == null)
        {
            callbackListener = new VideoListener();
            UpArpuRewardedVideo.Instance.setListener(callbackListener);

            UpArpuRewardedVideo.Instance.addsetting(mPlacementId_rewardvideo_merit, addsetting());
            Debug.Log(mPlacementId_rewardvideo_merit + "广告位初始化完成");

            UpArpuRewardedVideo.Instance.addsetting(mPlacementId_rewardvideo_speed, addsetting());
            Debug.Log(mPlacementId_rewardvideo_speed + "广告位初始化完成");

            UpArpuRewardedVideo.Instance.addsetting(mPlacementId_rewardvideo_gift, addsetting());
            Debug.Log(mPlacementId_rewardvideo_gift + "广告位初始化完成");
        }

        LoadAllVideoFile();
    }

    /// <summary>
    /// Builds the per-placement settings map. Its string keys run from "2" to "14", with no "1" or
    /// "8", and each value is a JSON-serialized dictionary. Most of these dictionaries are empty
    /// and serialize as "{}". Key "13" carries the orientation, sound and back-button options, and
    /// key "14" turns off the confirmation and results dialogs. Each call builds a new map.
    /// </summary>
    Dictionary<string, object> addsetting()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        Dictionary<string, object> request_param = new Dictionary<string, object>();
        dict.Add(2 + string.Empty, Json.Serialize(request_param));

        Dictionary<string, object> request_custom = new Dictionary<string, object>();
        dict.Add(6 + string.Empty, Json.Serialize(request_custom));

        Dictionary<string, object> user_id = new Dictionary<string, object>();
        dict.Add(5 + string.Empty, Json.Serialize(user_id));

        Dictionary<string, object> user_data = new Dictionary<string, object>();
        dict.Add(4 + string.Empty, Json.Serialize(user_data));

        Dictionary<string, object> channel = new Dictionary<string, object>();
        dict.Add(3 + string.Empty, Json.Serialize(channel));

        Dictionary<string, object> subchannel = new Dictionary<string, object>();
        dict.Add(7 + string.Empty, Json.Serialize(subchannel));

        Dictionary<string, object> server_side_verification = new Dictionary<string, object>();
        dict.Add(9 + string.Empty, Json.Serialize(server_side_verification));

        Dictionary<string, object> adsource_location = new Dictionary<string, object>();
        dict.Add(10 + string.Empty, Json.Serialize(adsource_location));

        Dictionary<string, object> ch_id = new Dictionary<string, object>();
        dict.Add(11 + string.Empty, Json.Serialize(ch_id));

        Dictionary<string, object> channel_keyword = new Dictionary<string, object>();
        dict.Add(12 + string.Empty, Json.Serialize(channel_keyword));

        Dictionary<string, object> show_custom = new Dictionary<string, object>();
        show_custom.Add("orientation", 1);
        show_custom.Add("isSoundEnable", true);
        show_custom.Add("isBackButtonImmediatelyEnable", true);
        dict.Add(13 + string.Empty, Json.Serialize(show_custom));


        Dictionary<string, object> mute_dialog = new Dictionary<string, object>();
        mute_dialog.Add("enableConfirmationDialog", false);
        mute_dialog.Add("enableResultsDialog", false);
        dict.Add(14 + string.Empty, Json.Serialize(mute_dialog));

        return dict;
    }

    public void LoadAllVideoFile()
    {
        LoadPlacementPosVideo(mPlacementId_rewardvideo_merit);
        LoadPlacementPosVideo(mPlacementId_rewardvideo_speed);
        LoadPlacementPosVideo(mPlacementId_rewardvideo_gift);
    }

    /// <summary>
    /// Positions 1, 2 and 3 load merit, speed and gift; unlike MainPlayVideo, any other value does
    /// nothing here.
    /// </summary>
    public void LoadVideoFile(int placementPos)
    {
        switch (placementPos)
        {
            case 1:
                LoadPlacementPosVideo(mPlacementId_rewardvideo_merit);
                break;
            case 2:
                LoadPlacementPosVideo(mPlacementId_rewardvideo_speed);
                break;
            case 3:
                LoadPlacementPosVideo(mPlacementId_rewardvideo_gift);
                break;
            default:
                break;
        }
    }

    //加载广告
    private void LoadPlacementPosVideo(string unitId)
    {
        LogUtil.debug("广告开始加载：" + unitId);
        // GetIsLoad returns true while a load for this placement is pending, so a second request
        // is dropped rather than sent twice.
        if (GetIsLoad(unitId)) return;

        // The flag is raised before loadVideoAd, so a completion reported during that call still
        // finds it set and clears it. An ID matching none of the three sets no flag.
        if (unitId == mPlacementId_rewardvideo_merit)
        {
            isLoadMerit = true;
        }
        else if (unitId == mPlacementId_rewardvideo_speed)
        {
            isLoadSpeed = true;
        }
        else if (unitId == mPlacementId_rewardvideo_gift)
        {
            isLoadGift = true;
        }
        UpArpuRewardedVideo.Instance.loadVideoAd(unitId, null);
    }

    //加载完成的回调
    void LoadCompleteCallBack(string unit)
    {
        if (unit == mPlacementId_rewardvideo_merit)
        {
            isLoadMerit = false;
        }
        else if (unit == mPlacementId_rewardvideo_speed)
        {

            isLoadSpeed = false;
        }
        else if (unit == mPlacementId_rewardvideo_gift)
        {

            isLoadGift = false;
        }
        LogUtil.debug(unit + "状态值改变");
    }

    //是否可以加载广告
    private bool GetIsLoad(string unit)
    {
        bool isLoad = false;
        if (unit == mPlacementId_rewardvideo_merit)
        {
            isLoad = isLoadMerit;
        }
        else if (unit == mPlacementId_rewardvideo_speed)
        {
            isLoad = isLoadSpeed;
        }
        else
        {
            isLoad = isLoadGift;
        }
        LogUtil.debug(unit + (isLoad ? "状态值未完成" : "状态值已完成"));
        return isLoad;
    }

    //播放广告
    void MainPlayVideo(int pos) // 3 gift  2 speed  1 merit
    {
        // For example, pos 2 picks the speed ID, while 0, 3 or 7 all pick gift.
        string unitId = (pos == 1 ? mPlacementId_rewardvideo_merit : (pos == 2 ? mPlacementId_rewardvideo_speed : mPlacementId_rewardvideo_gift));
        bool ready = UpArpuRewardedVideo.Instance.hasAdReady(unitId);
        LogUtil.debug(unitId + (ready ? "有可展示广告直接播放" : "没有可展示广告需要加载"));

        // If the ad is not ready and a load is already pending, this call arranges nothing and no
        // ad is shown for it. Otherwise it starts a load and arms the one-shot show.
        if (!ready)
        {
            bool isLoad = GetIsLoad(unitId);
            LogUtil.debug(isLoad ? "播放前可加载" : "播放前不可加载" + unitId);

            if (!isLoad)
            {
                // One-shot: onRewardedVideoAdLoaded calls it for this placement's load and then
                // clears it, so the ad is shown once this requested load completes.
                loadVideoCallBack = LoadVideo;
                // Only one placement can wait at a time. A second request before the first load
                // finishes replaces both fields, and the first placement's load then completes
                // without showing anything.
                loadVideoUnitId = unitId;
                LoadPlacementPosVideo(unitId);
            }
        }
        else
        {
            LoadVideo(unitId);
        }
    }

    private void LoadVideo(string unitId)
    {
        LogUtil.debug("广告加载完成了：" + unitId);
        //对应加载完成的广告位ID 展示对应的广告
        UpArpuRewardedVideo.Instance.showAd(unitId);
    }

    void PlayVideo(string unitid)
    {
        // Remembered so that pause and focus changes can be forwarded to the SDK while this ad
        // plays.
        playUnitID = unitid;
    }

    void EndVideo(string unitId)
    {
        // Hooked to play start, not play end, so a new ad for the same placement starts loading
        // while the current one is shown.
        LoadPlacementPosVideo(unitId);
    }

    void ClickVideo(string unitId)
    {
    }

    void CloseVideo(string unitID, bool isReward)
    {
        // Cleared first, so pause and focus forwarding stops whether or not the reward was earned.
        playUnitID = string.Empty;
        if (isReward)
        {
            Debug.Log("广告页面关闭，播放完成");
            // Maps the ID back to the position string Lua expects: merit gives "1", speed gives
            // "2" and anything else gives "3".
            string PlayVideoPos = (unitID == mPlacementId_rewardvideo_merit ? "1" : (unitID == mPlacementId_rewardvideo_speed ? "2" : "3"));
            LuaManager.Instance.CallFunction("GameHelper.CloseUpArpuVideo", PlayVideoPos);
        }
    }

    /// <summary>
    /// Focus loss and focus gain both forward to the same SDK call, and only while an ad is on
    /// screen.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        isPaused = !hasFocus;
        Debug.Log("取消暂停屏幕");
        if (!string.IsNullOrEmpty(playUnitID))
        {
            UpArpuRewardedVideo.Instance.onApplicationPasue(playUnitID);
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        isPaused = pauseStatus;
        Debug.Log("暂停屏幕" );
        if (!string.IsNullOrEmpty(playUnitID))
        {
            UpArpuRewardedVideo.Instance.onApplicationPasue(playUnitID);
        }
    }

    private class InitListener : UpArpuSDKInitListener
    {
        public void initSuccess()
        {
            Debug.Log("SDK初始化成功");
            // Reaches BindListener through the static delegate that Awake set.
            TopOnManager.sdkCallBack();
            Debug.Log("所有广告位初始化成功");
        }

        public void initFail(string msg)
        {
            Debug.Log("初始化失败:" + msg);
        }
    }

    private class VideoListener : UpArpuRewardedVideoListener
    {
        public void onRewardedVideoAdLoaded(string unitId)
        {
            Debug.Log(unitId + "加载成功");
            TopOnManager.loadCompleteCallBack(unitId);
            // The pending flag is cleared before the show so the placement can reload. The
            // one-shot fires only for the placement that MainPlayVideo is waiting on and is then
            // set to null, so later loads of that placement do not show again.
            if (TopOnManager.loadVideoCallBack != null && unitId == TopOnManager.loadVideoUnitId)
            {
                TopOnManager.loadVideoCallBack(unitId);
                TopOnManager.loadVideoCallBack = null;
            }
        }

        public void onRewardedVideoAdLoadFail(string unitId,string code, string message)
        {
            Debug.Log(unitId + "加载失败" + message);
            // The load is no longer pending, so a later load or play asks again.
            TopOnManager.loadCompleteCallBack(unitId);
        }

        public void onRewardedVideoAdPlayClicked(string unitId)
        {
            Debug.Log(unitId + "点击");
            TopOnManager.clickVideoCallBack(unitId);
        }

        public void onRewardedVideoAdPlayClosed(string unitId, bool isReward)
        {
            Debug.Log(unitId + "视频奖励");
            TopOnManager.closeVideoCallBack(unitId, isReward);
        }

        public void onRewardedVideoAdPlayEnd(string unitId)
        {
            Debug.Log(unitId + "播放结束");
        }

        public void onRewardedVideoAdPlayFail(string unitId, string code, string message)
        {
            Debug.Log(unitId + "播放失败");
        }

        public void onRewardedVideoAdPlayStart(string unitId)
        {
            Debug.Log(unitId + "开始播放视频");
            // The end callback runs first and starts the reload, then the start callback records
            // the playing ID.
            TopOnManager.endVideoCallBack(unitId);
            TopOnManager.startVideoCallBack(unitId);
        }
    }
}
