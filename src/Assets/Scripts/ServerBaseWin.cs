/*
 * Base for HUD windows that talk to the server. Each time a window is enabled, it checks
 * registration. An unregistered user gets a random name, either cached or fetched from the server,
 * shown in the edit-name dialog. Registration result broadcasts reach the RegistSuccess and
 * RegistFail hooks only while the window is enabled.
 */
using UnityEngine;
using Broadcast;

/// <summary>
/// 做为连接服务器的PanelHud的基类，需要连接网络和与服务器交互信息的Hud
/// 都需继承自该类
/// 以此方式确保逻辑的正确
/// </summary>
public class ServerBaseWin : BaseWin
{
    /// <summary>
    /// Returns true only for a registered user; false means the name flow has started. OnEnable
    /// ignores this result.
    /// </summary>
    public virtual bool InitUserData()
    {
        if(!UserAccount.Instance.IsRegisted)
        {
			// A name cached by an earlier GetRndNameSuccess is reused instead of asking the server
			// again.
			if(string.IsNullOrEmpty(ServerLogic.Instance.serviceUserData))
			{
				ServerLogic.Instance.GetRndName (GetRndNameSuccess, GetRndNameFail);
			}
			else
			{
				GetRndNameSuccess(ServerLogic.Instance.serviceUserData);
			}
            return false;
        }

        return true;
    }

    public override void OnEnable()
    {
        base.OnEnable();

        InitUserData();

        BroadcastMsg.Instance.AddListener(MSG_HUD.REGIST_SUCCESS.ToString(), RegistSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REGIST_FAIL.ToString(), RegistFail);
    }

    public override void OnDisable()
    {
        base.OnDisable();

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REGIST_SUCCESS.ToString(), RegistSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REGIST_FAIL.ToString(), RegistFail);
    }

    /// <summary>
    /// Empty hooks for subclasses to react to registration broadcasts.
    /// </summary>
    public virtual void RegistSuccess()
    {

    }

    public virtual void RegistFail()
    {

    }

    public virtual void GetRndNameFail(string _param)
    {
        Debug.Log("getRndNameFail:" + _param);
        // Opens the dialog with the connect-fail text and passes CloseAllHudToMain as its
        // callback.
        DialogUIControl Panel_Dialog = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
        Panel_Dialog.ShowConnectFail(GlobalText.ConnectFail, GameUIControler.m_pIns.CloseAllHudToMain);
    }

    public virtual void GetRndNameSuccess(string _param)
    {
        // Caches the name for later InitUserData calls.
        ServerLogic.Instance.serviceUserData = _param;
        DialogUIControl Panel_Dialog = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
        Panel_Dialog.ShowEditName(_param);
    }
}
