/*
 * Adds level locks to a MainButton. A Lock object is shown, and clicks are blocked with a tip
 * dialog, while the stage progress is below openLevel or the stored player level is below
 * openHeroLevel. A value of 0 turns that check off. The lock is refreshed at Start and on each
 * LEVEL_UPGRADE broadcast while the button is enabled.
 */
using UnityEngine;
using Broadcast;

public class MainButtonLock : MainButton {

    public GameObject Lock;

    public int openLevel;

    public int openHeroLevel;

    #region 广播监听
    void OnEnable() {
        // The listener is added here and removed in OnDisable, so disabled buttons do not react to
        // level changes.
        BroadcastMsg.Instance.AddListener(MSG_HUD.LEVEL_UPGRADE.ToString(), SetLock);
    }

    void OnDisable() {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LEVEL_UPGRADE.ToString(), SetLock);
    }

    #endregion

    public override void Start() {
        SetLock();

        base.Start();
    }

    // 设置按钮是否锁住。当战斗等级小于开放等级的情况下开启锁
    public void SetLock() {
        // If no player level has been saved, the level counts as 1.
        int currentLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        // && binds tighter than ||, so this reads (stage lock) or (player-level lock).
        if (Lock != null) Lock.gameObject.SetActive(openLevel > 0 && GameRunningData.Instance.CurrLevel < openLevel || (openHeroLevel > 0 && currentLevel < openHeroLevel));
    }

    public override void OnClick() {
        int currentLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        // The stage requirement is checked first; if both fail, only the stage tip is shown.
        if (openLevel > 0 && GameRunningData.Instance.CurrLevel < openLevel) { //弹框提醒关卡
            SimpleDialog tSimpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            tSimpleDialog.ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(openLevel).ZoneId_Index));
            return;
        }

        if (openHeroLevel > 0 && currentLevel < openHeroLevel) {//弹框提醒等级
            SimpleDialog tSimpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            tSimpleDialog.ShowTips(string.Format(GlobalText.UnLockTips2, openHeroLevel));
            return;
        }

        // Reached only when both requirements pass; a blocked click neither selects the button nor
        // raises the event.
        base.OnClick();
    }
}
