// Stand-in for the UpArpu/TopOn rewarded-video API (UpArpuAds.Api): ads load and play on game time and answer through the game's listener.
using System.Collections.Generic;
using UnityEngine;
using UpArpuAds.UnityAPI;

namespace UpArpuAds.Api
{
    public interface UpArpuSDKInitListener
    {
        void initSuccess();
    }

    public interface UpArpuRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string unitId);
        void onRewardedVideoAdLoadFail(string unitId, string code, string message);
        void onRewardedVideoAdPlayClosed(string unitId, bool isReward);
        void onRewardedVideoAdPlayEnd(string unitId);
        void onRewardedVideoAdPlayStart(string unitId);
    }

    public class UpArpuRewardedVideo
    {
        // How long a shown ad plays before it ends and closes.
        public const float AdSeconds = 5f;
        // Stand-in only: whether a closed ad was watched to its reward.
        public static bool closeWithReward = true;
        // Stand-in only: whether loads fail, as when no ad fills the placement.
        public static bool failLoads = false;

        public static readonly UpArpuRewardedVideo Instance = new UpArpuRewardedVideo();

        UpArpuRewardedVideoListener listener;
        readonly Dictionary<string, Dictionary<string, object>> settings = new Dictionary<string, Dictionary<string, object>>();
        readonly HashSet<string> ready = new HashSet<string>();

        public void setListener(UpArpuRewardedVideoListener listener)
        {
            this.listener = listener;
        }

        public void addsetting(string unitId, Dictionary<string, object> setting)
        {
            settings[unitId] = setting;
        }

        // Reported from the callback object's Update, never within this call.
        public void loadVideoAd(string unitId, Dictionary<string, string> extra)
        {
            UpArpuCallbacks.Post(0f, () =>
            {
                if (failLoads)
                {
                    listener.onRewardedVideoAdLoadFail(unitId, "4001", "no fill");
                    return;
                }
                ready.Add(unitId);
                listener.onRewardedVideoAdLoaded(unitId);
            });
        }

        public bool hasAdReady(string unitId)
        {
            return ready.Contains(unitId);
        }

        // Starts from the callback object's Update, ends and closes AdSeconds later; the shown ad is used up.
        public void showAd(string unitId)
        {
            ready.Remove(unitId);
            UpArpuCallbacks.Post(0f, () => listener.onRewardedVideoAdPlayStart(unitId));
            UpArpuCallbacks.Post(AdSeconds, () =>
            {
                listener.onRewardedVideoAdPlayEnd(unitId);
                listener.onRewardedVideoAdPlayClosed(unitId, closeWithReward);
            });
        }

        public void onApplicationPasue(string unitId)
        {
            Debug.Log("UpArpu: app pause state changed while " + unitId + " plays");
        }
    }
}
