using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// 账号验证
/// </summary>
public class AccountCheck : MonoBehaviour {
    /// <summary>
    /// 验证手机号
    /// </summary>
    /// <param name="str_handset"></param>
    /// <returns></returns>
    public static bool IsHandset(string str_handset) {
        // A 1 followed by exactly ten digits.
        return Regex.IsMatch(str_handset, @"^[1]\d{10}$");
    }

    /// <summary>
    /// 验证密码
    /// </summary>
    /// <param name="password"></param>
    /// <returns></returns>
    public static bool IsPassword(string password) {
        // Whole string must be 3 to 20 ASCII letters or digits; an empty string fails.
        return Regex.IsMatch(password, @"^[0-9a-zA-Z]{3,20}$");
    }

    /// <summary>
    /// 验证用户名
    /// </summary>
    /// <param name="userName"></param>
    /// <returns></returns>
    public static bool IsValidUserName(string userName) {
        //检查用户名  
        int length = GetStringLength(userName);
        // At least 4 bytes, made only of CJK, letters, digits or underscores.
        if (length < 4 || !Regex.IsMatch(userName, @"^([\u4e00-\u9fa5A-Za-z_0-9]{0,})$"))
            return false;
        return true;
    }

    /// <summary>
    /// 得到长度
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public static int GetStringLength(string values) {
        // Byte count depends on the platform default encoding, so a CJK character can count for
        // more than one.
        return System.Text.Encoding.Default.GetBytes(values).Length;
    }
}
