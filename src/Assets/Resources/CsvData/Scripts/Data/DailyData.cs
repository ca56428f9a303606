using UnityEngine;

/// <summary>
/// 每日任务：列同成就（Category 为 DailyData_Type），每天从每类中随机一个
/// </summary>
public class DailyData : AchievementData
{
}
