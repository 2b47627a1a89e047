using System.Collections;
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Sign-in: the login screen opened by name from Resources as QuitLogin opens it, on the scene's ShareSDK
/// object as the player makes it, Lua started as GameMain starts it, with a Main.lua that records what
/// the game hands it.
/// </summary>
public class LoginTests : GameTest
{
    /// <summary>
    /// SaveID and SaveQQID join their arguments with '|' into the globals wx and qq, so one string
    /// comparison checks every argument and its order.
    /// </summary>
    const string MainLua = @"
UILoginModule = {}
function UILoginModule.SaveID(...) wx = table.concat({...}, '|') end
function UILoginModule.SaveQQID(...) qq = table.concat({...}, '|') end
GameHelper = { rewards = '', switched = 0 }
function GameHelper.CloseUpArpuVideo(pos) GameHelper.rewards = GameHelper.rewards .. pos end
function GameHelper.SwitchTheBackground() GameHelper.switched = GameHelper.switched + 1 end
function GameHelper.Play(pos) CS.LuaHelper.PlayTopOnVideo(pos) end
";

    // The Lua side the login and the device bridges call.
    public static readonly string[] Scripts = { "Main", MainLua };

    readonly ShareSDK sdk;
    readonly GameObject weChat, qq;

    /// <summary>
    /// The screen must already carry a LuaBaseUI when it opens, or the taps would reach no Lua. The
    /// avatar is cleared so the profile test starts with none.
    /// </summary>
    public LoginTests()
    {
        StartServices();
        StartLua(Scripts);
        sdk = new GameObject("ShareSDK").AddComponent<ShareSDK>();
        UIManager.Instance.OpenUI("UILoginModule", true, "Login");
        GameObject screen = UIManager.Instance.GetUIGameObject("UILoginModule");
        Assert.NotNull(screen.GetComponent<Game.LuaBaseUI>());
        weChat = DisplayUtil.GetChild(screen, "WeChat", true);
        qq = DisplayUtil.GetChild(screen, "QQ", true);
        GlobalDataScript.avatarVO = null;
    }

    [Fact]
    public void TapsAuthorizeThenLogInFromTheCachedInfoWithCleanNicknames()
    {
        // The authorize callback's keys and the cached auth info's keys, as the service gives them.
        ShareSDK.SetAccount(PlatformType.WeChat, new Hashtable {
            { "openid", "o1" }, { "unionid", "u1" }, { "token", "t1" }, { "nickname", "W{e}i\"x\":in\U0001F600" }, { "icon", "i1" },
            { "openID", "O1" }, { "unionID", "U1" }, { "userName", "{Ca}ch:ed\U0001F600" }, { "userIcon", "I1" } });
        ShareSDK.SetAccount(PlatformType.QQ, new Hashtable {
            { "userID", "q1" }, { "token", "t2" }, { "nickname", "\U0001F600{Q}:Q\"" }, { "icon", "i2" },
            { "userName", "\"Q{Q}:2\U0001F600" }, { "userIcon", "I2" } });

        // The first tap authorizes and passes the callback's openid, unionid, token, nickname and
        // icon, with braces, quotes, colons and emoji taken out of the nickname, so
        // "W{e}i\"x\":in😀" becomes "Weixin". The second tap reads the cached keys openID, unionID,
        // userName and userIcon but keeps the token t1.
        PointerInput.Click(weChat);
        Assert.True(sdk.IsAuthorized(PlatformType.WeChat));
        Assert.Equal("o1|u1|t1|Weixin|i1", Lua<string>("wx"));
        PointerInput.Click(weChat);
        Assert.Equal("O1|U1|t1|Cached|I1", Lua<string>("wx"));

        // QQ passes userID, token, nickname and icon. On the second tap, userName "\"Q{Q}:2😀" is
        // cleaned to "QQ2", and userID and the token stay as they were.
        PointerInput.Click(qq);
        Assert.Equal("q1|t2|QQ|i2", Lua<string>("qq"));
        PointerInput.Click(qq);
        Assert.Equal("q1|t2|QQ2|I2", Lua<string>("qq"));
    }

    [Fact]
    public void FailedOrCancelledAuthorizationIsCancelledAndClearsPlayerInfo()
    {
        // A null account makes authorization fail. The failure is logged, playerInfo is emptied,
        // and SaveQQID is never called, so qq stays nil.
        ShareSDK.SetAccount(PlatformType.QQ, null);
        PlayerPrefs.SetString("playerInfo", "saved");
        PointerInput.Click(qq);
        Assert.True(Logged("授权失败"));
        Assert.Equal("", PlayerPrefs.GetString("playerInfo"));
        Assert.Null(Lua<string>("qq"));

        ShareSDK.SetAccount(PlatformType.WeChat, new Hashtable { { "openid", "o" }, { "unionid", "u" }, { "token", "t" }, { "nickname", "n" }, { "icon", "i" } });
        PointerInput.Click(weChat);
        PlayerPrefs.SetString("playerInfo", "saved");
        // A Cancel response after a successful authorization undoes it and empties playerInfo
        // again.
        sdk.authHandler(2, ResponseState.Cancel, PlatformType.WeChat, null);
        Assert.False(sdk.IsAuthorized(PlatformType.WeChat));
        Assert.Equal("", PlayerPrefs.GetString("playerInfo"));
    }

    [Fact]
    public void AWeChatProfileFillsTheAvatarAnEmptyOneIsAFailedLogin()
    {
        // The sex arrives as a long, 2L, and is stored as the int 2.
        sdk.showUserHandler(1, ResponseState.Success, PlatformType.WeChat, new Hashtable {
            { "openid", "o" }, { "nickname", "Nick" }, { "headimgurl", "h" }, { "unionid", "u" },
            { "province", "Zhejiang" }, { "city", "Hangzhou" }, { "sex", 2L } });
        PlayerVO vo = GlobalDataScript.avatarVO.account;
        Assert.Equal(("o", "Nick", "h", "u", "Zhejiang", "Hangzhou", 2), (vo.openid, vo.nickname, vo.headicon, vo.unionid, vo.province, vo.city, vo.sex));

        GlobalDataScript.avatarVO = null;
        // Null data on WeChat, or any data on QQ, logs a failed login and leaves the avatar null.
        sdk.showUserHandler(2, ResponseState.Success, PlatformType.WeChat, null);
        sdk.showUserHandler(3, ResponseState.Success, PlatformType.QQ, new Hashtable { { "nickname", "q" } });
        Assert.True(Logged("登录失败"));
        Assert.Null(GlobalDataScript.avatarVO);
    }
}
