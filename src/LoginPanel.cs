/*
 * Drives WeChat and QQ sign-in through the ShareSDK scene object. Awake resolves the two buttons,
 * hooks the SDK's auth and user-info callbacks, then wires the click listeners. A click either
 * reuses stored auth info when the platform is already authorized or requests authorization, whose
 * result comes back through GetauthHandler. Both paths end in a login method that strips
 * surrogates and JSON punctuation from the nickname and passes the IDs to a Lua save function.
 * Failures and cancels drop the platform's authorization and blank the saved playerInfo, and a
 * WeChat user-info result is kept as a PlayerVO in GlobalDataScript.avatarVO.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Object = System.Object;
using cn.sharesdk.unity3d;

public class LoginPanel : MonoBehaviour
{
    private Button mWeChatBtn;
    private Button mQQBtn;
    private Button mLoginOut;
    /// <summary>
    /// Taken from the GameObject named "ShareSDK" in Awake; every click handler and callback here
    /// goes through it.
    /// </summary>
    ShareSDK shareSdk;

    void Awake()
    {
        mWeChatBtn = DisplayUtil.GetChildComponent<Button>(gameObject, "WeChat");
        mQQBtn = DisplayUtil.GetChildComponent<Button>(gameObject, "QQ");

        // The scene needs an active object named ShareSDK carrying the component, because the
        // handler assignments below dereference shareSdk.
        GameObject ss = GameObject.Find("ShareSDK");
        if (ss != null)
        {
            shareSdk = ss.GetComponent<ShareSDK>();
        }

     
        // Results of Authorize calls return through GetauthHandler; user-info results go to
        // GetUserInfoResultHandle, which ClearUserInfoResultHandle can detach.
        shareSdk.authHandler = GetauthHandler;

        shareSdk.showUserHandler = GetUserInfoResultHandle;
        // Listeners go on the buttons' GameObjects, so they are attached only after both buttons
        // have been looked up.
        addEventListener();
    }

    private void addEventListener()
    {
        EventTriggerListener.Get(mWeChatBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, onWeChatClick);
        EventTriggerListener.Get(mQQBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, onQQClick);

    }

    private void onWeChatClick(GameObject _listener, object _args, Object[] _params)
    {
        // An already authorized platform skips the SDK round trip, and its stored auth info goes
        // straight to WeiXinLogin, which reads keys (openID, unionID, userName, userIcon) that
        // differ from the ones WeiXinLogin1 reads from callback data.
        bool IsAuthorized = shareSdk.IsAuthorized(cn.sharesdk.unity3d.PlatformType.WeChat);
        LogUtil.debug("检测授权----------------------------------------------------------------" + IsAuthorized );
    
        if (IsAuthorized)
        {
            Hashtable authInfo = shareSdk.GetAuthInfo(cn.sharesdk.unity3d.PlatformType.WeChat);
            WeiXinLogin(authInfo);
        }
        else
        {
            // The outcome of this request comes back later in GetauthHandler rather than here.
            shareSdk.Authorize(cn.sharesdk.unity3d.PlatformType.WeChat);
        }
     
       
    }
    private void onQQClick(GameObject _listener, object _args, Object[] _params)
    {
        // Same split as the WeChat click: stored auth info goes to QQLogin, a new authorization
        // ends in QQLogin1 through GetauthHandler.
        bool IsAuthorized = shareSdk.IsAuthorized(cn.sharesdk.unity3d.PlatformType.QQ);
        if (IsAuthorized)
        {
            Hashtable authInfo = shareSdk.GetAuthInfo(cn.sharesdk.unity3d.PlatformType.QQ);
            QQLogin(authInfo);
          
        }
        else
        {
            shareSdk.Authorize(cn.sharesdk.unity3d.PlatformType.QQ);
        }
 
    }
    //QQ登录
    public void QQLogin(Hashtable data)
    {
  
        LogUtil.debug("获取用QQ户信息成功....");
          

        // These keys match the GetAuthInfo table; a value that is not a string makes the cast
        // throw, and a null nickname makes Regex.Replace throw.
        string openID = (string)data["userID"];
        string token = (string)data["token"];
        string nickName = (string)data["userName"];
        // \p{Cs} matches UTF-16 surrogate code units, so characters outside the Basic Multilingual
        // Plane such as emoji are dropped; "A😀B" becomes "AB".
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"\p{Cs}", "");
        // Braces, double quotes and colons are removed as well, so "a{b}:c" becomes "abc".
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"{", "");
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"}", "");
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"""", "");
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @":", "");
       
        string headIcon = (string)data["userIcon"];

        // The Lua function is called by name with the arguments in the order openID, token,
        // nickName, headIcon.
        LuaManager.Instance.CallFunction("UILoginModule.SaveQQID", openID, token, nickName, headIcon);

     
    }

    //QQ登录
    public void QQLogin1(Hashtable data)
    {
        
        LogUtil.debug("获取用QQ户信息成功....");   


        // Same cleanup as QQLogin, but this reads the Authorize callback's data, whose nickname
        // and icon keys differ from userName and userIcon.
        string openID = (string)data["userID"];
        string token = (string)data["token"];
        string nickName = (string)data["nickname"];
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"\p{Cs}", "");
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"{", "");
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"}", "");
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"""", "");
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @":", "");

        string headIcon = (string)data["icon"];  

        LuaManager.Instance.CallFunction("UILoginModule.SaveQQID", openID, token, nickName, headIcon);
    }

    public void WeiXinLogin(Hashtable data)
    {
        LogUtil.debug("获取用Weixin户信息成功....");
        // These keys follow the GetAuthInfo table; WeiXinLogin1 reads openid, unionid, nickname
        // and icon from callback data instead.
        string openID = (string)data["openID"];
        string token = (string)data["token"];
        string unionID = (string)data["unionID"];
        string nickName = (string)data["userName"];
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"\p{Cs}", "");
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"{", "");
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"}", "");
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"""", "");
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @":", "");
        string headIcon = (string)data["userIcon"];  
      

        // SaveID takes unionID second, between openID and token, an argument that SaveQQID does
        // not have.
        LuaManager.Instance.CallFunction("UILoginModule.SaveID", openID, unionID, token, nickName, headIcon);
    }
    public void WeiXinLogin1(Hashtable data)
    {
        LogUtil.debug("获取用Weixin户信息成功....");
        string openID = (string)data["openid"];
        string token = (string)data["token"];
        string unionID = (string)data["unionid"];
        string nickName = (string)data["nickname"];
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"\p{Cs}", "");
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"{", "");
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"}", "");
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @"""", "");
        nickName = System.Text.RegularExpressions.Regex.Replace(nickName, @":", "");
        string headIcon = (string)data["icon"];  

        LuaManager.Instance.CallFunction("UILoginModule.SaveID", openID, unionID, token, nickName, headIcon);
    }

    /// <summary>
    /// reqID is not read; state picks the outcome and type picks the platform. Success routes to
    /// the login methods that read callback keys, Fail and Cancel both go to AuthorizeFail, and any
    /// other state does nothing.
    /// </summary>
    void GetauthHandler(int reqID, ResponseState state, PlatformType type, Hashtable data)
    {
        if (state == ResponseState.Success)
        {
            LogUtil.debug("授权成功....");
            if (type == PlatformType.QQ)//QQ
            {
                QQLogin1(data);
          
            }
            else if (type == PlatformType.WeChat)//微信
            {
              
               WeiXinLogin1(data);
              
            }
        }
        else if (state == ResponseState.Fail)
        {
            // The returned table is serialized with MiniJsonExtensions.toJson only for the log
            // line.
            LogUtil.debug("授权失败...." + MiniJsonExtensions.toJson(data));
            AuthorizeFail(type);
        }
        else if (state == ResponseState.Cancel)
        {
            LogUtil.debug("授权取消");
            AuthorizeFail(type);
        }
    }

  

    public void ClearUserInfoResultHandle()
    {

        // Detaching stops later user-info results from reaching GetUserInfoResultHandle; the null
        // checks make a repeat call do nothing.
        if (shareSdk != null && shareSdk.showUserHandler != null)
        {
            shareSdk.showUserHandler = null;
        }
    }

    void GetUserInfoResultHandle(int reqID, ResponseState state, PlatformType type, Hashtable data)
    {
        if (state == ResponseState.Success)
        {
            // A successful response without data is logged and dropped, leaving
            // GlobalDataScript.avatarVO untouched.
            if (data == null)
            {
                LogUtil.debug("登录失败");
                return;
            }
            LogUtil.debug("获取用户信息成功...." + MiniJsonExtensions.toJson(data));
          
            // Only WeChat results are stored; a successful result for any other platform is only
            // logged.
            if (type == PlatformType.WeChat)
            {
                // Passing null skips PlayerVO's dictionary parsing, so the fields are filled from
                // WeChat's user-info keys here, and token, userID and uuid keep their defaults.
                PlayerVO vo = new PlayerVO(null) ;
                vo.openid = (string)data["openid"];
                string name =(string)data["nickname"];
                vo.nickname = name;
                vo.headicon = (string)data["headimgurl"];
                vo.unionid = (string)data["unionid"];
                vo.province = (string)data["province"];
                vo.city = (string)data["city"];
                // Going through ToString lets a boxed number or a numeric string parse alike, so 1
                // or "1" both give 1; a non-numeric value makes int.Parse throw FormatException.
                string sex = data["sex"].ToString();
                vo.sex = int.Parse(sex);
                // A new AvatarVO replaces any earlier one, so only the latest WeChat account is
                // kept.
                GlobalDataScript.avatarVO = new AvatarVO();
                GlobalDataScript.avatarVO.account = vo;
     
                LogUtil.debug("获取用户信息成功4....");
                LogUtil.debug("nickname...." + vo.nickname);
                LogUtil.debug("获取用户信息成功5....");

            }
        }
        else if (state == ResponseState.Fail)
        {
            LogUtil.debug("获取个人信息失败fail!");
            AuthorizeFail(type);
        }
        else if (state == ResponseState.Cancel)
        {
            LogUtil.debug("获取个人信息取消");
            AuthorizeFail(type);

        }
    }



    /// <summary>
    /// Only WeChat and QQ get their authorization cancelled; any other platform type goes straight
    /// to blanking playerInfo.
    /// </summary>
    public void AuthorizeFail(PlatformType PingTai)
    {

        if (PingTai == PlatformType.WeChat)
        {

            shareSdk.CancelAuthorize(PlatformType.WeChat);
        }
        else if (PingTai == PlatformType.QQ)
        {


            shareSdk.CancelAuthorize(PlatformType.QQ);
        }

        // The stored player info is overwritten with an empty string rather than removed.
        PlayerPrefs.SetString("playerInfo", "");

    }


    /// <summary>
    /// Logs out with the same two steps AuthorizeFail takes for WeChat: cancel its authorization,
    /// then blank playerInfo.
    /// </summary>
    private void onLoginOutClick(GameObject _listener, object _args, Object[] _params)
    {

        LogUtil.debug("微信登出取消授权");

        shareSdk.CancelAuthorize(PlatformType.WeChat);
        PlayerPrefs.SetString("playerInfo", "");

    }
}
