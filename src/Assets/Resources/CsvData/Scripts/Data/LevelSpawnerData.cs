/*
 * One spawn point of a level: what it spawns (a monster by ZombieId, another prefab, or loot),
 * when it starts, how often and how many, and where. Check requires
 * CheckData.CheckZombie(ZombieId) to pass, and also requires a nonzero ZombieId, a PrefabPath or a
 * LootPrefabPath.
 */
using UnityEngine;

/// <summary>
/// 刷怪点
/// </summary>
public class LevelSpawnerData : Data
{
    //关卡ID（困难关用对应普通关）
    [CsvColumn]
    public int Level { get; set; }

    //第几阶段开始刷
    [CsvColumn]
    public int StageLevel { get; set; }

    //1只在普通关 2只在困难关 0都刷
    [CsvColumn]
    public int NormalOrHard { get; set; }

    [CsvColumn]
    public int ZombieId { get; set; }

    //不是怪物时的预制（机关等）
    [CsvColumn(IsResource = true)]
    public string PrefabPath { get; set; }

    //Static/Attacking/Free/Passive/Guard
    [CsvColumn]
    public string AttackMode { get; set; }

    //出现概率
    [CsvColumn]
    public float Probability { get; set; }

    //同时存在的上限，0不限
    [CsvColumn]
    public int Capacity { get; set; }

    //总数，0不限
    [CsvColumn]
    public int Count { get; set; }

    //角色到达此处开始刷
    [CsvColumn]
    public float StartX { get; set; }

    [CsvColumn]
    public float StartY { get; set; }

    [CsvColumn]
    public float StartTime { get; set; }

    [CsvColumn]
    public float MinInterval { get; set; }

    [CsvColumn]
    public float MaxInterval { get; set; }

    //固定出生点
    [CsvColumn]
    public float SpawnX { get; set; }

    [CsvColumn]
    public float SpawnY { get; set; }

    //相对出生点
    [CsvColumn]
    public float DistanceX { get; set; }

    [CsvColumn]
    public float DistanceY { get; set; }

    /// <summary>
    /// Stored as "Prefab/Loot/" plus the cell without its extension; a blank cell stays empty,
    /// which is the case Check tests for.
    /// </summary>
    [CsvColumn(PathPrefix = "Prefab/Loot/", IsResource = true)]
    public string LootPrefabPath { get; set; }

    [CsvColumn]
    public int LootValue { get; set; }

    [CsvColumn]
    public int LootCount { get; set; }

    /// <summary>怪物要在表中，刷怪点要刷出东西（怪物、预制或掉落）</summary>
    public override bool Check()
    {
        // CheckZombie runs even when ZombieId is 0. Blank path cells read as string.Empty after
        // loading, so IsNullOrEmpty treats them as absent.
        return CheckData.CheckZombie(ZombieId)
            && (ZombieId != 0 || !string.IsNullOrEmpty(PrefabPath) || !string.IsNullOrEmpty(LootPrefabPath));
    }
}
