/*
 * Rewards and drops for a level: fixed gold, experience and score, plus hero-fragment,
 * weapon-fragment and lottery-ticket drops, each with an amount and a probability. Check needs the
 * level to exist in DataManager.Levels and passes both fragment IDs to CheckData with true as the
 * second argument.
 */
using UnityEngine;

/// <summary>
/// 关卡奖励与掉落
/// </summary>
public class LevelRewardData : Data
{
    [CsvColumn]
    public int LevelId { get; set; }

    [CsvColumn]
    public int Score { get; set; }

    [CsvColumn]
    public int Gold { get; set; }

    [CsvColumn]
    public int Experience { get; set; }

    //黄金本保底金币
    [CsvColumn]
    public int LootGoldAmount { get; set; }

    //掉落的角色碎片ID
    [CsvColumn]
    public int LootHeroFragment { get; set; }

    [CsvColumn]
    public int LootHeroFragmentAmount { get; set; }

    [CsvColumn]
    public float LootHeroFragmentProbability { get; set; }

    //掉落的武器碎片ID
    [CsvColumn]
    public int LootWeaponFragment { get; set; }

    [CsvColumn]
    public int LootWeaponFragmentAmount { get; set; }

    [CsvColumn]
    public float LootWeaponFragmentProbability { get; set; }

    //抽奖券
    [CsvColumn]
    public int LootLotteryAmount { get; set; }

    [CsvColumn]
    public float LootLotteryProbability { get; set; }

    /// <summary>关卡要存在，掉落的碎片要在表中</summary>
    public override bool Check()
    {
        // The conditions are evaluated left to right, and evaluation stops at the first one that
        // fails.
        return DataManager.Levels.GetObject(LevelId) != null
            && CheckData.CheckHero(LootHeroFragment, true) && CheckData.CheckWeapon(LootWeaponFragment, true);
    }
}
