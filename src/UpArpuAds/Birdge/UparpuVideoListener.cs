/*
 * Relays rewarded-video ad events from Android into Unity by implementing a Java listener
 * interface through a proxy. Each callback writes a fixed log line and does not use its arguments,
 * so no game state changes here.
 */
using UnityEngine;

namespace UpArpuAds.Birdge
{
    public class UparpuVideoListener : AndroidJavaProxy
    {
        public UparpuVideoListener() : base("com.uparpu.unitybridge.videoad.VideoListener")
        {
            // Logs once for each listener instance, when it is created.
            Debug.Log("init UparpuVideoListener...unity3d.");
        }

        #region VideoListener函数
        /// <summary>
        /// Java invokes these methods by name, so renaming one stops its event from reaching Unity.
        /// </summary>
        public void onRewardedVideoAdLoaded()
        {

            Debug.Log("onRewardedVideoAdLoaded...unity3d.");

        }

        public void onRewardedVideoAdFailed(string code, string error)
        {
            Debug.Log("onRewardedVideoAdFailed...unity3d.");

        }

        public void onRewardedVideoAdPlayStart()
        {
            Debug.Log("onRewardedVideoAdPlayStart...unity3d.");

        }

        public void onRewardedVideoAdPlayEnd()
        {
            Debug.Log("onRewardedVideoAdPlayEnd...unity3d.");

        }

        public void onRewardedVideoAdPlayFailed(string code, string error)
        {
            Debug.Log("onRewardedVideoAdPlayFailed...unity3d.");

        }

        public void onRewardedVideoAdClosed(bool isRewarded)
        {
            Debug.Log("onRewardedVideoAdClosed...unity3d.");

        }

        public void onRewardedVideoAdPlayClicked()
        {
            Debug.Log("onRewardedVideoAdPlayClicked...unity3d.");

        }


        #endregion
    }
}
