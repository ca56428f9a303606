using UnityEngine;

/// <summary>
/// 每日任务（与成就同样显示和领取，大厅的红点把两者放在一起数）
/// </summary>
public class DailyData : AchievementData
{
    //Category: DailyData_Type
}
