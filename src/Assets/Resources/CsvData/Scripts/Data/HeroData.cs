/*
 * Hero catalogue row extending CharacterData: prefab and icon paths, display order, stars and
 * fragments, two skill weapons, a unique-skill weapon and a favourite weapon with cooldowns and
 * unlock levels, and voice sounds. Check passes only when all four weapon IDs pass
 * CheckData.CheckWeapon with false as the second argument. The && chain stops at the first
 * failure.
 */
using UnityEngine;

/// <summary>
/// 角色图鉴（Id为原始ID）
/// </summary>
public class HeroData : CharacterData
{
    public const int TYPE_HERO = 100; //主角
    public const int TYPE_TEAMMATE = 200; //伙伴

    //界面中按名字切换的子节点名
    [CsvColumn]
    public string PrefabName { get; set; }

    //战斗预制
    [CsvColumn(PathPrefix = "Prefab/Hero/", IsResource = true)]
    public string PrefabPath { get; set; }

    //新手指引中展示用预制
    [CsvColumn(PathPrefix = "Prefab/Hero/", IsResource = true)]
    public string UIPrefabPath { get; set; }

    /// <summary>
    /// Each prefixed path column stores its prefix plus the cell without extension, so
    /// "Knight.prefab" becomes "Prefab/UI/HeroHead/Knight"; a blank cell stays empty without the
    /// prefix.
    /// </summary>
    [CsvColumn(PathPrefix = "Prefab/UI/HeroHead/", IsResource = true)]
    public string PrefabHeadPath { get; set; }

    [CsvColumn(PathPrefix = "Prefab/UI/HeroIcon/", IsResource = true)]
    public string PrefabShopIconPath { get; set; }

    [CsvColumn(PathPrefix = "Prefab/UI/HeroSlot/", IsResource = true)]
    public string PrefabSlotIconPath { get; set; }

    //列表顺序，0不显示
    [CsvColumn]
    public int DisplayIndex { get; set; }

    [CsvColumn]
    public int Quality { get; set; }

    [CsvColumn]
    public int MaxStar { get; set; }

    //合成所需碎片
    [CsvColumn]
    public int FragmentTotal { get; set; }

    [CsvColumn]
    public string HeroText { get; set; }

    [CsvColumn]
    public string SkillText { get; set; }

    //专属武器
    [CsvColumn]
    public int FavoriteWeaponID { get; set; }

    //技能1武器
    [CsvColumn]
    public int Weapon1ID { get; set; }

    /// <summary>
    /// Cooldowns are ints, so a cell such as "1.5" fails to parse, is logged and leaves 0.
    /// </summary>
    [CsvColumn]
    public int Weapon1CD { get; set; }

    //技能2武器
    [CsvColumn]
    public int Weapon2ID { get; set; }

    [CsvColumn]
    public int Weapon2CD { get; set; }

    //技能2开放的角色等级
    [CsvColumn]
    public int Weapon2OpenLevel { get; set; }

    //绝技武器
    [CsvColumn]
    public int UniqueSkillWeaponID { get; set; }

    [CsvColumn]
    public int UniqueSkillCD { get; set; }

    //绝技开放的角色等级
    [CsvColumn]
    public int UniqueSkillOpenLevel { get; set; }

    //专属武器伤害系数
    [CsvColumn]
    public float WeaponBuff { get; set; }

    //上阵
    [CsvColumn(PathPrefix = "Sound/", IsResource = true)]
    public string SetBattleSound { get; set; }

    //胜利
    [CsvColumn(PathPrefix = "Sound/", IsResource = true)]
    public string BattleWinSound { get; set; }

    //点击展示时随机播放，逗号分隔
    [CsvColumn]
    public string ShowClickSounds { get; set; }

    /// <summary>角色的四把武器必须在武器表中</summary>
    public override bool Check()
    {
        // A blank weapon cell reaches CheckWeapon as 0, and this method then returns whatever
        // CheckWeapon decides for 0.
        return CheckData.CheckWeapon(FavoriteWeaponID, false) && CheckData.CheckWeapon(Weapon1ID, false)
            && CheckData.CheckWeapon(Weapon2ID, false) && CheckData.CheckWeapon(UniqueSkillWeaponID, false);
    }
}
