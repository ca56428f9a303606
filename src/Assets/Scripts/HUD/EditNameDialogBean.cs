/*
 * Name-entry dialog for registration. OK trims the input and checks it locally: not empty, at most
 * 8 characters, no space, not all ASCII digits. It shows a tip for the first rule broken, or sends
 * a registration request, and only registSuccess runs the base OK close. Random names arrive from
 * the server as a batch, cached in nameLst and handed out one per request. Closing broadcasts a
 * registration failure and returns every HUD to main.
 */
using System;
using LitJson;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EditNameDialogBean : DialogBean {
    /// <summary>
    /// Cache of server-supplied random names; each Invoke_RndUserName consumes the first entry.
    /// </summary>
    private IList<string> nameLst=new List<string>();
    public UIInput __input;
    public UILabel userNameTxt;

    public EditNameDialogBean() {
    }

    public override Transform Show () {
        return base.Show ();
    }


    /// <summary>
    /// Replaces the base OK without calling it, so the dialog stays open, and in battle paused,
    /// until registSuccess closes it.
    /// </summary>
    public override void OnOkClick () {
        string _input = __input.value;
        Invoke_Regist (_input.Trim ());
    }

    public override void OnCloseClick () {
        base.OnCloseClick ();
        // Broadcast after the base close; afterwards every HUD is closed back to the main screen.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REGIST_FAIL.ToString());
        GameUIControler.m_pIns.CloseAllHudToMain ();
    }



    public void Invoke_Regist(string userName) {
        // Checks run in order and only the first failure is shown. "12345" passes the length and
        // space checks but fails the digit check. After Trim, Contains(" ") only catches inner
        // spaces.
        if (userName.Equals (string.Empty)) {
            (HudManager.Instance.OpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips (GlobalText.NameIsNull);
        } else if (userName.Length > 8) {
            (HudManager.Instance.OpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips (GlobalText.NameIsToLong);
        } else if (userName.Contains (" ")) {
            (HudManager.Instance.OpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips (GlobalText.NameHasSpace);
        } else if (isAllNum(userName)) {
            (HudManager.Instance.OpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips (GlobalText.NameIsAllNum);
        } else {
            // Local checks passed; the reply arrives in registSuccess or registFail.
            ServerLogic.Instance.Regist (userName, string.Empty, registSuccess, registFail);
        }

    }

    /// <summary>
    /// True only when every char code is 48 to 57 ('0' to '9'). An empty string returns true, but
    /// Invoke_Regist rejects empty input before calling this.
    /// </summary>
    private bool isAllNum(string _str){
        for (int i = 0; i < _str.Length;i++){
            int tempChar = _str[i];
            if (tempChar < 48 || tempChar > 57){
                return false;
            }
        }
        return true;
    }

    public void Invoke_RndUserName() {
        // An empty cache triggers a server fetch; getRndNameSuccess refills the list and calls
        // back here to take the first name.
        if (nameLst.Count <= 0) {
            ServerLogic.Instance.GetRndName( getRndNameSuccess, getRndNameFail, true);
        } else {
            // The name is put in both the label and the input, then removed so the next request
            // gets the following one.
            userNameTxt.text = nameLst [0];
            __input.value = nameLst [0];
            nameLst.RemoveAt (0);
        }

    }

    void registSuccess(string _param) {
        // The reply is split on '|' and only the second field is parsed as JSON.
        JsonData _jsb = JsonMapper.ToObject (_param.Split ('|') [1]);
        UserAccount.Instance.RegistSuccess (_jsb);
        (HudManager.Instance.OpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips (GlobalText.RegistSuccess);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REGIST_SUCCESS.ToString());
        // Calls DialogBean's OnOkClick, not the override above, so the dialog closes and the time
        // scale and count are restored.
        base.OnOkClick ();
    }
    void registFail(string _param) {
        // Codes -10, -11 and -12 map to specific tips; 0 and every other code show the
        // network-failure tip.
        int ERROR_CODE = JsonUtil.GetErrorCode (_param);

        if (ERROR_CODE == -10) {
            (HudManager.Instance.OpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips (GlobalText.NameHasUsed);
        } else if (ERROR_CODE == -11) {
            (HudManager.Instance.OpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips (GlobalText.FormatError);
        }else if (ERROR_CODE == -12) {
            (HudManager.Instance.OpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips (GlobalText.NameIsDisharmony);
        } else if (ERROR_CODE == 0) {
            (HudManager.Instance.OpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips (GlobalText.NetworkConnectionFailed);
        } else {
            (HudManager.Instance.OpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips (GlobalText.NetworkConnectionFailed);
        }
    }

    public void getRndNameSuccess(string _param) {
        // The raw reply is stored on ServerLogic before anything is parsed.
        ServerLogic.Instance.serviceUserData = _param;
        JsonData json = JsonMapper.ToObject (_param.Split ('|') [1]) ["u_name"];
        // A missing u_name leaves the cache, label and input untouched.
        if (json != null && !json.Equals (string.Empty)) {
            nameLst.Clear ();
            for (int i = 0; i < json.Count; i ++) {
                nameLst.Add (json [i].ToString ());
            }
            // Takes the first fetched name; if u_name held no entries, the list stays empty and
            // this requests again.
            Invoke_RndUserName ();
        }
    }
    void getRndNameFail(string _param) {
        (HudManager.Instance.OpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips (GlobalText.NetworkConnectionFailed);
    }    
}
