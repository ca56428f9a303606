/*
 * A level node on the map. Init looks the level up and decides whether it is locked: a Type 1
 * level locks above CurrLevel + 1, a Type 3 level above CurrLevel_Hard + 1, and other types never
 * lock. It then shows stars, a Lock, Cur or Pass status, a name and the lock tip. A click runs
 * Invoke_ChooseLevel, which opens the right quest panel; Type 4 levels first pass season checks.
 * After that the click may offer a weapon gift.
 */
using System;
using UnityEngine;

public class StreetItem : MonoBehaviour
{
    public LevelData m_LevelData;
    public Transform curTypeRoot;
    public Transform effectRoot;
    public Transform scoreIcons;
    public UILabel levelName;

    /// <summary>
    /// 锁定提示
    /// </summary>
    public UILabel levelTips;

    public int LevelID = 0;

    private bool locked = false;

    public void Init(int _LevelID)
    {
        locked = false;
        LevelID = _LevelID;
        this.m_LevelData = DataManager.Levels.GetObject(LevelID);

        // For example, with CurrLevel 5 a Type 1 level 6 is open and level 7 is locked.
        if (m_LevelData.Type == 1)
        {
            if (m_LevelData.Id > GameRunningData.Instance.CurrLevel + 1)
            {
                locked = true;
            }
        }
        else if (this.m_LevelData.Type == 3)
        {
            if (m_LevelData.Id > GameRunningData.Instance.CurrLevel_Hard + 1)
            {
                locked = true;
            }
        }
        else if (m_LevelData.Type == 4)
        {
            locked = false;
        }


        gameObject.SetActive(true);

        //成绩星星
        if (scoreIcons != null)
        {
            int gotScorce = Util.GetCurLevelStarCount(LevelID);
            // Stars appear only on unlocked levels that have earned at least one.
            if (gotScorce > 0 && !locked)
            {
                scoreIcons.SetChildActiveForStar(gotScorce);
            }
            else
            {
                scoreIcons.SetChildActive(string.Empty);
            }
        }

        string status = string.Empty;
        // currLevel is the next playable id. Type 4 uses the level's own id, so an unlocked
        // endless node is always Cur. Other types keep 0, so a positive id gets an empty status.
        // With CurrLevel 5, Type 1 ids 6, 4 and 7 become Cur, Pass and Lock.
        int currLevel = 0;
        if (this.m_LevelData.Type == 3)
        {
            currLevel = GameRunningData.Instance.CurrLevel_Hard + 1;
        }
        else if (m_LevelData.Type == 1)
        {
            currLevel = GameRunningData.Instance.CurrLevel + 1;
        }
        else if (this.m_LevelData.Type == 4)
        {
            currLevel = m_LevelData.Id;
        }

        if (locked)
        {
            status = "Lock";
        }
        else
        {
            if (LevelID == currLevel)
            {
                status = "Cur";
            }
            else if (LevelID < currLevel)
            {
                status = "Pass";
            }
        }


        if (effectRoot != null)
        {
            effectRoot.SetChildActive(status);
        }
        if (curTypeRoot != null)
        {
            curTypeRoot.SetChildActive(status);
        }
        if (levelName != null)
        {
            // The indexer requires every objective type to be a key of QuestTypeDesc. Boss levels
            // show the raw type string; others show the description with zone and street, such as
            // "desc 2-3".
            string defaultText = GlobalText.QuestTypeDesc[m_LevelData.QuestObjectiveType];
            levelName.text = m_LevelData.QuestObjectiveType.Equals("Boss") ? m_LevelData.QuestObjectiveType : defaultText + " " + m_LevelData.ZoneId + "-" + m_LevelData.StreetIndex;
        }

        if (levelTips != null)
        {
            // The tip is visible only when the level is locked and has tip text.
            levelTips.gameObject.SetActive(locked && !string.IsNullOrEmpty(m_LevelData.LevelTips));
            levelTips.text = m_LevelData.LevelTips;
        }
    }

    public void Invoke_ChooseLevel()
    {
        if (locked)
        {
            SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
            dialog.ShowTips(GlobalText.MainLineLockTips);
            return;
        }
        if (m_LevelData == null)
        {
            m_LevelData = (DataManager.Levels.GetObject(LevelID));
        }

        // Hard levels with no attempts left are refused before any panel opens.
        if (m_LevelData.Type == 3 && GameRunningData.GetHardLevelCount(LevelID) <= 0)
        {
            SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
            dialog.ShowTips(GlobalText.NotEnoughTimes);
            return;
        }
        if (m_LevelData.Type == 4)
        {
            // The season check runs only when the endless panel is open. A null rankSeasonInfo
            // there means no season is running.
            HudBase endless = HudManager.Instance.GetHud(HudType.PanelEndLess);
            if (endless != null)
            {
                if ((endless.BaseWin as EndlessUIControler).rankSeasonInfo == null)
                {
                    DialogUIControl dialog = HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl;
                    dialog.ShowConnectFail(GlobalText.NoSeasonTime, null);
                    return;
                }
            }
            long seasonEndTime = GameRunningData.LoadData(Pref_Key.SeasonEndTime.ToString(), 0L);
            // The saved season end is in seconds, and the server time in milliseconds is divided
            // by 1000 with integer division. With an end of 10000 and a time of 9,000,000 ms, 1000
            // seconds are left. That is under 1800, so the player must confirm before the quest
            // panel opens.
            long leftSeconds = seasonEndTime - DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime(false)) / 1000;
            if (leftSeconds < 1800)//倒计时不够
            {
                DialogUIControl dialog = HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl;
                dialog.ShowTipDialog(GlobalText.DialogTitleTip, GlobalText.DialogTip2, GlobalText.DialogOk, GlobalText.DialogClose, delegate()
                {
                    (HudManager.Instance.OpenHud(HudType.PanelEndlessQuest, false, HudType.None, true).BaseWin as QuestUIControler).InitData(m_LevelData);
                }, null);
            }
            else
            {
                (HudManager.Instance.OpenHud(HudType.PanelEndlessQuest, false, HudType.None, true).BaseWin as QuestUIControler).InitData(m_LevelData);
            }
        }
        else
        {
            (HudManager.Instance.OpenHud(HudType.PanelQuest, false, HudType.None, true).BaseWin as QuestUIControler).InitData(m_LevelData);
        }
    }

    /// <summary>
    /// NGUI sends OnClick to this object when it is clicked. The level is always chosen first, and
    /// the gift offer is skipped while a guide is in progress.
    /// </summary>
    void OnClick()
    {
        Invoke_ChooseLevel();
        if (GuideUIControler.IsGuideProcess())
        {
            return;
        }
        bool isOpenHuangJin = HXController.Instance.CheckFuncIsActive(HXController.HxFuncType.GiftWeapon.GetDescription(), HXController.GiftFuncType.IsOpen);
        // Gift 29 is offered only when the skin is not bought, the gift function is active and the
        // level id is odd.
        if (!GameRunningData.Instance.GoldWeaponSkinIsBuy && isOpenHuangJin && m_LevelData.Id % 2 == 1)
        {
            GiftData data = DataManager.GiftDatas.GetObject(29);
            (HudManager.Instance.OpenHud(HudType.GiftWeapon, false, HudType.None, true).BaseWin as Gift).Show(data, null, null);
        }
    }
}
