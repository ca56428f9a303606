/*
 * Keeps one GameObjectPool per path string and hands out GameObjects from it, through a single
 * PoolManager that survives scene loads. BorrowResource creates a path's pool on first use.
 * Objects must be returned under the same path, and an object returned under a path with no pool
 * is destroyed instead. Clear clears every pool and then forgets them all, so later borrows build
 * fresh pools. The Instance getter creates a GameObject with this component when none exists, and
 * Awake keeps the first instance and destroys the GameObjects of later ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    public List<GameObject> destroyPrefab = new List<GameObject>();
    public List<GameObject> dontDestroyPrefab = new List<GameObject>();
    /// <summary>
    /// Pools are keyed by the exact path string, so two spellings of the same path get separate
    /// pools. The dictionary is public, so outside code can also add or remove pools directly.
    /// </summary>
    public Dictionary<string, GameObjectPool> _resourcePool = new Dictionary<string, GameObjectPool>();
    private static PoolManager m_pIns;
    /// <summary>
    /// The null check uses Unity's overloaded equality, so a destroyed instance counts as null and
    /// a new one is built. AddComponent runs Awake at once, which registers the new component and
    /// marks it DontDestroyOnLoad before the assignment below stores the same object.
    /// </summary>
    public static PoolManager Instance
    {
        get
        {
            // If Instance is null, create a new instance.
            if (m_pIns == null)
            {
                GameObject obj = new GameObject { name = "PoolManager" };
                m_pIns = obj.AddComponent<PoolManager>();
            }
            return m_pIns;
        }
    }

    public static string Hit_BeiKeFilePath = "Prefab/Effect/Hit_BeiKe";
    /// <summary>
    /// The space in "HitGlow 4" is part of the path, so keys built from it must match it exactly.
    /// </summary>
    public static string Hit_kezhiFilePath = "Prefab/Weapons/GunHit/HitGlow 4";
    public static string HitGlowFilePath = "Prefab/Weapons/GunHit/HitGlow";
    public static string DamageTextFilePath = "Prefab/Effect/NewDamageText";
    public static string WeaponLightFilePath = "Prefab/Effect/WeaponLight";
    public static string ResurrectionFighterFilePath = "Prefab/Effect/ResurrectionFighter";
    public static string GoldFilePath = "Prefab/Loot/Gold";
    public static string ResurrectionBaozhaFilePath = "Prefab/Effect/ResurrectionBaozha";
    //新手引导
    public static string CameraBGFilePath = "Prefab/UI/CameraBG";

    //每日奖励
    public static string DailyAwardItemFilePath = "Prefab/UI/DailyAward";
    //金钱特效
    public static string GETAnimFilePath = "Prefab/Effect/GETAnim";
    //每日成就
    public static string AchievementItemDailyFilePath = "Prefab/UI/AchievementItemDaily";

    //礼包手指
    public static string Gift_FngerFilePath = "Prefab/UI/Gift_Fnger";

    //成就
    public static string AchievementItemFilePath = "Prefab/UI/AchievementItem";
    //荣耀
    public static string GloryItemFilePath = "Prefab/UI/GloryItem";
    //排行
    public static string RankItemFilePath = "Prefab/UI/RankItem";
    //队伍
    public static string HeroIconScrollViewFilePath = "Prefab/UI/Shop/HeroIconScrollView";
    public static string HeroIconScrollViewSplitFilePath = "Prefab/UI/Shop/HeroIconScrollView_Split";
    public static string WeaponIconScrollViewFilePath = "Prefab/UI/Shop/WeaponIconScrollView";
    public static string WeaponIconScrollViewSplitFilePath = "Prefab/UI/Shop/WeaponIconScrollView_Split";

    //地图目标
    public static string TJL_TargetEffectFilePath = "Prefab/Scene/Map/TJL_TargetEffect";
    public static string Map_TargetEffectFilePath = "Prefab/Scene/Map/Map_TargetEffect";

    //警告提示
    public static string WarningFilePath = "Prefab/UI/Warning";

    //电梯层选择
    public static string DianTiCengFilePath = "Prefab/UI/DianTiCeng";
    //幸运飞机
    public static string CompleteAircraftFilePath = "Prefab/UI/CompleteAircraft";

    //Mail
    public static string MailScrollViewFilePath = "Prefab/UI/MailItem";
    //Activity
    public static string ActivityScrollViewFilePath = "Prefab/UI/ActivityItem1";
    //Activity2
    public static string Activity2ScrollViewFilePath = "Prefab/UI/ActivityItem2";
    //IconsShop
    public static string IconSmallUIFilePath = "Prefab/UI/IconSmallUI";
    //SlotShow
    public static string SlotShowUIFilePath = "Prefab/UI/SlotShowUI";
    //BigWheelItemCount
    public static string BigWheelItemCountFilePath = "Prefab/UI/BigWheelItemCount";
    //BigWheelItem
    public static string BigWheelItemFilePath = "Prefab/UI/BigWheelItem";

    public static string HudMaskFilePath = "Hud/UIRoot/Mask";

    //改进枪械
    public static string GJJBFilePath = "Prefab/UI/GJJB";

    public static string WinLightFilePath = "Prefab/UI/WinLight";
    public static string CengSelectFilePath = "Prefab/UI/CengSelect";
    public static string JianTouFilePath = "Prefab/Scene/Map/JianTou";

    /// <summary>
    /// Despite its name, this holds a path string like the FilePath fields around it.
    /// </summary>
    public static string changeWeaponAmmoPrefab = "Prefab/Effect/Character/Reloading";
    public static string AddBulletFilePath = "Prefab/Effect/Character/AddBullet";
    public static string ResurrectionFilePath = "Prefab/Effect/Character/Resurrection";
    public static string AddBloodFilePath = "Prefab/Effect/Character/AddBlood";
    public static string Hit_fly_1_aFilePath = "Prefab/Effect/Character/Hit_fly_1_a";
    public static string ZombieBreak1FilePath = "Prefab/Effect/Character/ZombieBreak1";
    public static string ZombieBreak2FilePath = "Prefab/Effect/Character/ZombieBreak2";
    public static string ZombieBreak3FilePath = "Prefab/Effect/Character/ZombieBreak3";
    public static string ZombieSleepFilePath = "Prefab/Effect/Character/ZombieSleep";
    public static string ZombieAppearFilePath = "Prefab/Effect/Character/ZombieAppear";
    public static string ZombiePoDunFilePath = "Prefab/Effect/PoDun";
    public static string ZombieHuiDunFilePath = "Prefab/Effect/HuiDun";
    public static string JiFeiFilePath = "Prefab/Effect/Jifei";
    public static string BossDieFilePath = "Prefab/Effect/BossDie";
    public static string FrozenFilePath = "Prefab/Effect/Character/Frozen";
    public static string PoisonFasFilePath = "Prefab/Effect/poisonGasInfo";
    public static string ExtralRewardInfoFilePath = "Prefab/Effect/ExtraRewardInfo";
    public static string LifeBarFilePath = "Prefab/Zombie/LifeBar/LifeBar";
    public static string HeroLifeBarFilePath = "Prefab/Zombie/LifeBar/LifeBar_Hero";
    public static string BossLifeBarFilePath = "Prefab/Zombie/LifeBar/LifeBar_Boss";
    public static string RangeWarnCircleFilePath = "Prefab/Effect/RangeWarn_Circle";

    public static string BattleOverUpgradeItemFilePath = "Prefab/UI/BattleOverUpgradeItem";
    public static string BattleOverUpgradeItemEmptyFilePath = "Prefab/UI/BattleOverUpgradeItemEmpty";

    public static string LevelUpPath = "Prefab/Effect/Character/LevelUp";
    public static string BuyBox_Gift = "Prefab/UI/BuyBox_Gift";

    /// <summary>
    /// Runs for every PoolManager. If another instance is already registered, this one destroys its
    /// whole GameObject, including any other components on it, and returns without touching the
    /// pools.
    /// </summary>
    void Awake()
    {
        if (m_pIns != null)
        {
            if (m_pIns != this)
            {
                Destroy(base.gameObject);
            }
            return;
        }
        // The DontDestroyOnLoad call below keeps this GameObject across scene loads, so pools and
        // their objects survive scene changes. It takes effect only on a root GameObject, which
        // the Instance getter's object is.
        m_pIns = this;

        //防止被搞死了
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Returns the existing pool for a known path. Otherwise it builds and stores a new one, so two
    /// calls with the same path return the same pool object.
    /// </summary>
    public GameObjectPool InitResource(string path)
    {
        if (_resourcePool.ContainsKey(path))
        {
            return _resourcePool[path];
        }
        GameObjectPool pool = new GameObjectPool(path);
        _resourcePool[path] = pool;
        return pool;
    }

    /// <summary>
    /// Each pool is cleared before the dictionary drops it. After this, ReturnResource destroys
    /// objects for any old path, and BorrowResource starts a new pool.
    /// </summary>
    public void Clear()
    {
        List<string> keys = new List<string>(_resourcePool.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            _resourcePool[keys[i]].Clear();
        }
        _resourcePool.Clear();
    }
    //获得GameObject
    public GameObject BorrowResource(string path)
    {
        // Both branches end with Borrow on the path's pool; the else branch creates the pool first
        // through InitResource.
        if (_resourcePool.ContainsKey(path))
        {
            return _resourcePool[path].Borrow();
        }
        else
        {
            GameObjectPool pool = InitResource(path);
            return pool.Borrow();
        }
    }

    /// <summary>
    /// An object returned under a path that has no pool is destroyed rather than kept. This
    /// includes objects borrowed before Clear ran.
    /// </summary>
    public void ReturnResource(string path, GameObject go)
    {
        if (!_resourcePool.ContainsKey(path))
        {
            Destroy(go);
            return;
        }
        _resourcePool[path].Return(go);
    }

    /// <summary>
    /// Returns 0 for an unknown path without creating a pool, unlike BorrowResource.
    /// </summary>
    public int GetShowingCount(string path)
    {
        if (!_resourcePool.ContainsKey(path))
            return 0;

        return _resourcePool[path].GetShowingCount();
    }
}
