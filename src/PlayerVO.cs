/*
 * Holds one player's account fields. They are filled either from a parsed dictionary through
 * JSONUtil or, when the constructor gets null, set directly by the caller, as the WeChat user-info
 * handler does.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerVO
{
    public string openid;
    public string nickname;
    public string headicon;
    public string unionid;
    public string province;
    public string city;
    public string token;

    public string userID;

    public int sex;
    public int uuid;

    public PlayerVO( Dictionary<string, object> info)
    {
        // A null dictionary leaves every string field null and sex and uuid at 0.
        if (info != null)
        {
            this.openid = JSONUtil.readString(info, "openid");
            this.nickname = JSONUtil.readString(info, "nickname");
            this.headicon = JSONUtil.readString(info, "headicon");
            this.unionid = JSONUtil.readString(info, "unionid");
            this.province = JSONUtil.readString(info, "province");
            this.city = JSONUtil.readString(info, "city");
            this.sex = JSONUtil.readInt(info, "sex");
            this.uuid = JSONUtil.readInt(info, "uuid");
            this.token = JSONUtil.readString(info, "token");
            this.userID = JSONUtil.readString(info, "userID");

        }
    }  
}
