/*
 * Window that briefs the player on a chosen level and starts it. InitData must run first: it
 * stores the level, passes it to the QuestUI, fills the tip and the attempt counter, and plays a
 * door sound. The button handlers then read the stored level. Invoke_OpenTeam switches to the team
 * panel. Invoke_AcceptTask checks the zone lock and remaining attempts, records the level id, and
 * loads the Battle scene through the loading panel.
 */
using System;
using UnityEngine;

public class QuestUIControler : BaseWin
{
    public GameObject[] m_GiftFlag;//宝箱标记

    private LevelData m_LevelData;//当前关卡

    public QuestUI _questUI;//任务UI

    public UILabel m_Tips;//小贴士

    public UILabel levelCount;

    public ShiYongWFZ shiyongWFZ;

    public virtual void InitData(LevelData levelData)//重置界面UI
    {
        m_LevelData = levelData;
        _questUI.InitData(m_LevelData);
        if (m_Tips != null)
        {
            m_Tips.text = "[edc02f]TIPS:[-]" + GlobalText.TipsText;
        }
        if (levelCount != null)
        {

			// Type 3 levels show their own hard-mode attempts. Type 4 levels show the shared
			// ENDLESS attempt count. All other types hide the counter.
			if(levelData.Type == 3){
                levelCount.gameObject.SetActive(true);
				levelCount.text = GameRunningData.GetHardLevelCount(levelData.Id).ToString();
			}else if (levelData.Type == 4)
			{
                levelCount.gameObject.SetActive(true);
                levelCount.text = GameRunningData.GetTJLTypeCount((int)TJLType.ENDLESS).ToString();
			}
			else{
                levelCount.gameObject.SetActive(false);
			}
        }
        if (shiyongWFZ != null)
        {
            shiyongWFZ.InitData(m_LevelData);
        }
        AudioManager.PlaySound(AudioManager.CloseDoorFilePath, 0.1f, 1f);
    }

    public void Invoke_OpenTeam()//开队伍事件
    {
        CloseOwn();
        AudioManager.PlaySound(AudioManager.SelectFilePath, 0.5f, 1);
        // Endless levels pass PanelEndLess instead of PanelMap as the second panel argument.
        if (m_LevelData.Type == 4)
        {
            HudManager.Instance.OpenHud(HudType.PanelTeam, true, HudType.PanelEndLess, true);
        }
        else
        {
            HudManager.Instance.OpenHud(HudType.PanelTeam, true, HudType.PanelMap, true);
        }
    }

    public void Invoke_AcceptTask()//开始战斗事件
    {
        EnterBattle();
    }

    private void EnterBattle()
    {
        // A missing level or a locked zone stops the start with a "not opened" tip.
        if (m_LevelData == null || Util.ZoneIsLock(m_LevelData.ZoneId))
        {
            SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
            dialog.ShowTips(GlobalText.LevelNotOpened);
            return;
        }
        if (m_LevelData.Type == 3)
        {
            if(GameRunningData.GetHardLevelCount(m_LevelData.Id) <= 0){
                SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
                dialog.ShowTips(GlobalText.NotEnoughTimes);
                return;
            }
        }
        else if (m_LevelData.Type == 4)
        {
            if (GameRunningData.GetTJLTypeCount((int)TJLType.ENDLESS) <= 0)
            {
                SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
                dialog.ShowTips(GlobalText.NotEnoughTimes);
                return;
            }
            // Tells any enabled SlotButton to stop its music before the battle loads.
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.STOP_SLOT_MUSIC.ToString());
        }

        if (m_LevelData.Id > 0)
        {
            CollectInfoManager.TdEnterLevelOne();
        }
        // Set before LevelStart reads it, so the reported id is this level's.
        GameRunningData.Instance.LevelId = m_LevelData.Id;
        CollectInfoManager.LevelStart(new String[] { GameRunningData.Instance.LevelId.ToString() });
        AudioManager.PlaySound(AudioManager.ClickFilePath, 0.1f, 1);

        GameRunningData.Instance.LastResult = true;
        (HudManager.Instance.OpenHud(HudType.PanelLoading, false, HudType.None, true).BaseWin as Loading).ApplicationLoadLevel(SceneName.Battle);
    }

}
