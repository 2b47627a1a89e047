/*
 * Static access point for the login, popup and message controllers. Init creates them once and
 * later calls return early; the fields stay null until it runs.
 */
using UnityEngine;

public class GameController
{
    public static LoginController login;
    public static PopWinController popwin;
    public static MsgController msg;
    static bool IsInit;
    public static void Init()
    {
        if (IsInit)
        {
            return;
        }
        /// <summary>
        /// 登录模块
        /// </summary>
        login = new LoginController();
        /// <summary>
        /// 弹窗
        /// </summary>
        popwin = new PopWinController();
        msg = new MsgController();

        IsInit = true;
    }

}
