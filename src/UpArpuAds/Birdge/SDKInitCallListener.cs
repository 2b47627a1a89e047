/*
 * Receives the results of Android SDK initialization through a Java interface proxy and logs
 * success or failure.
 */
using UnityEngine;

namespace UpArpuAds.Birdge
{
    public class SDKInitCallListener : AndroidJavaProxy
    {
        /// <summary>
        /// The string names the Java interface this proxy implements.
        /// </summary>
        public SDKInitCallListener() : base("com.uparpu.unitybridge.sdkinit.SDKInitListener")
        {
          
        }
        public  void initSDKSuccess(string appid)
        {
            Debug.Log("initSDKSuccess...unity3d.");
        }

        public void initSDKError(string appid, string message)
        {
            Debug.Log("initSDKError..unity3d..");
        }
    }
}
