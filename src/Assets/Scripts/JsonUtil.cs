/*
 * Splits server replies of the form "code|json". Mail and season helpers parse the JSON part only
 * when the code is 1, and otherwise return an empty list or null. getAwardMap parses without
 * checking the code.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 解析服务器的返回："返回码|JSON"，返回码1为成功，负数为错误码
/// </summary>
public class JsonUtil
{
    public static int GetErrorCode(string _param)
    {
        int code = 0;
        if (!string.IsNullOrEmpty(_param))
        {
            // "1|[...]" gives 1. A non-numeric prefix fails TryParse and yields 0. Null or empty
            // input also yields 0.
            int.TryParse(_param.Split('|')[0], out code);
        }
        return code;
    }

    static string GetJson(string _param)
    {
        // With no '|', IndexOf returns -1, so the whole string is returned.
        return _param.Substring(_param.IndexOf('|') + 1);
    }

    public static List<MailBean> GetMailBean(string _mailJson)
    {
        if (GetErrorCode(_mailJson) != 1)
        {
            return new List<MailBean>();
        }
        return JsonMapper.ToObject<List<MailBean>>(GetJson(_mailJson));
    }

    public static RankSeasonInfo getSeasonInfo(string _rankJson, string _rankType)
    {
        return getSeason(_rankJson, _rankType, "season");
    }

    public static RankSeasonInfo getLastSeasonInfo(string _rankJson, string _rankType)
    {
        return getSeason(_rankJson, _rankType, "lastSeason");
    }

    static RankSeasonInfo getSeason(string _rankJson, string _rankType, string _which)
    {
        if (GetErrorCode(_rankJson) != 1)
        {
            return null;
        }
        // The season object is taken from the reply's entry for _rankType and then from its
        // "season" or "lastSeason" child. A null at either step returns null.
        JsonData rank = JsonMapper.ToObject(GetJson(_rankJson))[_rankType];
        JsonData season = rank == null ? null : rank[_which];
        // The subtree is serialized back to text so the typed mapper can read it.
        return season == null ? null : JsonMapper.ToObject<RankSeasonInfo>(season.ToJson());
    }

    /// <summary>
    /// 兑换码的奖励
    /// </summary>
    public static List<SlotData> getAwardMap(string _param)
    {
        return JsonMapper.ToObject<List<SlotData>>(GetJson(_param));
    }
}
