/*
 * Holds the player's save as one in-memory object that is written whole as JSON under a single
 * PlayerPrefs key. Smaller values, such as daily counters, player level and experience, go under
 * their own keys through the generic Load/Save helpers. Instance calls Load on first access. Load
 * deserializes the stored JSON, or, when nothing usable is stored, builds a fresh object and seeds
 * it through InitNewPlayer. Field changes reach PlayerPrefs only when Save is called, while the
 * daily-count helpers read and write their own dictionaries on every call. Every read goes through
 * Load<T>, which turns missing, empty or unparseable JSON into the caller's default.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// 玩家的游戏存档
/// 整个对象以 JSON 存在 PlayerPrefs 的 Pref_Key.GameRunningData 下；
/// 玩家等级、经验、VIP、每日次数等零散数据用 LoadData/SaveData 以各自的 Pref_Key 存取。
/// </summary>
public class GameRunningData
{
    #region 存储
    /// <summary>
    /// IncludeFields is needed because every saved member here and in BattleHeroData/BattleWeapon
    /// is a public field; System.Text.Json skips fields by default, and the only property,
    /// BattleHero, is ignored, so without it the save would hold no data.
    /// </summary>
    static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

    private static GameRunningData m_pIns = null;

    /// <summary> 游戏内存数据；置为 null 后下次访问重新读取存档（没有存档则是新玩家） </summary>
    public static GameRunningData Instance
    {
        get
        {
            // Lazy load: the first access after startup, or after Instance was set to null, reads
            // the save.
            if (m_pIns == null)
            {
                Load();
            }
            return m_pIns;
        }
        set
        {
            // Assigning replaces the in-memory save without writing anything; Save must be called
            // to persist it.
            m_pIns = value;
        }
    }

    /// <summary> 本次运行是否已经显示过版权声明（不存档） </summary>
    public static bool HadShowedCopyright = false;

    /// <summary> 读取存储数据（内存中已有数据时保留内存数据） </summary>
    public static void Load()
    {
        // Returning early means a second Load never discards field changes that have not been
        // saved yet.
        if (m_pIns != null)
        {
            return;
        }
        // A null default sends missing, empty and corrupt JSON alike into the new-player branch,
        // and the next Save then overwrites the stored text.
        m_pIns = Load<GameRunningData>(Pref_Key.GameRunningData.ToString(), null);
        if (m_pIns == null)
        {
            m_pIns = new GameRunningData();
            // InitNewPlayer runs only for a freshly created object, never for a loaded save.
            m_pIns.InitNewPlayer();
        }
    }

    /// <summary> 保存整个游戏数据 </summary>
    public static void Save()
    {
        // Writes whatever m_pIns holds; if it is null, Save<T> deletes the stored key instead of
        // writing.
        Save(m_pIns);
    }

    public static void Save(GameRunningData data)
    {
        Save<GameRunningData>(Pref_Key.GameRunningData.ToString(), data);
    }

    /// <summary> 读取一个对象，没有时返回新对象 </summary>
    public static T Load<T>(string key) where T : new()
    {
        // default(T) is null for reference types, so a missing key or a stored JSON null both
        // become new T(); the daily-count helpers rely on this to always get a dictionary.
        T value = Load<T>(key, default(T));
        return value == null ? new T() : value;
    }

    public static T Load<T>(string key, T defaultValue)
    {
        // The null default lets IsNullOrEmpty catch both a missing key and an empty stored string.
        string json = PlayerPrefs.GetString(key, null);
        if (string.IsNullOrEmpty(json))
        {
            return defaultValue;
        }
        try
        {
            // Deserialize throws on malformed text or a type mismatch; the catch turns that into
            // the default, so a damaged entry behaves like a missing one.
            T value = JsonSerializer.Deserialize<T>(json, jsonOptions);
            return value == null ? defaultValue : value;
        }
        catch (Exception e)
        {
            Debug.LogError("GameRunningData.Load " + key + ": " + e.Message);
            return defaultValue;
        }
    }

    /// <summary> 保存一个对象，null 表示清除 </summary>
    public static void Save<T>(string key, T value)
    {
        // Null deletes the key, so the next Load returns the caller's default; the Reset methods
        // below rely on this.
        if (value == null)
        {
            PlayerPrefs.DeleteKey(key);
            return;
        }
        PlayerPrefs.SetString(key, JsonSerializer.Serialize<T>(value, jsonOptions));
    }

    /// <summary>
    /// Thin alias used for single-value keys; for example, LoadData(key, 1) on a fresh install
    /// returns 1.
    /// </summary>
    public static T LoadData<T>(string key, T defaultValue = default(T))
    {
        return Load<T>(key, defaultValue);
    }

    public static void SaveData<T>(string key, T value)
    {
        Save<T>(key, value);
    }
    #endregion

    #region 每日次数
    /// <summary> 铜钱帮（及无尽）今日剩余次数 </summary>
    public static int GetTJLTypeCount(int tjlType)
    {
        int count;
        // The dictionary maps each type to its remaining uses; a type with no entry has not been
        // changed since the last reset and reads as its full default.
        if (Load<Dictionary<int, int>>(Pref_Key.TJLTypeCount.ToString()).TryGetValue(tjlType, out count))
        {
            return count;
        }
        return Util.GetTJLTypeDefaultCount(tjlType);
    }

    public static void SaveTJLTypeCountData(int tjlType, int add)
    {
        Dictionary<int, int> counts = Load<Dictionary<int, int>>(Pref_Key.TJLTypeCount.ToString());
        // A missing type starts from its default before add is applied, and the result is clamped
        // at 0. Example with default 3 and add -1: 2 is stored; spending at 0 stays 0.
        counts[tjlType] = Mathf.Max(0, GetTJLTypeCount(tjlType) + add);
        // The whole dictionary is rewritten under its key on every change.
        Save(Pref_Key.TJLTypeCount.ToString(), counts);
    }

    public static void ResetTJLCount()
    {
        // Deleting the key makes every type read its default count again.
        Save<Dictionary<int, int>>(Pref_Key.TJLTypeCount.ToString(), null);
    }

    /// <summary> 困难关卡今日剩余次数 </summary>
    public static int GetHardLevelCount(int levelId)
    {
        int count;
        if (Load<Dictionary<int, int>>(Pref_Key.HardLevelCount.ToString()).TryGetValue(levelId, out count))
        {
            return count;
        }
        return HardLevelDefaultCount;
    }

    public static void SaveHardLevelCount(int levelId, int add)
    {
        Dictionary<int, int> counts = Load<Dictionary<int, int>>(Pref_Key.HardLevelCount.ToString());
        // Example: the first use of a level with add -1 stores 3 - 1 = 2; a positive add, as from
        // HardLevel rewards, can raise it above the default.
        counts[levelId] = Mathf.Max(0, GetHardLevelCount(levelId) + add);
        Save(Pref_Key.HardLevelCount.ToString(), counts);
    }

    public static void ResetHardLevelCount()
    {
        Save<Dictionary<int, int>>(Pref_Key.HardLevelCount.ToString(), null);
    }

    /// <summary> 困难关卡每日次数 </summary>
    public const int HardLevelDefaultCount = 3;
    #endregion

    #region 关卡
    /// <summary> 已通过的最大主线关卡（-1：还没打完新手关 0） </summary>
    public int CurrLevel = -1;
    /// <summary> 要进入的关卡 </summary>
    public int LevelId = 0;
    /// <summary> 已通过的最大困难关卡（困难关卡 ID = 2000100 + 主线关卡 ID） </summary>
    public int CurrLevel_Hard = 2000100;
    /// <summary> 上一局是否胜利 </summary>
    public bool LastResult = true;
    /// <summary> 各关卡得到的星 </summary>
    public Dictionary<int, bool[]> LevelScore = new Dictionary<int, bool[]>();
    /// <summary> 通过的铜钱帮关卡 </summary>
    public List<int> TJLScore = new List<int>();
    /// <summary> 已完成的新手指引 </summary>
    public List<int> FinishedGuideZoneID = new List<int>();
    /// <summary> 新手指引开关 </summary>
    public bool isGuide = true;
    /// <summary> 上次登录的日期（Util.GetCurrentTime 的天数） </summary>
    public int ShowDailyAwards = 0;
    #endregion

    #region 队伍  英雄  武器
    /// <summary> 队伍：1 队长（出战），0 队友 </summary>
    public Dictionary<int, BattleHeroData> BattleHeroTeam = new Dictionary<int, BattleHeroData>();
    /// <summary> 拥有的伙伴 </summary>
    public List<BattleHeroData> BattleAllPartners = new List<BattleHeroData>();

    /// <summary> 主角，即队长 </summary>
    [JsonIgnore]
    public BattleHeroData BattleHero
    {
        get
        {
            BattleHeroData hero;
            // TryGetValue leaves hero null when no leader entry exists, so the getter returns null
            // instead of throwing.
            BattleHeroTeam.TryGetValue((int)HeroControler.TeamPos.TeamLeader, out hero);
            return hero;
        }
        set
        {
            // Adds or replaces the leader slot in the team dictionary.
            BattleHeroTeam[(int)HeroControler.TeamPos.TeamLeader] = value;
        }
    }

    /// <summary> 拥有的英雄（原始 ID） </summary>
    public List<int> HerosBuyFlag = new List<int>();
    /// <summary> 英雄原始 ID → 当前等级 ID </summary>
    public Dictionary<int, int> HerosUpgradesFlag = new Dictionary<int, int>();
    /// <summary> 英雄原始 ID → 当前星级 ID </summary>
    public Dictionary<int, int> HerosStarsFlag = new Dictionary<int, int>();
    /// <summary> 拥有的武器（原始 ID） </summary>
    public List<int> WeaponsBuyFlag = new List<int>();
    /// <summary> 武器原始 ID → 当前等级 ID </summary>
    public Dictionary<int, int> WeaponsUpgradesFlag = new Dictionary<int, int>();
    /// <summary> 武器原始 ID → 当前星级 ID </summary>
    public Dictionary<int, int> WeaponsStarsFlag = new Dictionary<int, int>();
    /// <summary> 英雄碎片 ID → 数量 </summary>
    public Dictionary<int, int> HeroFragments = new Dictionary<int, int>();
    /// <summary> 武器碎片 ID → 数量 </summary>
    public Dictionary<int, int> WeaponFragments = new Dictionary<int, int>();
    /// <summary> 英雄 ID → 是否装备黄金武器皮肤 </summary>
    public Dictionary<int, bool> GoldWeaponSkinEquip = new Dictionary<int, bool>();
    /// <summary> VIP 时限武器剩余天数 </summary>
    public Dictionary<int, int> Vip_WeaponBuff = new Dictionary<int, int>();
    /// <summary>
    /// Weapon original ID → amount from VipWeaponOwn rewards; Util.GetItem overwrites the value
    /// rather than adding to it.
    /// </summary>
    public Dictionary<int, int> Vip_WeaponOwn = new Dictionary<int, int>();
    #endregion

    #region 货币  礼包
    /// <summary>
    /// Currency totals; Util.GetGoldAndGem clamps both at 0 when adding or spending.
    /// </summary>
    public int GoldSize = 0;
    public int GemSize = 0;

    public bool EffectiveUser = false;
    public bool UniquePayingUser = false;
    public bool First_BuyMaxGold = false;
    public bool LuckyGiftIsBuy = false;
    public bool FuHuoGiftIsBuy = false;
    public bool ShouChongGiftIsBuy = false;
    public bool BanjiaGiftIsBuy = false;
    public bool GoldWeaponSkinIsBuy = false;
    public bool FreeGiftIsBuy = false;
    #endregion

    #region 成就  设置
    public int AchievementKill = 0;
    public int AchievementBoss = 0;
    public float AchievementPlayTime = 0;
    public int AchievementWeaponUpgrades = 0;
    public int AchievementHeroUpgrades = 0;
    public List<int> ReceivedAchievement = new List<int>();
    public List<int> ReceivedDaily = new List<int>();

    public float soundVolume = 1f;
    public float musicVolume = 1f;
    #endregion

    /// <summary> 新玩家：第一个主角英雄带着他的专属武器 </summary>
    private void InitNewPlayer()
    {
        // Every hero in the data table gets an explicit false entry, so the skin flag has a key
        // for each hero.
        foreach (HeroData heroData in DataManager.Heroes.Objects)
        {
            GoldWeaponSkinEquip[heroData.Id] = false;
        }
        List<HeroData> heros = HeroControler.Instance.GetAllHeroDataShouldShow((int)CharacterType.ZhuJue);
        // With no protagonist heroes to show, the save keeps no owned hero and no leader.
        if (heros.Count == 0)
        {
            return;
        }
        HeroData first = heros[0];
        // Ownership lists hold original IDs, while the leader keeps the full ID from the data row.
        HerosBuyFlag.Add(Util.GetOriginalID(first.Id));
        WeaponsBuyFlag.Add(Util.GetOriginalID(first.FavoriteWeaponID));
        // The leader gets three weapon slots, and only the first holds the hero's favorite weapon.
        BattleHero = new BattleHeroData()
        {
            HeroId = first.Id,
            Weapons = new BattleWeapon[3] { new BattleWeapon() { WeaponId = first.FavoriteWeaponID }, null, null },
        };
    }
}

/// <summary> 出战英雄：英雄 ID 和装备的武器 </summary>
[Serializable]
public class BattleHeroData
{
    public int HeroId;
    /// <summary>
    /// Starts with three slots; null entries are empty slots.
    /// </summary>
    public BattleWeapon[] Weapons = new BattleWeapon[3];
    /// <summary> 伙伴的出战位置，-1 未出战 </summary>
    public int EquipIndex = -1;
}

/// <summary> 装备的武器（战斗中带弹药） </summary>
[Serializable]
public class BattleWeapon
{
    public int WeaponId;
    /// <summary>
    /// Ammo counts are stored with the weapon ID, so they persist inside the save JSON.
    /// </summary>
    public int Ammo;
    public int AmmoBox;
}
