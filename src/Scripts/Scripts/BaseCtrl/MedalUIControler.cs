/*
 * Fills two lists each time the panel is enabled: achievements, and today's daily tasks, each in
 * the order MedalControler returns them. Every refresh destroys the old rows and borrows fresh
 * ones from the pool. Each row's Init gets its data, the daily flag and this controller.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 勋章界面（PanelMedal）：成就列表和今天的每日任务，完成的排在前面，可领取一次奖励
/// </summary>
public class MedalUIControler : BaseWin
{
    public Transform achievementRoot;
    public Transform dailyRoot;

    public override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    public void Refresh()
    {
        ShowList(achievementRoot, PoolManager.AchievementItemFilePath, MedalControler.GetAllAchievementDataShouldShow().ToArray(), false);
        ShowList(dailyRoot, PoolManager.AchievementItemDailyFilePath, MedalControler.GetAllDailyDataShouldShow().ToArray(), true);
    }

    void ShowList(Transform root, string itemPath, AchievementData[] datas, bool isDaily)
    {
        // Clears the previous rows first, so repeated refreshes don't stack duplicate rows.
        root.DestroyAllChild();
        for (int i = 0; i < datas.Length; i++)
        {
            Transform item = PoolManager.Instance.BorrowResource(itemPath).transform;
            root.AttachChild(item);
            // Rows stack downward 100 units apart by index: row 0 sits at y 0 and row 3 at y -300.
            item.localPosition = new Vector3(0, -100 * i, 0);
            item.GetComponent<AchievementItem>().Init(datas[i], isDaily, this);
        }
    }
}
