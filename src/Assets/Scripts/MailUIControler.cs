/*
 * Lists the player's mail and runs the bulk delete and bulk claim actions. RefreshMail reuses
 * ServerLogic.serviceMailData when it holds JSON, and otherwise fetches the list from the server.
 * The success path stores the JSON back, builds one pooled MailItem row per mail and fills each
 * IsChecked from saved preferences. Every action that changes mail on the server clears
 * serviceMailData first, so the next refresh fetches fresh data. The list refreshes after user
 * data initializes, after registration, and on each REFRESH_MAIL broadcast while the window is
 * enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Broadcast;

public class MailUIControler : ServerBaseWin
{
    public Transform mailRoot;
    public Transform noMail;
    /// <summary>
    /// Replaced on each successful refresh; the bulk actions act on the list last shown.
    /// </summary>
    public List<MailBean> mails;

    public override bool InitUserData()
    {
        // The mail list loads only once base initialization succeeds.
        if (base.InitUserData())
        {
            RefreshMail();
            return true;
        }

        return false;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        GameUIControler.SetTitle(string.Empty);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_MAIL.ToString(), RefreshMail);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_MAIL.ToString(), RefreshMail);
    }

    public override void RegistSuccess()
    {
        base.RegistSuccess();

        RefreshMail();
    }

    void RefreshMail()
    {
		if(string.IsNullOrEmpty(ServerLogic.Instance.serviceMailData))
		{
			ServerLogic.Instance.GetMailLst(UserAccount.Instance.UID, refreshMailLstSuccess, refreshMailLstFail);
		}
		else
		{
			refreshMailLstSuccess(ServerLogic.Instance.serviceMailData);
		}
    }

    public void RefreshService()
    {
        // Dropping the cache forces RefreshMail to ask the server.
        ServerLogic.Instance.serviceMailData = string.Empty;
        RefreshMail();
    }

    void refreshMailLstSuccess(string _mailJson)
    {
        // Old rows are destroyed before the new ones are built, so a refresh never duplicates
        // rows.
        mailRoot.DestroyAllChild();

        ServerLogic.Instance.serviceMailData = _mailJson;
        mails = JsonUtil.GetMailBean(_mailJson);

        for (int i = 0; i < mails.Count; i++)
        {
            Transform item = PoolManager.Instance.BorrowResource(PoolManager.MailScrollViewFilePath).transform;
            mailRoot.AttachChild(item);

            MailItem _MailItem = item.GetComponent<MailItem>();
            // Reads the MailIsCheck-plus-EmailID key that MailItem saves when a mail is opened; it
            // defaults to false.
            mails[i].IsChecked = GameRunningData.LoadData(Pref_Key.MailIsCheck.ToString() + mails[i].EmailID, false);
            _MailItem.InitData(mails[i]);

            // Rows are stacked 80 units apart going down: row 0 sits at y 0 and row 2 at y -160.
            item.localPosition = new Vector3(0, -80 * i, 0);
        }
        noMail.gameObject.SetActive(mails.Count == 0);
        // Springs the scroll panel, mailRoot's parent, back to y 83 with strength 8.
        SpringPanel.Begin(mailRoot.parent.gameObject, new Vector3(0, 83, 0), 8f);
    }

    void refreshMailLstFail(string _err)
    {
        mailRoot.DestroyAllChild();
        noMail.gameObject.SetActive(true);
        SimpleDialog Panel_SimpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
        Panel_SimpleDialog.ShowTips(GlobalText.NetworkConnectionFailed);
    }

    /// <summary>
    /// 删除所有已选择邮件--包括无价值邮件
    /// </summary>
    public void DeleteAllCheckedMail()
    {
        // Only read mails that carry no items or a single Entity item are deleted; read mails with
        // claimable items are kept. Ids are joined with trailing semicolons, so 12 and 15 give
        // "12;15;".
        string _ids = string.Empty;
        for (int i = 0; i < mails.Count; i++)
        {
            if (mails[i].IsChecked)
            {
				if(mails[i].MultipleItem == null || mails[i].MultipleItem.Length == 0)
				{
					_ids += mails[i].EmailID.ToString() + ";";
				}
				else if(mails[i].MultipleItem.Length == 1 && mails[i].MultipleItem[0].Type == (int)Item_Type.Entity	)
				{
					_ids += mails[i].EmailID.ToString() + ";";
				}
            }
        }

        ServerLogic.Instance.serviceMailData = string.Empty;
        ServerLogic.Instance.DeleteMail(UserAccount.Instance.UID, _ids, deleteAllMailLstSuccess, deleteAllMailLstFail);
    }

    void deleteAllMailLstSuccess(string _mailJson)
    {
		RefreshMail();
    }

    /// <summary>
    /// The list is cleared, and because the cache was emptied before the request, RefreshMail
    /// refetches from the server.
    /// </summary>
    void deleteAllMailLstFail(string _err)
    {
        mailRoot.DestroyAllChild();
        noMail.gameObject.SetActive(true);
        RefreshMail();
    }

    /// <summary>
    /// 领取所有邮件中的道具
    /// </summary>
    public void AcceptAllMailAward()
    {
        string _ids = string.Empty;
        for (int i = 0; i < mails.Count; i++)
        {
            MailBean _mail = mails[i];
            // Only mails with a single non-Entity item are claimed, read or not. When none match,
            // no request is sent.
            if(_mail.MultipleItem != null && _mail.MultipleItem.Length == 1 && _mail.MultipleItem[0].Type != (int)Item_Type.Entity)
            {
                _ids += _mail.EmailID.ToString() + ";";
            }
        } 

        if (!_ids.Equals(string.Empty))
        {
            ServerLogic.Instance.serviceMailData = string.Empty;
            ServerLogic.Instance.AcceptMailAward(UserAccount.Instance.UID, _ids, acceptAllMailAwardSuccess, acceptAllMailAwardFail);
        }
    }

    /// <summary>
    /// 领取邮件中的道具请求返回
    /// </summary>
    /// <param name="_mailJson"></param>
    void acceptAllMailAwardSuccess(string _mailJson)
    {
        try
        {
            // The reply's second '|' field is parsed as semicolon-separated ids; for example,
            // "x|12;15" grants the items of mails 12 and 15. Any exception, such as a reply
            // without '|', stops the granting, but the cache is still cleared and the list
            // refreshed.
            int[] _ids = Util.GetIntArrayFromString(_mailJson.Split('|')[1], ';');

            for (int i = 0; i < _ids.Length; i++)
            {
                for (int j = 0; j < mails.Count; j++)
                {
                    MailBean _mail = mails[j];
                    if (_ids[i] == _mail.EmailID)
                    {
                        if (_mail.MultipleItem != null && _mail.MultipleItem.Length == 1 && _mail.MultipleItem[0].Type != (int)Item_Type.Entity)
                        {
                            Util.GetItem(_mail.MultipleItem[0], isPlayVoice: true, hudBack: HudType.None);
                            CollectInfoManager.GetkMail((Item_Type)_mail.MultipleItem[0].Type + "," + _mail.MultipleItem[0].ExtraData + "," + _mail.MultipleItem[0].Amount);
                        }
                    }
                }
            }
        }
        catch
        {

        }

        ServerLogic.Instance.serviceMailData = string.Empty;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL.ToString());
    }

    void acceptAllMailAwardFail(string _err)
    {
        
    }
}
