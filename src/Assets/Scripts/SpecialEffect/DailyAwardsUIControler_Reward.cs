/*
 * A coroutine that rebuilds the reward list, adding one pooled item per frame for each table row
 * whose Id hundreds part matches currVIPID.
 */
using UnityEngine;
using System.Collections;

public partial class DailyAwardsUIControler
{
    // 列出当前 VIP 类型(0 为普通)的 30 天奖励
    IEnumerator InitDailyReward()
    {
        dailyAwardBoxUIGrid.DestroyAllChild();
        int i = 0;
        foreach (DailyAwardsData data in DataManager.DailyAwardsDatas.Objects)
        {
            // Integer division picks the group. For example, Id 203 belongs to VIP type 2, and Id
            // 15 belongs to type 0.
            if (data.Id / 100 != currVIPID)
                continue;
            Transform item = PoolManager.Instance.BorrowResource(PoolManager.DailyAwardItemFilePath).transform;
            dailyAwardBoxUIGrid.AttachChild(item);
            // Rows are stacked 100 units apart downward in table order.
            item.localPosition = new Vector3(0, -100 * i, 0);
            item.GetComponent<DailyAwardsUI>().Init(data, this, currVIPID);
            i++;
            // Yielding after each item spreads the creation over frames, one row per frame.
            yield return null;
        }
    }
}
