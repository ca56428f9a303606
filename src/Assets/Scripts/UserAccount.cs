/*
 * Exposes the saved user id and name through a single shared instance. Both are read from
 * PlayerPrefs on every access. The registration state depends only on whether the id is non-empty,
 * and the server's registration reply writes both values.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 玩家在服务器上注册的账号，注册成功后保存在本地
/// </summary>
public class UserAccount
{
    private static UserAccount m_pIns = new UserAccount();
    public static UserAccount Instance
    {
        get { return m_pIns; }
    }

    public string UID
    {
        // Returns an empty string until a registration has stored an id.
        get { return PlayerPrefs.GetString(Pref_Key.USER_ID.ToString(), string.Empty); }
    }

    public string UName
    {
        get { return PlayerPrefs.GetString(Pref_Key.USER_Name.ToString(), string.Empty); }
    }

    public bool IsRegisted
    {
        // Any non-empty stored id counts as registered.
        get { return !string.IsNullOrEmpty(UID); }
    }

    /// <summary>
    /// 注册成功，服务器返回 {"u_id":..,"u_name":..}
    /// </summary>
    public void RegistSuccess(JsonData _json)
    {
        // JsonData.ToString turns numeric or string fields into text before they are stored.
        PlayerPrefs.SetString(Pref_Key.USER_ID.ToString(), _json["u_id"].ToString());
        PlayerPrefs.SetString(Pref_Key.USER_Name.ToString(), _json["u_name"].ToString());
    }
}
