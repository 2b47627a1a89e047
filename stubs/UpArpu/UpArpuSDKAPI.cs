// Stand-in for the UpArpu/TopOn SDK's Unity entry (UpArpuAds.UnityAPI): init, and the hidden object that delivers the SDK's callbacks on the main thread.
using System;
using System.Collections.Generic;
using UnityEngine;
using UpArpuAds.Api;

namespace UpArpuAds.UnityAPI
{
    public static class UpArpuSDKAPI
    {
        // Reports success from the callback object's Update, never within this call.
        public static void initSDK(string appId, string appKey, UpArpuSDKInitListener listener)
        {
            Debug.Log("UpArpu: init " + appId);
            UpArpuCallbacks.Post(0f, listener.initSuccess);
        }
    }

    internal class UpArpuCallbacks : MonoBehaviour
    {
        static UpArpuCallbacks instance;
        readonly List<KeyValuePair<float, Action>> pending = new List<KeyValuePair<float, Action>>();

        // Runs the callback from Update once delay seconds of game time have passed.
        internal static void Post(float delay, Action callback)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[UpArpu]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<UpArpuCallbacks>();
            }
            instance.pending.Add(new KeyValuePair<float, Action>(Time.time + delay, callback));
        }

        void Update()
        {
            List<KeyValuePair<float, Action>> due = pending.FindAll(p => p.Key <= Time.time);
            pending.RemoveAll(p => p.Key <= Time.time);
            foreach (KeyValuePair<float, Action> p in due) p.Value();
        }
    }
}
