using UnityEngine;

/// <summary>
/// 每日奖励：Id = VIP类型*100 + 第几天(1~30)
/// </summary>
public class DailyAwardsData : SlotData
{
}
