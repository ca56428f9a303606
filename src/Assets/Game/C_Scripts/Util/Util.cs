/*
 * Collects static helpers used across the game: ID arithmetic for heroes, weapons and fragments,
 * ownership and currency changes on GameRunningData.Instance, level and daily-count rules, display
 * helpers, string parsing and a load timer. Rewards go through GetItem, which dispatches on
 * Item_Type, saves the whole save object once and can then open a dialog; several branches also
 * broadcast HUD refresh messages. Values kept under separate PlayerPrefs keys are written at once
 * through SaveData, while field changes rely on the final Save. FragmentUtils, WeaponUtils and
 * Tool.Util build on the same ID rules.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

/// <summary>
/// 公共方法
/// ID 规则：英雄、武器的原始 ID 小于 100；等级 ID、星级 ID = 原始 ID * 100 + 等级（星级）；碎片 ID = 原始 ID * 100 + 1
/// </summary>
public class Util
{
    /// <summary> 主武器（专属武器）的武器类型 </summary>
    public const int WEAPON_TYPE_MAIN = 0;

    #region ID
    /// <summary> 原始 ID </summary>
    public static int GetOriginalID(int id)
    {
        // IDs of 100 and above carry a level, star or fragment suffix that integer division
        // strips. Example: 1203 → 12, while 7 stays 7.
        return id >= 100 ? id / 100 : id;
    }

    public static bool GetOriginalIDEqual(int id1, int id2)
    {
        return GetOriginalID(id1) == GetOriginalID(id2);
    }

    /// <summary> 等级 ID（或星级 ID）中的等级 </summary>
    public static int GetWeaponHeroLevelID(int id)
    {
        // Example: 1203 → 3; a bare original ID below 100 counts as level 1.
        return id >= 100 ? id % 100 : 1;
    }

    public static int GetLevel(int id)
    {
        return GetWeaponHeroLevelID(id);
    }

    /// <summary> 某个英雄/武器 指定等级的 ID </summary>
    public static int GetWeaponHeroID(int id, int level)
    {
        // Any form of the ID is accepted. Example: GetWeaponHeroID(1203, 5) → 12 * 100 + 5 = 1205.
        return GetOriginalID(id) * 100 + level;
    }

    /// <summary> 当前等级 ID </summary>
    public static int GetCurrMaxID(bool isWeapon, int id)
    {
        int originalId = GetOriginalID(id);
        // The upgrade dictionaries are keyed by original ID and hold the full level ID. With no
        // entry the item is still at level 1, for example original 12 → 1201.
        Dictionary<int, int> flags = isWeapon ? GameRunningData.Instance.WeaponsUpgradesFlag : GameRunningData.Instance.HerosUpgradesFlag;
        int currId;
        if (flags.TryGetValue(originalId, out currId))
        {
            return currId;
        }
        return GetWeaponHeroID(originalId, 1);
    }

    /// <summary> 当前星级 ID </summary>
    public static int GetCurMaxStarID(bool isWeapon, int id)
    {
        int originalId = GetOriginalID(id);
        Dictionary<int, int> flags = isWeapon ? GameRunningData.Instance.WeaponsStarsFlag : GameRunningData.Instance.HerosStarsFlag;
        int currId;
        if (flags.TryGetValue(originalId, out currId))
        {
            return currId;
        }
        // A weapon with no stored star starts at its table DefaultStar, raised to at least 1, and
        // heroes start at star 1. Example: weapon 12 with DefaultStar 0 → 1201.
        int star = isWeapon ? DataManager.GetBaseWeaponData(originalId).DefaultStar : 1;
        return GetWeaponHeroID(originalId, Mathf.Max(1, star));
    }

    public static int GetMaxStar(bool isWeapon, int id)
    {
        if (isWeapon)
        {
            return DataManager.GetBaseWeaponData(GetOriginalID(id)).MaxStar;
        }
        return DataManager.GetBaseHeroData(GetOriginalID(id)).MaxStar;
    }

    /// <summary> 属性公式：等级数值 + 星级数值 + 星级成长 * (等级 - 1)；round 为 true 时取整 </summary>
    public static float ParameterFormula(int level, float levelValue, float starValue, float starGrowth, bool round = false)
    {
        // Example: level 5, levelValue 10, starValue 4, starGrowth 1.5 → 10 + 4 + 1.5 * 4 = 20.
        // Mathf.Round sends .5 to the even neighbour.
        float value = levelValue + starValue + starGrowth * (level - 1);
        return round ? Mathf.Round(value) : value;
    }
    #endregion

    #region 拥有
    public static bool IsHaveHero(int heroId)
    {
        // Ownership is stored by original ID, so any level or star ID of the hero matches.
        return GameRunningData.Instance.HerosBuyFlag.Contains(GetOriginalID(heroId));
    }

    public static bool IsHaveWeapon(int weaponId)
    {
        return GameRunningData.Instance.WeaponsBuyFlag.Contains(GetOriginalID(weaponId));
    }

    public static bool CanBuy(int gold, int gem)
    {
        return GameRunningData.Instance.GoldSize >= gold && GameRunningData.Instance.GemSize >= gem;
    }

    /// <summary> 增加（负数为扣除）金币和钻石 </summary>
    public static void GetGoldAndGem(int gold, int gem)
    {
        // Each total is clamped at 0, so spending more than is held leaves 0. The change is saved
        // and the HUD is told to refresh right away.
        GameRunningData.Instance.GoldSize = Mathf.Max(0, GameRunningData.Instance.GoldSize + gold);
        GameRunningData.Instance.GemSize = Mathf.Max(0, GameRunningData.Instance.GemSize + gem);
        GameRunningData.Save();
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
    }

    /// <summary> 缺少 gem 钻石时推荐购买的钻石包：补足差额的最小一档，没有则最大一档 </summary>
    public static BuyData GetBuyDataByGem(int gem)
    {
        // need is the shortfall; when the player already has enough, it is zero or negative and
        // every pack qualifies, so the smallest is chosen. Example: need 150 with packs of 60, 300
        // and 980 → 300; need 2000 → 980. With no gem packs the result is null.
        int need = gem - GameRunningData.Instance.GemSize;
        BuyData best = null;
        BuyData max = null;
        foreach (ShopData shopData in DataManager.ShopDatas.Objects)
        {
            if (shopData.Gift1Type != (int)Item_Type.Gem)
                continue;
            BuyData buyData = DataManager.GetBuyDataByID(shopData.BuyID);
            if (buyData == null)
                continue;
            if (max == null || buyData.Gem > max.Gem)
                max = buyData;
            // Because the comparison is strict, a tie in gem amount keeps the pack found first.
            if (buyData.Gem >= need && (best == null || buyData.Gem < best.Gem))
                best = buyData;
        }
        return best != null ? best : max;
    }

    public static void GetItem(SlotData item, bool isPlayVoice = false, HudType hudBack = HudType.None)
    {
        // Unpacks the slot's type, extra data and amount; this path never shows the tip dialog.
        GetItem((Item_Type)item.Type, item.ExtraData, item.Amount, isPlayVoice, hudBack);
    }

    /// <summary>
    /// 玩家获得物品并存档
    /// </summary>
    /// <param name="extraData">英雄/武器/碎片 ID，VIP 类型</param>
    /// <param name="isPlayVoice">播放获得音效</param>
    /// <param name="hudBack">提示窗口关闭后返回的窗口</param>
    /// <param name="isShowTips">弹出获得提示</param>
    public static void GetItem(Item_Type type, int extraData, int num = 1, bool isPlayVoice = false, HudType hudBack = HudType.None, bool isShowTips = false)
    {
        GameRunningData data = GameRunningData.Instance;
        switch (type)
        {
            case Item_Type.Gold:
                GetGoldAndGem(num, 0);
                if (isPlayVoice)
                    AudioManager.PlaySound(AudioManager.GoldAddFilePath);
                break;
            case Item_Type.Gem:
                GetGoldAndGem(0, num);
                if (isPlayVoice)
                    AudioManager.PlaySound(AudioManager.GainGemsFilePath);
                break;
            case Item_Type.CharacterFragment:
                FragmentUtils.AddFragment(Fragment_Type.Hero, extraData, num);
                break;
            case Item_Type.WeaponFragment:
                FragmentUtils.AddFragment(Fragment_Type.Weapon, extraData, num);
                break;
            case Item_Type.Character:
                GetHero(extraData);
                break;
            case Item_Type.Weapon:
                // An owned weapon causes no change and no broadcast, but the save below still
                // runs.
                if (!IsHaveWeapon(extraData))
                {
                    data.WeaponsBuyFlag.Add(GetOriginalID(extraData));
                    BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_BUY_SUCCESS.ToString(), GetOriginalID(extraData));
                }
                break;
            case Item_Type.Experience:
                AddExperience(num);
                break;
            case Item_Type.HardLevel:
                // extraData is the hard level ID, and num is added to its remaining count.
                GameRunningData.SaveHardLevelCount(extraData, num);
                break;
            case Item_Type.Lottery:
                GameRunningData.SaveData(Pref_Key.BigWheelLottery.ToString(), GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 0) + num);
                break;
            case Item_Type.VipWeaponBuff:
                // VIP weapon buff days add up under the fixed key 1, whatever extraData holds.
                data.Vip_WeaponBuff[1] = (data.Vip_WeaponBuff.ContainsKey(1) ? data.Vip_WeaponBuff[1] : 0) + num;
                break;
            case Item_Type.VipWeaponOwn:
                // The amount overwrites any earlier value, and ownership is granted without a
                // WEAPON_BUY_SUCCESS broadcast.
                data.Vip_WeaponOwn[GetOriginalID(extraData)] = num;
                if (!IsHaveWeapon(extraData))
                    data.WeaponsBuyFlag.Add(GetOriginalID(extraData));
                break;
            case Item_Type.EndlessGold:
                GameRunningData.SaveData(Pref_Key.EndlessGold.ToString(), GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0) + num);
                BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
                break;
            case Item_Type.VIP:
                GameRunningData.SaveData(Pref_Key.HasVIP.ToString(), true);
                // Only VIP1..VIP4 also raise a per-tier counter whose key is the enum name, but
                // every value sets HasVIP.
                if (extraData >= (int)VIPFLAG.VIP1 && extraData <= (int)VIPFLAG.VIP4)
                {
                    string key = ((VIPFLAG)extraData).ToString();//Pref_Key.VIP1 - VIP4
                    GameRunningData.SaveData(key, GameRunningData.LoadData(key, 0) + num);
                }
                BroadcastMsg.Instance.Broadcast(MSG_HUD.VIP_REFRESH.ToString());
                break;
            case Item_Type.GoldWeaponSkin:
                data.GoldWeaponSkinIsBuy = true;
                // Every hero owned now gets the skin equipped; heroes gained later take the flag
                // from GoldWeaponSkinIsBuy in GetHero.
                foreach (int heroId in data.HerosBuyFlag)
                    data.GoldWeaponSkinEquip[heroId] = true;
                break;
            default:
                // Unhandled types return before the save and before any dialog.
                return;
        }
        // One save covers every in-memory change above; for Gold and Gem it follows the save
        // already made in GetGoldAndGem.
        GameRunningData.Save();

        // An amount of 0 shows nothing, while negative amounts still open the dialog.
        if (isShowTips && num != 0)
        {
            SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, hudBack).BaseWin as SimpleDialog;
            dialog.ShowItem(type, extraData, num);
        }
    }

    /// <summary> 获得英雄：主角带上专属武器，伙伴加入伙伴列表 </summary>
    static void GetHero(int heroId)
    {
        // An owned hero causes no change and no broadcast.
        if (IsHaveHero(heroId))
            return;
        GameRunningData data = GameRunningData.Instance;
        HeroData heroData = DataManager.GetBaseHeroData(GetOriginalID(heroId));
        data.HerosBuyFlag.Add(GetOriginalID(heroId));
        // A new hero copies the current purchase state of the gold weapon skin.
        data.GoldWeaponSkinEquip[heroData.Id] = data.GoldWeaponSkinIsBuy;
        // Partners go to PartnerControler and do not get their favorite weapon; other hero types
        // get it when they don't own it yet.
        if (heroData.Type == (int)CharacterType.HuoBan)
        {
            PartnerControler.Instance.AddNewPartner(heroData.Id);
        }
        else if (!IsHaveWeapon(heroData.FavoriteWeaponID))
        {
            data.WeaponsBuyFlag.Add(GetOriginalID(heroData.FavoriteWeaponID));
        }
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.HERO_BUY_SUCCESS.ToString(), heroData.Id);
    }

    /// <summary> 玩家经验：满了升级（最高 70 级） </summary>
    static void AddExperience(int num)
    {
        // Level and experience live in separate PlayerPrefs keys. The loop spends each level's
        // cost while enough remains. Example: level 1, exp 0, add 250, costs 100 then 200 → level
        // 2 with 150 left.
        int level = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        int exp = GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0) + num;
        while (level < 70)
        {
            PlayerUpgradesData upgrade = DataManager.PlayerUpgrades.GetObject(level);
            // A missing table row stops levelling and leaves the experience banked.
            if (upgrade == null || exp < upgrade.Experience)
                break;
            exp -= upgrade.Experience;
            level++;
        }
        GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), level);
        GameRunningData.SaveData(Pref_Key.Player_Experience.ToString(), exp);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
    }
    #endregion

    #region 关卡
    /// <summary> 铜钱帮关卡 ID（10001xx）中的类型 </summary>
    public static int GetTJLType(int levelId)
    {
        // Example: 1000123 → 123 → type 1.
        return (levelId % 1000) / 100;
    }

    /// <summary> 每日次数：铜钱帮 3 次，无尽 1 次 </summary>
    public static int GetTJLTypeDefaultCount(int tjlType)
    {
        return tjlType == (int)TJLType.ENDLESS ? 1 : 3;
    }

    /// <summary> 困难关卡（2000100 + 主线关卡 ID）用主线关卡的刷怪表 </summary>
    public static int GeHardLevelSpawnID(int hardLevelId)
    {
        // Example: 2000105 → 5.
        return hardLevelId % 100;
    }

    public static int GetCurLevelStarCount(int levelId)
    {
        bool[] scores;
        int count = 0;
        // A level with no entry counts as 0 stars.
        if (GameRunningData.Instance.LevelScore.TryGetValue(levelId, out scores))
        {
            foreach (bool b in scores)
            {
                if (b)
                    count++;
            }
        }
        return count;
    }

    /// <summary> 地图是否未解锁：这一章的主线关卡都还不能打 </summary>
    public static bool ZoneIsLock(int zoneId)
    {
        // The zone is open as soon as one normal level in it is at most CurrLevel + 1; for
        // example, CurrLevel -1 opens a zone containing level 0. A zone with no normal levels
        // leaves hasLevel false and reads as unlocked.
        bool hasLevel = false;
        foreach (LevelData levelData in DataManager.Levels.Objects)
        {
            if (levelData.ZoneId != zoneId || levelData.Type != (int)Level_Type.Level_normal)
                continue;
            if (levelData.Id <= GameRunningData.Instance.CurrLevel + 1)
                return false;
            hasLevel = true;
        }
        return hasLevel;
    }

    /// <summary> 打开一组新手指引（已完成的不再打开） </summary>
    public static bool OpenGuide(int zoneId)
    {
        if (GameRunningData.Instance.FinishedGuideZoneID.Contains(zoneId))
            return false;
        // If the opened window is not a GuideUIControler, the result is false.
        GuideUIControler guide = HudManager.Instance.OpenHud(HudType.PanelGuide).BaseWin as GuideUIControler;
        return guide != null && guide.StartGuideZoneByID(zoneId);
    }

    /// <summary> 攻击属性 attack 是否克制 defence：1 克 2，2 克 3，3 克 1（0 肉体无克制） </summary>
    public static bool IsAttributeRestraint(int attack, int defence)
    {
        if (attack < 1 || attack > 3 || defence < 1 || defence > 3)
            return false;
        // attack % 3 + 1 maps 1→2, 2→3 and 3→1; values outside 1..3, including 0, never restrain.
        return defence == attack % 3 + 1;
    }
    #endregion

    #region 显示
    /// <summary> 在 root 下显示英雄的 UI 模型 </summary>
    public static Transform ShowHero(HeroData heroData, int weaponId, Transform root, bool autoRandom)
    {
        // Clearing root first keeps a single model shown, and the new one is borrowed from the
        // pool.
        root.DestroyAllChild();
        Transform hero = PoolManager.Instance.BorrowResource(heroData.UIPrefabPath).transform;
        root.AttachChild(hero, true);
        //展示用：不参与战斗更新，带上角色数据和手上的武器（同新手指引里的展示角色）
        Hero h = hero.GetComponent<Hero>();
        h.id = heroData.Id;
        h.ignoreUpdate = true;
        h.Init(null);
        h.weaponMount.DestroyAllChild();
        // A one-slot weapon array, so weaponIndex 0 points at the weapon passed in.
        h.weapons = new BattleWeapon[] { new BattleWeapon { WeaponId = weaponId } };
        h.weaponIndex = 0;
        h.UpdateWeapon(DataManager.GetBaseWeaponData(weaponId), false);
        HeroAnimShow show = hero.GetComponent<HeroAnimShow>();
        // The component is added only when the prefab does not already carry it.
        if (show == null)
            show = hero.gameObject.AddComponent<HeroAnimShow>();
        show.Init(autoRandom);
        return hero;
    }

    public static UIPanel GetPanel(GameObject go)
    {
        return go.GetComponentInParent<UIPanel>();
    }

    public static bool IsInScreen(Transform target)
    {
        // WorldToScreenPoint returns pixels measured from the bottom-left of the screen.
        Vector3 pos = Camera.main.WorldToScreenPoint(target.position);
        return pos.x >= 0 && pos.x <= Screen.width && pos.y >= 0 && pos.y <= Screen.height;
    }

    static readonly string[] chineseNums = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };

    /// <summary> 数字转中文（第一章） </summary>
    public static string NumToString(int num)
    {
        // Example: 7 → 七, 15 → 十五, 20 → 二十, 42 → 四十二; 100 and above fall back to digits.
        if (num < 10)
            return chineseNums[num];
        if (num < 20)
            return "十" + (num % 10 == 0 ? string.Empty : chineseNums[num % 10]);
        if (num < 100)
            return chineseNums[num / 10] + "十" + (num % 10 == 0 ? string.Empty : chineseNums[num % 10]);
        return num.ToString();
    }

    public static string ToPercentage(float value)
    {
        // Example: 0.256 → 26%.
        return Mathf.RoundToInt(value * 100) + "%";
    }

    public static string ToDateString(DateTime date)
    {
        return date.ToString("yyyy-MM-dd");
    }

    /// <summary> 秒数转 分:秒（showHour 时 时:分:秒） </summary>
    public static string ToTimeMinutes(long seconds, bool showHour = false)
    {
        // Negative input shows as zero. Example: 3725 s → 01:02:05 with showHour, or 62:05
        // without.
        if (seconds < 0)
            seconds = 0;
        if (showHour)
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary> 当前日期（天数），每日刷新用 </summary>
    public static int GetCurrentTime()
    {
        // Whole days since the Unix epoch of the adjustable clock's local date, so the value
        // changes at local midnight.
        return (int)(ServerTime.Instance.GetTime().Date - new DateTime(1970, 1, 1)).TotalDays;
    }
    #endregion

    #region 字符串
    public static string[] GetStringArrayFromString(string str, char separator)
    {
        // Null or empty input gives an empty array rather than a single empty element.
        if (string.IsNullOrEmpty(str))
            return new string[0];
        return str.Split(separator);
    }

    public static int[] GetIntArrayFromString(string str, char separator)
    {
        string[] strs = GetStringArrayFromString(str, separator);
        int[] values = new int[strs.Length];
        for (int i = 0; i < strs.Length; i++)
            int.TryParse(strs[i], out values[i]);
        return values;
    }

    public static float[] GetFloatArrayFromString(string str, char separator)
    {
        string[] strs = GetStringArrayFromString(str, separator);
        float[] values = new float[strs.Length];
        for (int i = 0; i < strs.Length; i++)
            float.TryParse(strs[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out values[i]);
        return values;
    }
    #endregion

    #region 加载计时
    /// <summary> 加载日志的标题 </summary>
    public static string saveFileName = string.Empty;
    static float lastShowTime;

    /// <summary> 空字符串开始计时，否则打印距上次的耗时 </summary>
    public static void ShowTime(string tag)
    {
        // realtimeSinceStartup ignores timeScale, so pauses and slow motion don't distort the
        // measured time.
        float now = Time.realtimeSinceStartup;
        if (!string.IsNullOrEmpty(tag))
            Debug.Log(saveFileName + " " + tag + ": " + (now - lastShowTime) + "s");
        lastShowTime = now;
    }
    #endregion
}

namespace Tool
{
    /// <summary>
    /// Inherits every static member, so Tool.Util.X and Util.X reach the same methods.
    /// </summary>
    public class Util : global::Util
    {
    }
}

public class WeaponUtils
{
    public static bool GetOriginalIDEqual(int id1, int id2)
    {
        return Util.GetOriginalIDEqual(id1, id2);
    }
}

/// <summary> 碎片：碎片 ID = 原始 ID * 100 + 1 </summary>
public class FragmentUtils
{
    public static int GetFragmentIDByHeroMechID(int id)
    {
        // Example: hero 1203 or 12 → fragment 1201.
        return Util.GetOriginalID(id) * 100 + 1;
    }

    public static int GetFragmentBaseID(int fragmentId)
    {
        return Util.GetOriginalID(fragmentId);
    }

    /// <summary> 碎片 ID 的序号（01） </summary>
    public static int GetWhichFragment(int fragmentId)
    {
        // Example: 1201 → 1.
        return fragmentId % 100;
    }

    public static int GetHeroFragment(int heroId)
    {
        int num;
        // TryGetValue leaves num at 0 when no fragments are held.
        GameRunningData.Instance.HeroFragments.TryGetValue(GetFragmentIDByHeroMechID(heroId), out num);
        return num;
    }

    public static int GetWeaponFragment(int weaponId)
    {
        int num;
        GameRunningData.Instance.WeaponFragments.TryGetValue(GetFragmentIDByHeroMechID(weaponId), out num);
        return num;
    }

    /// <summary> 增加（负数为消耗）碎片 </summary>
    public static void AddFragment(Fragment_Type type, int fragmentId, int num, bool isShowTips = false, bool isSave = false)
    {
        Dictionary<int, int> fragments = type == Fragment_Type.Hero ? GameRunningData.Instance.HeroFragments : GameRunningData.Instance.WeaponFragments;
        // The ID is normalised, so a hero, level or fragment ID of one item maps to a single key.
        fragmentId = GetFragmentIDByHeroMechID(fragmentId);
        int curr;
        fragments.TryGetValue(fragmentId, out curr);
        // Clamped at 0, so spending more than is held leaves none.
        fragments[fragmentId] = Mathf.Max(0, curr + num);
        // Saving is optional; GetItem passes the default false and saves once afterwards.
        if (isSave)
            GameRunningData.Save();
        BroadcastMsg.Instance.Broadcast(type == Fragment_Type.Hero ? MSG_HUD.HERO_FRAGMENT_GET.ToString() : MSG_HUD.WEAPON_FRAGMENT_GET.ToString());
        if (isShowTips && num > 0)
        {
            SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None).BaseWin as SimpleDialog;
            // The dialog receives the normalised fragment ID.
            dialog.ShowItem(type == Fragment_Type.Hero ? Item_Type.CharacterFragment : Item_Type.WeaponFragment, fragmentId, num);
        }
    }
}
