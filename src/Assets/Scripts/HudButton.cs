/*
 * Runs a button that opens a HUD panel unless a stage or player-level requirement blocks it.
 * OnEnable takes the stage requirement from the HUD table, shows either the Lock or UnLock object,
 * and, if LockHide is set, can turn the button edge-on a moment later. A click or a press goes to
 * MyTrigger, depending on pressTrigger. MyTrigger shares a 0.7 second cooldown timestamp on
 * GameUIControler with other buttons, plays a sound, and shows an unlock tip if locked. Otherwise
 * it opens the panel and then runs the onClick delegates.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudButton : MonoBehaviour
{
    public HudType lastHud;
    public HudType hudType;//打开的Hud
    public bool openHud = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public GameObject Lock;
    public GameObject UnLock;
    public int openLevel;
    public int openHeroLevel;
    public bool LockHide;

	public bool pressTrigger;

    public bool lockFlag
    {
        get
        {
			int level = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
            // Each requirement counts only when above zero. For example, openLevel 5 with
            // CurrLevel 3 is locked; openHeroLevel 10 with a saved Player_Level of 10 is not.
            return (openLevel > 0 && GameRunningData.Instance.CurrLevel < openLevel) || (openHeroLevel > 0 && level < openHeroLevel);
        }
    }

    void OnEnable()
    {
        HudCsvData hudData = DataManager.HudCsvDatas.GetObject(hudType.ToString());
        if (hudData == null)
        {
            return;
        }
        // The table value replaces any openLevel set in the inspector, while openHeroLevel keeps
        // its inspector value.
        openLevel = DataManager.HudCsvDatas.GetObject(hudType.ToString()).OpenLevel;
        if (Lock != null)
            Lock.gameObject.SetActive(lockFlag);
        if (UnLock != null)
            UnLock.gameObject.SetActive(!lockFlag);
        if (LockHide)
        {
            // HideSelf runs 0.05 seconds later and reads lockFlag again at that time.
            Invoke("HideSelf", 0.05f);
        }
    }
    void HideSelf()
    {
        if (lockFlag)
        {
            // A 90 degree turn on X puts the flat widget edge-on, hiding it while the object stays
            // active.
            transform.localEulerAngles = new Vector3(90, 0, 0);
        }
        else
        {
            transform.localEulerAngles = Vector3.zero;
        }
    }

    public virtual void OnClick()
    {
		if (!pressTrigger)
			MyTrigger();
    }

	public virtual void OnPress(bool isDown)
	{
		if (isDown && pressTrigger)
			MyTrigger();
	}

	public virtual void MyTrigger()
	{
		if (GameUIControler.m_pIns != null)
        {
			// If the last HUD button fired 0.5 seconds ago, this one is ignored and does not
			// update the timestamp.
			if (Time.realtimeSinceStartup - GameUIControler.m_pIns.hudButtonTime < 0.7f)
			{
				return;
			}
			GameUIControler.m_pIns.hudButtonTime = Time.realtimeSinceStartup;
        }
		AudioManager.PlaySound(AudioManager.SelectFilePath, 0.5f, 1f);

		int level = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
		if (openLevel > 0 && GameRunningData.Instance.CurrLevel < openLevel)
		{
			(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(openLevel).ZoneId_Index));
			return;
		}
		if (openHeroLevel > 0 && level < openHeroLevel)
		{
			(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(string.Format(GlobalText.UnLockTips2, openHeroLevel));
			return;
		}
		
		if (openHud)
		{
			// The first time on iOS, the endless panel opens only after the dialog is confirmed,
			// which also saves RankTip. Closing the dialog leaves the flag unset, so the dialog is
			// asked again next time.
			if ((hudType == HudType.PanelEndLess) && (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS) && !GameRunningData.LoadData(Pref_Key.RankTip.ToString(), false))
			{
                (HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl).ShowTipDialog(GlobalText.DialogTitleTip, GlobalText.DialogTip1, GlobalText.DialogOk, GlobalText.DialogClose, delegate() {
                    GameRunningData.SaveData(Pref_Key.RankTip.ToString(), true);
                    HudManager.Instance.OpenHud(hudType, true, lastHud, true);
                }, null);
			}
			else
			{
		        HudManager.Instance.OpenHud(hudType, true, lastHud, true);
			}
		}
		// These delegates run even when openHud is false; only the cooldown and the lock checks
		// stop them.
		EventDelegate.Execute(onClick);
	}
}
