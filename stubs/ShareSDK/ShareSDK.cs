// Stand-in for ShareSDK's Unity component (cn.sharesdk.unity3d): sign-in with the accounts the host or a test gave it.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { WeChat, QQ }

    public enum ResponseState { Success, Fail, Cancel }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        static readonly Dictionary<PlatformType, Hashtable> accounts = new Dictionary<PlatformType, Hashtable>();
        static int nextReqID;

        public EventHandler authHandler;
        public EventHandler showUserHandler;
        readonly HashSet<PlatformType> authorized = new HashSet<PlatformType>();

        // Stand-in only: the account a sign-in on that platform answers with (null: none, sign-in fails).
        public static void SetAccount(PlatformType type, Hashtable info)
        {
            accounts[type] = info;
        }

        public bool IsAuthorized(PlatformType type)
        {
            return authorized.Contains(type);
        }

        public Hashtable GetAuthInfo(PlatformType type)
        {
            return authorized.Contains(type) ? accounts[type] : new Hashtable();
        }

        // Answers at once through authHandler: the platform's account, else a failure.
        public void Authorize(PlatformType type)
        {
            int reqID = ++nextReqID;
            Hashtable info;
            bool ok = accounts.TryGetValue(type, out info) && info != null;
            if (ok) authorized.Add(type);
            else info = new Hashtable { { "error_msg", "no account for " + type } };
            authHandler(reqID, ok ? ResponseState.Success : ResponseState.Fail, type, info);
        }

        public void CancelAuthorize(PlatformType type)
        {
            authorized.Remove(type);
        }
    }

    public static class MiniJsonExtensions
    {
        public static string toJson(this Hashtable obj)
        {
            return JsonSerializer.Serialize(obj);
        }
    }
}
