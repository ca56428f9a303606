/*
 * Shows one mail in detail and claims or deletes it with a single button. InitData chooses the
 * layout. A single Entity item shows the entityRoot picture named by its ExtraData, several items
 * set the button to "领取", and every other case sets it to "删除". DeletMail sends the mail id to
 * AcceptMailAward. On success, multi-item mails grant each item locally; after either outcome, the
 * window refreshes the list and closes.
 */
using System;
using UnityEngine;
using Broadcast;

public class MailInfoUIControler : BaseWin
{
    public MailBean mailBean;

    public UILabel userName;
    public UILabel title;
    public UILabel content;

    public GameObject entityRoot;
    public Transform picShow;
    public UILabel buttonText;

    public void InitData(MailBean _mailbean)
    {
        mailBean = _mailbean;
        userName.text = UserAccount.Instance.UName;
        title.text = mailBean.Title;
        content.text = mailBean.Content;

        if (mailBean.MultipleItem != null && mailBean.MultipleItem.Length == 1 && mailBean.MultipleItem[0].Type == (int)Item_Type.Entity)
        {
            entityRoot.SetActive(true);
            picShow.SetChildActive(mailBean.MultipleItem[0].ExtraData.ToString());
            buttonText.text = "删除";
        }
        else if (mailBean.MultipleItem != null && mailBean.MultipleItem.Length > 1)
        {
            buttonText.text = "领取";
            entityRoot.SetActive(false);
        }
        else
        {
            entityRoot.SetActive(false);
            buttonText.text = "删除";
        }
    }

    public void DeletMail()
    {
        ServerLogic.Instance.AcceptMailAward(UserAccount.Instance.UID, mailBean.EmailID.ToString(), acceptMailAwardSuccess, acceptMailAwardFail);
    }

    private void acceptMailAwardSuccess(string _param)
    {
        if (mailBean.MultipleItem != null && mailBean.MultipleItem.Length > 1)
        {
            for (int i = 0; i < mailBean.MultipleItem.Length; i++)
            {
                Util.GetItem(mailBean.MultipleItem[i], isPlayVoice:true, hudBack:HudType.None);          
            }
        }

        // Clearing serviceMailData makes MailUIControler.RefreshMail fetch from the server instead
        // of reusing the cached JSON.
        ServerLogic.Instance.serviceMailData = string.Empty;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL.ToString());
        this.CloseOwn();
    }

    private void acceptMailAwardFail(string _param)
    {
        ServerLogic.Instance.serviceMailData = string.Empty;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL.ToString());
        this.CloseOwn();
    }
}
