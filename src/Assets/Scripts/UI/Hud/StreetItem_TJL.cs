/*
 * An entry for one TJL level type. Init stores the type, shows the matching child under "Type" and
 * stores the returned transform, then calls RefreshUI, which reads it. Init must therefore run
 * before RefreshUI. RefreshUI gathers the Type 2 levels of this type and counts the ones already
 * opened into degree. It keeps the highest open id as the level to start, then sets the Lock,
 * Unlock, Count, Point and ScoreIcons children. RefreshUI also runs on each LEVEL_UPGRADE
 * broadcast while enabled. Invoke_ChooseLevel passes the level id and degree to the TJL quest
 * panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StreetItem_TJL : MonoBehaviour
{
    public LevelData m_LevelData;

    public int TJLType = 0;

    private bool locked = false;
    private Transform typeRoot;
    /// <summary>
    /// Number of opened levels of this type. It also sets the star count and is passed to the quest
    /// panel.
    /// </summary>
    private int degree = 0;

    void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.LEVEL_UPGRADE.ToString(), RefreshUI);
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LEVEL_UPGRADE.ToString(), RefreshUI);
    }

    public void Init(int type)
    {
        degree = 0;
        TJLType = type;
        typeRoot = transform.FindChild("Type").SetChildActive(TJLType.ToString());
        RefreshUI();
    }
    
    public void RefreshUI()
    {
        List<LevelData> levels = new List<LevelData>();
        foreach (LevelData data in DataManager.Levels.Objects)
        {
            if (Util.GetTJLType(data.Id) == TJLType && data.Type == 2)
            {
                levels.Add(data);
            }
        }
        int currLevel = GameRunningData.Instance.CurrLevel;
        // Reset on each refresh so repeated broadcasts do not add up. m_LevelData is not reset and
        // only moves to higher ids. For example, if ids 301 and 302 are open, degree is 2 and the
        // level is 302.
        degree = 0;
        foreach (LevelData data in levels)
        {
            if (data.OpenLevel > currLevel)
            {
                continue;
            }
            degree += 1;
            if (m_LevelData == null)
            {
                m_LevelData = data;
            }
            else
            {
                if (m_LevelData.Id < data.Id)
                {
                    m_LevelData = data;
                }
            }
        }
        //状态
        locked = degree == 0;


        for (int i = 0; i < typeRoot.childCount; i++)
        {
            GameObject typeChild = typeRoot.GetChild(i).gameObject;

            if (typeChild.name.Equals("Lock"))
            {
                typeChild.SetActive(locked);
            }
            else if (typeChild.name.Equals("Unlock"))
            {
                typeChild.SetActive(!locked);
                if (!locked)
                {
                    UIButton button = null;
                    button = typeChild.GetComponent<UIButton>();
                    // Binds the button's click to Invoke_ChooseLevel by method name.
                    EventDelegate sei = new EventDelegate(this, "Invoke_ChooseLevel");

                    EventDelegate.Add(button.onClick, sei);
                }
            }
            else if (typeChild.name.Equals("Count"))
            {
                typeChild.SetActive(!locked);
                if (!locked)
                {
                    int count = GameRunningData.GetTJLTypeCount(TJLType);
                    // Zero attempts shows a fixed message. Otherwise the remaining count is
                    // formatted with the type's default count.
                    string message = count == 0 ? "重置副本" : string.Format( GlobalText.TJLCountTips, count, Util.GetTJLTypeDefaultCount(TJLType));
                    typeChild.GetComponent<UILabel>().text = message;
                }
            }
            else if (typeChild.name.Equals("Point"))
            {
                typeChild.SetActive(!locked);
                // This call overrides the one above, so Point shows only when unlocked with
                // attempts left.
                typeChild.SetActive(!locked && GameRunningData.GetTJLTypeCount(TJLType) > 0);
                if (typeChild.activeSelf)
                {
                    typeChild.GetComponent<UILabel>().text = GameRunningData.GetTJLTypeCount(TJLType).ToString();
                }
            }
            else if (typeChild.name.Equals("ScoreIcons"))
            {
                for (int j = 0; j < typeChild.transform.childCount; j++)
                {
                    Transform subChild = typeChild.transform.GetChild(j);
                    if (subChild.name.Equals("Root"))
                    {
                        subChild.SetChildActiveForStar(degree);
                    }
                }
            }
        }
    }

    public void Invoke_ChooseLevel()
    {
        if (locked)
        {
            return;
        }

        // A missing level runs Init again with the same type to pick one.
        if (m_LevelData == null)
        {
            Init(TJLType);
        }
        if (GameRunningData.GetTJLTypeCount(TJLType) <= 0)
        {
            SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
            dialog.ShowTips(GlobalText.NotEnoughTimes);
            return;
        }
        (HudManager.Instance.OpenHud(HudType.PanelTJLQuest, false, HudType.None, true).BaseWin as QuestTJLUIControler).InitData(m_LevelData.Id, degree);
    }
}
