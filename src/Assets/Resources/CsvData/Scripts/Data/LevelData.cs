/*
 * Level row: type, zone and street placement on the map, unlock requirement, quest objective,
 * camera and movement ranges, star thresholds and recommended power. Check fails for a Boss quest
 * whose boss ID, taken from the float QuestObjectiveParam, is 0 or is rejected by
 * CheckData.CheckZombie. Otherwise it passes only if the level named by OpenLevel exists in
 * DataManager.Levels.
 */
using UnityEngine;

/// <summary>
/// 关卡：普通 Id 0~49（0为新手关）；铜钱帮 类型*100+难度(1000101..)；困难 2000100+普通关Id；无尽 3000001
/// </summary>
public class LevelData : Data
{
    public const int TYPE_NORMAL = 1;
    public const int TYPE_BOSS_ASSIGN = 2; //铜钱帮：指定Boss的挑战关
    public const int TYPE_HARD = 3;
    public const int TYPE_ENDLESS = 4;
    /// <summary>
    /// These constants match QuestObjectiveType text exactly; Check compares against a literal
    /// "Boss", which has no constant here.
    /// </summary>
    public const string QUEST_TYPE_Survive = "Survive";
    public const string QUEST_TYPE_Escape = "Escape";
    public const string QUEST_TYPE_Gold = "Gold";

    /// <summary>
    /// Following the Id rule in the class summary, the hard version of normal level 12 has Id
    /// 2000112.
    /// </summary>
    [CsvColumn]
    public int Id { get; set; }

    //Level_Type
    [CsvColumn]
    public int Type { get; set; }

    [CsvColumn]
    public int ZoneId { get; set; }

    [CsvColumn]
    public string ZoneName { get; set; }

    //区域内第几关
    [CsvColumn]
    public int StreetIndex { get; set; }

    //如 1-3
    [CsvColumn]
    public string ZoneId_Index { get; set; }

    //场景街道
    [CsvColumn]
    public int StreetId { get; set; }

    [CsvColumn]
    public string StreetName { get; set; }

    [CsvColumn]
    public string FullStreetName { get; set; }

    //地图上的位置
    [CsvColumn]
    public float StreetLocX { get; set; }

    [CsvColumn]
    public float StreetLocY { get; set; }

    //需通过的普通关
    [CsvColumn]
    public int OpenLevel { get; set; }

    //锁定时的提示
    [CsvColumn]
    public string LevelTips { get; set; }

    //任务类型：QuestObjective_ 后缀
    [CsvColumn]
    public string QuestObjectiveType { get; set; }

    [CsvColumn]
    public string QuestObjectiveTarget { get; set; }

    //Boss关为BossID
    [CsvColumn]
    public float QuestObjectiveParam { get; set; }

    //各阶段目标，逗号分隔
    [CsvColumn]
    public string StageQuestObjectiveTarget { get; set; }

    //各阶段镜头范围，逗号分隔
    [CsvColumn]
    public string CameraRangeX { get; set; }

    //角色出生点
    [CsvColumn]
    public float StartX { get; set; }

    [CsvColumn]
    public float MoveRangeYMin { get; set; }

    [CsvColumn]
    public float MoveRangeYMax { get; set; }

    //二星：剩余血量比例（生存关为剩余波数）
    [CsvColumn]
    public float ScoreLife { get; set; }

    //三星：用时（逃脱关为剩余时间）
    [CsvColumn]
    public float ScoreCombo { get; set; }

    [CsvColumn]
    public int RecommendedFighting { get; set; }

    [CsvColumn]
    public int RecommendAttribute { get; set; }

    //复活战机轰炸伤害
    [CsvColumn]
    public float FighterBombDamage { get; set; }

    /// <summary>Boss关要有Boss，开放关卡要存在</summary>
    public override bool Check()
    {
        // The (int) cast truncates, so a parameter of 1203.7 is checked as boss 1203.
        if (QuestObjectiveType == "Boss" && ((int)QuestObjectiveParam == 0 || !CheckData.CheckZombie((int)QuestObjectiveParam)))
        {
            return false;
        }
        // A blank OpenLevel cell gives 0, so the check then passes only if level 0 exists.
        return DataManager.Levels.GetObject(OpenLevel) != null;
    }
}
