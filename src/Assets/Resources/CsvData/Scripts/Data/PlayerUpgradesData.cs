/*
 * One player level: the experience needed to reach the next level, and the unlocked item given as
 * a type, an extra ID and an amount.
 */
using UnityEngine;

/// <summary>
/// 玩家等级：升到下一级的经验与解锁奖励
/// </summary>
public class PlayerUpgradesData : Data
{
    [CsvColumn]
    public int FromLevel { get; set; }

    [CsvColumn]
    public int Experience { get; set; }

    [CsvColumn]
    public string UnLockTitle { get; set; }

    [CsvColumn]
    public string UnLockTips { get; set; }

    //Item_Type
    [CsvColumn]
    public int UnLockType { get; set; }

    [CsvColumn]
    public int ExtraData { get; set; }

    [CsvColumn]
    public int Amount { get; set; }
}
