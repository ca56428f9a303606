/*
 * Defines the mail record and the list row that displays and opens it. MailBean holds the server
 * fields plus IsChecked, which MailUIControler fills from saved preferences. InitData picks the
 * row's icon and texts from the mail's items. OnClick either marks the mail read and opens the
 * detail window, or claims a single non-Entity item straight from the row. A successful claim
 * grants the item, reports it to CollectInfoManager, clears the cached list and broadcasts
 * REFRESH_MAIL so the list rebuilds.
 */
using UnityEngine;
using System;
using Broadcast;

[System.Serializable]
public class MailBean
{
    public int EmailID;
    public string SendID;
    public string ReceiveID;
    public string Title;
    public string Content;
    public SlotData[] MultipleItem;
    public DateTime SendTime;
    public bool IsChecked;//UI专用
}

public class MailItem : MonoBehaviour
{
    public MailBean _MailBean;
    public UILabel _Title;
    public UILabel _Content;
    public UILabel _SendTime;
    public Transform _Icon;
    public GameObject _New;

    public void InitData(MailBean _mailBean)
    {
        _MailBean = _mailBean;

        // The branches run in order, so the Entity and range checks only see mails with exactly
        // one item. Only a single non-Entity item with Type 0 to 4 gets its own icon; for example,
        // Type 3 shows child "3". Every other case uses child "-1".
        if (_mailBean.MultipleItem == null || _mailBean.MultipleItem.Length == 0)
        {
            _Icon.SetChildActive("-1");
            // Without a usable item, the sender id goes in the title and the mail's Title in the
            // content line.
            _Title.text = _MailBean.SendID;
            _Content.text = _MailBean.Title;
        }
        else if (_mailBean.MultipleItem.Length > 1)
        {//捆绑邮件
            _Icon.SetChildActive("-1");
            _Title.text = _MailBean.SendID;
            _Content.text = _MailBean.Title;
        }
		else if(_mailBean.MultipleItem[0].Type == (int)Item_Type.Entity)
		{//实体邮件
            _Icon.SetChildActive("-1");
            _Title.text = _MailBean.SendID;
            _Content.text = _MailBean.Title;
        }
		else if(_mailBean.MultipleItem[0].Type > 4 || _mailBean.MultipleItem[0].Type < 0)
		{//无法识别邮件
            _Icon.SetChildActive("-1");
            _Title.text = _MailBean.SendID;
            // An out-of-range type shows Content instead of Title in the content line.
            _Content.text = _MailBean.Content;
        }
        else
		{//道具邮件
            _Icon.SetChildActive(_mailBean.MultipleItem[0].Type.ToString());
            _Title.text = _MailBean.Title;
            _Content.text = _MailBean.Content;
        }

        _SendTime.text = getDeltaTimeStr();
        // The New badge stays visible until the mail is marked read.
        _New.SetActive(!_MailBean.IsChecked);
    }

    void OnClick()
    {
        // The text, bundle and Entity cases save the mail as read under the MailIsCheck name plus
        // EmailID (for example, "MailIsCheck42"). MailUIControler reads that same key back.
        if (_MailBean.MultipleItem == null || _MailBean.MultipleItem.Length == 0)
        {//文本邮件
            GameRunningData.SaveData(Pref_Key.MailIsCheck.ToString() + _MailBean.EmailID, true);
            _New.SetActive(false);

            MailInfoUIControler mailControler = HudManager.Instance.OpenHud(HudType.PanelMailInfo).BaseWin as MailInfoUIControler;
            mailControler.InitData(_MailBean);
        }
        else if (_MailBean.MultipleItem.Length > 1)
        {//捆绑邮件
            GameRunningData.SaveData(Pref_Key.MailIsCheck.ToString() + _MailBean.EmailID, true);
            _New.SetActive(false);

            MailInfoUIControler mailControler = HudManager.Instance.OpenHud(HudType.PanelMailInfo).BaseWin as MailInfoUIControler;
            mailControler.InitData(_MailBean);
        }
        else if (_MailBean.MultipleItem[0].Type == (int)Item_Type.Entity)
        {//实体邮件
            GameRunningData.SaveData(Pref_Key.MailIsCheck.ToString() + _MailBean.EmailID, true);
            _New.SetActive(false);

            MailInfoUIControler mailControler = HudManager.Instance.OpenHud(HudType.PanelMailInfo).BaseWin as MailInfoUIControler;
            mailControler.InitData(_MailBean);
        }
        else
        {//单个道具邮件
            // Any other single-item mail, including an out-of-range type, is claimed directly,
            // without marking it read or opening the detail.
            ServerLogic.Instance.AcceptMailAward(UserAccount.Instance.UID, _MailBean.EmailID.ToString(), acceptMailAwardSuccess, acceptMailAwardFail);
        }
    }

    void acceptMailAwardSuccess(string _param)
    {
        Debug.Log(_param);        
        // Only a single non-Entity item is granted. It is reported as its type name, ExtraData and
        // Amount joined by commas.
        if (_MailBean.MultipleItem.Length == 1 && _MailBean.MultipleItem[0].Type != (int)Item_Type.Entity)
        {
            Util.GetItem(_MailBean.MultipleItem[0], isPlayVoice: true, hudBack: HudType.None);        
            CollectInfoManager.GetkMail((Item_Type)_MailBean.MultipleItem[0].Type + "," + _MailBean.MultipleItem[0].ExtraData + "," + _MailBean.MultipleItem[0].Amount);
        }

        ServerLogic.Instance.serviceMailData = string.Empty;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL.ToString());
    }

    void acceptMailAwardFail(string _param)
    {
        Debug.Log(_param);
        // A failure only shows a network tip; the cache and the list stay as they were.
        SimpleDialog Panel_SimpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
        Panel_SimpleDialog.ShowTips(GlobalText.NetworkConnectionFailed);
    }

    /// <summary>
    /// 获得发送邮件到现在的时长单位
    /// </summary>
    /// <returns>1小时前/2分钟前/10秒前</returns>
    string getDeltaTimeStr()
    {
        // Only the largest nonzero unit is shown. For example, 1 day 5 hours gives the days text,
        // and 0 days 2 hours 30 minutes gives the hours text. Anything under a minute falls back
        // to seconds.
        TimeSpan ts = ServerTime.Instance.GetTime().Subtract(_MailBean.SendTime);
        if (ts.Days > 0)
        {
            return ts.Days + "天前";
        }

        if (ts.Hours > 0)
        {
            return ts.Hours + "小时前";
        }

        if (ts.Minutes > 0)
        {
            return ts.Minutes + "分钟前";
        }

        return ts.Seconds + "秒前";
    }
}
