/*
 * Caches every CSV table in one name-keyed dictionary, so each static property parses its asset
 * once and then returns the same object. LoadCsvBattle drops the whole cache and the per-level
 * spawner cache, so later reads parse again. LoadCsvLevel only warms three tables ahead of use.
 * Level spawners form a second cache on top of the LevelSpawner table, filtered per level. A
 * missing asset is logged and cached as a table built by the parameterless CsvTable constructor,
 * so callers never receive null from Get.
 */
using System.Collections.Generic;
using UnityEngine;
using DataTableStruct;

/// <summary>
/// 所有CSV表的入口：每张表从 Resources/CsvData/表名 读入，首次使用时读取
/// </summary>
public static class DataManager
{
    /// <summary>
    /// Values are CsvTable&lt;T&gt; stored as object because one dictionary holds tables of many
    /// row types. Get casts back, so a name must always be read with the same T, or the cast throws
    /// InvalidCastException.
    /// </summary>
    private static Dictionary<string, object> mTables = new Dictionary<string, object>();
    /// <summary>
    /// Keyed by level number. Each entry is the filtered subset built once by GetLevelSpawners and
    /// reused until LoadCsvBattle clears it.
    /// </summary>
    private static Dictionary<int, CsvTable<LevelSpawnerData>> mLevelSpawners = new Dictionary<int, CsvTable<LevelSpawnerData>>();

    /// <summary>
    /// Every property calls Get on each access; after the first access that is only a dictionary
    /// lookup, not a reload.
    /// </summary>
    public static CsvTable<HeroData> Heroes { get { return Get<HeroData>("Hero"); } }
    public static CsvTable<HeroUpgrades> HeroUpgrades { get { return Get<HeroUpgrades>("HeroUpgrades"); } }
    public static CsvTable<HeroStarData> HeroStars { get { return Get<HeroStarData>("HeroStar"); } }
    public static CsvTable<HeroStarUprades> HeroStarUpgrades { get { return Get<HeroStarUprades>("HeroStarUpgrades"); } }
    public static CsvTable<WeaponData> Weapons { get { return Get<WeaponData>("Weapon"); } }
    public static CsvTable<WeaponUpgrades> WeaponUpgrades { get { return Get<WeaponUpgrades>("WeaponUpgrades"); } }
    public static CsvTable<WeaponStarData> WeaponStars { get { return Get<WeaponStarData>("WeaponStar"); } }
    public static CsvTable<WeaponStarUpgrades> WeaponStarUpgrades { get { return Get<WeaponStarUpgrades>("WeaponStarUpgrades"); } }
    public static CsvTable<ZombieData> Zombies { get { return Get<ZombieData>("Zombie"); } }
    public static CsvTable<StateData> States { get { return Get<StateData>("State"); } }
    public static CsvTable<LevelData> Levels { get { return Get<LevelData>("Level"); } }
    public static CsvTable<LevelRewardData> LevelRewads { get { return Get<LevelRewardData>("LevelReward"); } }
    public static CsvTable<EndlessLevelData> EndlessLevels { get { return Get<EndlessLevelData>("EndlessLevel"); } }
    public static CsvTable<ZoneRewardsData> ZoneRewards { get { return Get<ZoneRewardsData>("ZoneRewards"); } }
    public static CsvTable<StaticStreetData> StaticStreetData { get { return Get<StaticStreetData>("StaticStreet"); } }
    public static CsvTable<StreetData> StreetDatas { get { return Get<StreetData>("Street"); } }
    public static CsvTable<PlayerUpgradesData> PlayerUpgrades { get { return Get<PlayerUpgradesData>("PlayerUpgrades"); } }
    public static CsvTable<PlayerNameData> PlayerNames { get { return Get<PlayerNameData>("PlayerName"); } }
    public static CsvTable<HudCsvData> HudCsvDatas { get { return Get<HudCsvData>("Hud"); } }
    public static CsvTable<Preload> PreloadDatas { get { return Get<Preload>("Preload"); } }
    public static CsvTable<LoadingTipData> LoadingTips { get { return Get<LoadingTipData>("LoadingTip"); } }
    public static CsvTable<GuideData> GuideDatas { get { return Get<GuideData>("Guide"); } }
    public static CsvTable<GuideCameraData> GuideCameraDatas { get { return Get<GuideCameraData>("GuideCamera"); } }
    public static CsvTable<GuideCharacterData> GuideCharacterDatas { get { return Get<GuideCharacterData>("GuideCharacter"); } }
    public static CsvTable<ShopData> ShopDatas { get { return Get<ShopData>("Shop"); } }
    public static CsvTable<GiftData> GiftDatas { get { return Get<GiftData>("Gift"); } }
    public static CsvTable<GiftPopData> GiftPopDatas { get { return Get<GiftPopData>("GiftPop"); } }
    public static CsvTable<DailyAwardsData> DailyAwardsDatas { get { return Get<DailyAwardsData>("DailyAwards"); } }
    public static CsvTable<DailyData> DailyDatas { get { return Get<DailyData>("Daily"); } }
    public static CsvTable<AchievementData> Achievements { get { return Get<AchievementData>("Achievement"); } }
    public static CsvTable<GloryData> Glorys { get { return Get<GloryData>("Glory"); } }
    public static CsvTable<SlotData> SlotDatas { get { return Get<SlotData>("Slot"); } }
    public static CsvTable<JueJinData> JueJinDatas { get { return Get<JueJinData>("JueJin"); } }
    public static CsvTable<MockFightData> MockFightDatas { get { return Get<MockFightData>("MockFight"); } }

    /// <summary>
    /// 主界面启动时调用：丢掉已读的表，之后每张表在首次使用时重新从CSV读入
    /// </summary>
    public static void LoadCsvBattle()
    {
        // Clearing drops only the references; the next property access loads the asset and parses
        // it again.
        mTables.Clear();
        // Cleared together with mTables so no spawner subset outlives the LevelSpawner table it
        // was filtered from.
        mLevelSpawners.Clear();
    }

    /// <summary>
    /// 进入关卡地图前调用：先读入地图界面要用的表
    /// </summary>
    public static void LoadCsvLevel()
    {
        // The return values are discarded; the calls only fill mTables so the map screen's first
        // reads hit the cache.
        Get<LevelData>("Level");
        Get<LevelRewardData>("LevelReward");
        Get<ZoneRewardsData>("ZoneRewards");
    }

    /// <summary>
    /// 一关的刷怪点（LevelSpawner 表中 Level 列为该关的行）
    /// </summary>
    public static CsvTable<LevelSpawnerData> GetLevelSpawners(int level)
    {
        CsvTable<LevelSpawnerData> table;
        // On a miss the full LevelSpawner table is filtered once. A level with no rows still
        // caches a table built from the empty list FindAll returns, so the filter is not repeated.
        if (!mLevelSpawners.TryGetValue(level, out table))
        {
            // For example, level 3 keeps only rows whose Level is 3. FindAll returns a new list,
            // so this table does not share its list with the full table.
            table = new CsvTable<LevelSpawnerData>(Get<LevelSpawnerData>("LevelSpawner").Objects.FindAll(s => s.Level == level));
            mLevelSpawners[level] = table;
        }
        return table;
    }

    /// <summary>角色图鉴数据：任意等级/星级的角色ID取其原始ID的行</summary>
    public static HeroData GetBaseHeroData(int id)
    {
        return Heroes.GetObject(Util.GetOriginalID(id));
    }

    /// <summary>武器图鉴数据：任意等级/星级的武器ID取其原始ID的行</summary>
    public static WeaponData GetBaseWeaponData(int id)
    {
        return Weapons.GetObject(Util.GetOriginalID(id));
    }

    /// <summary>
    /// BuyData has no property of its own but goes through the same cache under the name BuyData,
    /// read from CsvData/BuyData.
    /// </summary>
    public static BuyData GetBuyDataByID(int id)
    {
        return Get<BuyData>("BuyData").GetObject(id);
    }

    /// <summary>
    /// name is both the cache key and the asset name under Resources/CsvData; for example, Heroes
    /// reads CsvData/Hero.
    /// </summary>
    private static CsvTable<T> Get<T>(string name) where T : Data, new()
    {
        object table;
        if (!mTables.TryGetValue(name, out table))
        {
            TextAsset asset = Resources.Load<TextAsset>("CsvData/" + name);
            if (asset == null)
            {
                Debug.LogError("Can't find CsvData/" + name);
                table = new CsvTable<T>();
            }
            else
            {
                // The table name and the asset's raw text go to CsvTable's constructor; this runs
                // once per cache fill.
                table = new CsvTable<T>(name, asset.text);
            }
            mTables[name] = table;
        }
        // The cast succeeds only when T matches the type first stored under this name.
        return (CsvTable<T>)table;
    }
}
