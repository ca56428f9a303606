/*
 * Daily-award dialog with two layouts chosen by now. The current layout shows the last slot data
 * for the VIP id of an open PanelDailyAwards hud, or id 0 if that hud is closed. The next layout
 * passes no slot data. Closing the current layout chains into the next one. Closing the next
 * layout opens PanelActive, at most once per saved flag.
 */
using UnityEngine;

public class DialogDailyAward : DialogBean
{
    public GameObject nowRoot;
    public GameObject nextRoot;
    public DailyAwardsUI _dailyAwardsUI;

    public bool now = true;

    public void RefreshUI()
    {
        HudBase dailyAwardHud = HudManager.Instance.GetOpenHud(HudType.PanelDailyAwards);
        int vipId = 0;
        if (dailyAwardHud != null)
        {
            vipId = ((DailyAwardsUIControler)dailyAwardHud.BaseWin).currVIPID;
        }
        if (now)
        {
            nowRoot.SetActive(true);
            nextRoot.SetActive(false);
            _dailyAwardsUI.Init(DailyAwardsControler.Instance.getLastSlotData(vipId), null, vipId);
        }
        else
        {
            nowRoot.SetActive(false);
            nextRoot.SetActive(true);
            _dailyAwardsUI.Init(null, null, vipId);
        }
    }

    public override void OnCloseClick()
    {
        // The base close runs first. If this was the only dialog, the host closes, and the OpenHud
        // call below reopens it for the next layout.
        base.OnCloseClick();
        if (now)
        {
            ((DialogUIControl)(HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin)).ShowDailyAward(false);
        }
        else if (!GameRunningData.LoadData<bool>(Pref_Key.ShowActive.ToString()) && PGIAPManager.sharedInstance.ActiveDeclaration == 1)
        {
            // The flag is saved before opening, so later closes of the next layout skip
            // PanelActive.
            GameRunningData.SaveData(Pref_Key.ShowActive.ToString(), true);
            HudManager.Instance.OpenHud(HudType.PanelActive);
        }

    }
}
