/*
 * Answers hero-screen questions for the player's roster: which heroes to list, whether red-dot
 * prompts should appear for hero level, hero star and each hero's weapons, what a hero's current
 * stats are, and which team slot a hero holds. It reads static tables from DataManager and saved
 * progress through GameRunningData and Util. It keeps no state of its own beyond the lazily
 * created shared instance. The list method feeds the prompt methods: GetPrompt_Level and
 * GetPrompt_Star walk the displayed list and stop at the first hero whose per-hero check passes.
 * The stat getters resolve the hero's current highest upgrade and star rows before handing them to
 * Util.ParameterFormula.
 */
using System;
using System.Collections.Generic;

public class HeroControler
{
    public HeroControler()
    {
    }

    /// <summary>
    /// Backing field for Instance; null until the first read, and the setter can replace or clear
    /// it, after which the next read builds a fresh instance.
    /// </summary>
    static HeroControler m_pIns = null;

    public static HeroControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new HeroControler();
            }

            return m_pIns;
        }
        set
        {
            m_pIns = value;
        }
    }



    //获取英雄界面应该显示的英雄列表
    public List<HeroData> GetAllHeroDataShouldShow( int _heroType = HeroData.TYPE_HERO)
    {
        List<HeroData> resu = new List<HeroData>();
        // Scans the whole hero table on every call; nothing is cached between calls.
        foreach (HeroData heroData in DataManager.Heroes.Objects)
        {
            // A DisplayIndex of 0 keeps a hero off the screen even when its type matches the
            // requested one.
            if (heroData.Type == _heroType && heroData.DisplayIndex != 0)
            {
                resu.Add(heroData);
            }
        }
        // Ascending by DisplayIndex, e.g. indices 3, 1, 2 come out as 1, 2, 3; List.Sort is not
        // stable, so heroes sharing an index may come out in either order.
        resu.Sort(delegate(HeroData w1, HeroData w2) { return w1.DisplayIndex - w2.DisplayIndex; });
        return resu;
    }

    //从当前显示的英雄列表获取我拥有的英雄列表
    public List<HeroData> GetAllBuyHeroData(int _heroType = HeroData.TYPE_HERO)
    {
        List<HeroData> resu = new List<HeroData>();
        // Filters the displayed list, so owned heroes keep DisplayIndex order, and owned heroes of
        // another type or with a zero DisplayIndex are left out.
        List<HeroData> tCurshowHeros = Instance.GetAllHeroDataShouldShow(_heroType);
        foreach (HeroData tCurHero in tCurshowHeros)
        {
            if (Util.IsHaveHero(tCurHero.Id))
            {
                resu.Add(tCurHero);
            }
        }

        return resu;
    }

    //获取是否显示红点 （全局属性）
    public bool GetPrompt_Level(int _heroType = HeroData.TYPE_HERO)
    {
        // Progress gates run before any per-hero work: heroes need CurrLevel of at least -1 and
        // teammates at least 200, otherwise no dot; any other type value skips both gates.
        if (_heroType == HeroData.TYPE_HERO && GameRunningData.Instance.CurrLevel < -1)
        {
            return false;
        }
        if (_heroType == HeroData.TYPE_TEAMMATE && GameRunningData.Instance.CurrLevel < 200)//外星人
        {
            return false;
        }
        List<HeroData> tCurshowHeros = Instance.GetAllHeroDataShouldShow(_heroType);
        foreach (HeroData tCurHero in tCurshowHeros)
        {
            // Returns on the first hero that needs a dot, so later heroes are not checked.
            bool tLevelFlag = HeroLevelPrompt(tCurHero.Id);
            if (tLevelFlag)
            {
                return true;
            }
        }
       return false;
    }

    /// <summary>
    /// Same gates and early exit as GetPrompt_Level, but each displayed hero is tested with
    /// HeroStarPrompt instead.
    /// </summary>
    public bool GetPrompt_Star(int _heroType = HeroData.TYPE_HERO)
    {
        if (_heroType == HeroData.TYPE_HERO && GameRunningData.Instance.CurrLevel < -1)
        {
            return false;
        }
        if (_heroType == HeroData.TYPE_TEAMMATE && GameRunningData.Instance.CurrLevel < 200)//外星人
        {
            return false;
        }
        List<HeroData> tCurshowHeros = Instance.GetAllHeroDataShouldShow(_heroType);
        foreach (HeroData tCurHero in tCurshowHeros)
        {
            bool tLevelFlag = HeroStarPrompt(tCurHero.Id);
            if (tLevelFlag)
            {
                return true;
            }
        }

        return false;
    }

    //外星人战士 超能力战士
    public bool HeroStarPrompt(int heroId)
    {
        if (!Util.IsHaveHero(heroId))
        {
            return false;
        }
        // tId is the row for the hero's current star; once its level reaches the hero's maximum
        // star there is nothing left to upgrade, so no dot.
        int tId = Util.GetCurMaxStarID(false, heroId);
        if (Util.GetLevel(tId) >= Util.GetMaxStar(false, heroId))//英雄满级了
        {
            return false;
        }

        // The star-upgrade row keyed by the current star ID gives the fragment source (FromId) and
        // the count needed, e.g. 30 fragments held against a Fragment of 25 shows the dot; a
        // missing row gives no dot.
        HeroStarUprades upgrades = DataManager.HeroStarUpgrades.GetObject(tId);
        if (upgrades != null)
        {
            if (FragmentUtils.GetHeroFragment(upgrades.FromId) >= upgrades.Fragment)
            {
                return true;
            }
        }
        return false;
    }

    //英雄个体是否红点
    public bool HeroLevelPrompt(int heroId)
    {
        if (!Util.IsHaveHero(heroId))
        {
            return false;
        }
        // The hero's level, read from its current highest upgrade ID, is capped by the saved
        // player level (1 when nothing is saved), so a hero at or above the player's level gets no
        // dot.
        int tId = Util.GetCurrMaxID(false, heroId);
        if (Util.GetLevel(tId) >= GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1))//英雄满级了
        {
            return false;
        }
        // Only heroes whose ID differs from what Util.GetWeaponHeroID returns for them can get a
        // level dot; the rest fall through to false. For those that qualify, the upgrade row for
        // tId supplies the gold and gem price passed to Util.CanBuy.
        if (heroId != Util.GetWeaponHeroID(heroId, 70))//不是超神 icon 英雄升级可升
        {
            HeroUpgrades data = DataManager.HeroUpgrades.GetObject(tId);
            if (Util.CanBuy(data.Gold, data.Gems))
            {
                return true;
            }
        }
        return false;
    }

    //英雄专属武器等级红点
    public bool HeroWeaponLevelPrompt(int heroId)
    {
        if (!Util.IsHaveHero(heroId))
        {
            return false;
        }
        // Up to four weapons tied to the hero are checked: the favorite and Weapon1 always,
        // Weapon2 and the unique-skill weapon only once the hero's level reaches their open
        // levels.
        HeroData data = DataManager.GetBaseHeroData(heroId);
        int tHeroLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroId));

        bool tWeapon0 = false;
        WeaponUpgrades d0 = WeaponControler.Instance.GetOwnMaxWeaponOtherData(data.FavoriteWeaponID, true);
        // A weapon qualifies only while its current level is strictly below the saved player
        // level, e.g. player level 10 allows a weapon at level 9 but not at 10, and only if its
        // next upgrade is affordable.
        if (d0 != null && GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1) > Util.GetLevel(d0.FromId))
        {
            tWeapon0 = Util.CanBuy(d0.Gold, d0.Gems);
        }

        bool tWeapon1 = false;
        WeaponUpgrades d1 = WeaponControler.Instance.GetOwnMaxWeaponOtherData(data.Weapon1ID, true);
        if (d1 != null && GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1) > Util.GetLevel(d1.FromId))
        {
            tWeapon1 = Util.CanBuy(d1.Gold, d1.Gems);
        }

        bool tWeapon2 = false;
        if (tHeroLevel >= data.Weapon2OpenLevel)
        {
            WeaponUpgrades d2 = WeaponControler.Instance.GetOwnMaxWeaponOtherData(data.Weapon2ID, true);
            if (d2 != null && GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1) > Util.GetLevel(d2.FromId))
            {
                tWeapon2 = Util.CanBuy(d2.Gold, d2.Gems);
            }
        }

        bool tWeapon3 = false;
        if (tHeroLevel >= data.UniqueSkillOpenLevel)
        {
            WeaponUpgrades d3 = WeaponControler.Instance.GetOwnMaxWeaponOtherData(data.UniqueSkillWeaponID, true);
            if (d3 != null && GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1) > Util.GetLevel(d3.FromId))
            {
                tWeapon3 = Util.CanBuy(d3.Gold, d3.Gems);
            }
        }

        // All four flags are computed before they are combined, so every eligible weapon lookup
        // runs even when the first one already qualifies.
        return tWeapon0 || tWeapon1 || tWeapon2 || tWeapon3;
    }

    //英雄专属武器星级红点
    public bool HeroWeaponStarPrompt(int heroId)
    {
        if (!Util.IsHaveHero(heroId))
        {
            return false;
        }
        HeroData data = DataManager.GetBaseHeroData(heroId);
        int tHeroLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroId));
        bool tWeapon0 = false;
        // Same four-slot rule as HeroWeaponLevelPrompt, but a slot qualifies when the weapon is
        // below its maximum star and the held weapon fragments cover the Fragment count of the
        // star-upgrade row for its current star ID; no player-level cap applies here.
        int tMaxStarId0 = Util.GetCurMaxStarID(true, data.FavoriteWeaponID);
        if (Util.GetLevel(tMaxStarId0) < Util.GetMaxStar(true, data.FavoriteWeaponID))
        {
            WeaponStarUpgrades wd0 = WeaponControler.Instance.GetWeaponStarUpgradesData(tMaxStarId0);
            if (wd0 != null)
            {
                tWeapon0 = FragmentUtils.GetWeaponFragment(data.FavoriteWeaponID) >= wd0.Fragment;
            }
        }

        bool tWeapon1 = false;
        int tMaxStarId1 = Util.GetCurMaxStarID(true, data.Weapon1ID);
        if (Util.GetLevel(tMaxStarId1) < Util.GetMaxStar(true, data.Weapon1ID))
        {
            WeaponStarUpgrades wd1 = WeaponControler.Instance.GetWeaponStarUpgradesData(tMaxStarId1);
            if (wd1 != null)
            {
                tWeapon1 = FragmentUtils.GetWeaponFragment(data.Weapon1ID) >= wd1.Fragment;
            }
        }

        bool tWeapon2 = false;
        if (tHeroLevel >= data.Weapon2OpenLevel)
        {
            int tMaxStarId2 = Util.GetCurMaxStarID(true, data.Weapon2ID);
            if (Util.GetLevel(tMaxStarId2) < Util.GetMaxStar(true, data.Weapon2ID))
            {
                WeaponStarUpgrades wd2 = WeaponControler.Instance.GetWeaponStarUpgradesData(tMaxStarId2);
                if (wd2 != null)
                {
                    tWeapon2 = FragmentUtils.GetWeaponFragment(data.Weapon2ID) >= wd2.Fragment;
                }
            }
        }

        bool tWeapon3 = false;
        if (tHeroLevel >= data.UniqueSkillOpenLevel)
        {
            int tMaxStarId3 = Util.GetCurMaxStarID(true, data.UniqueSkillWeaponID);
            if (Util.GetLevel(tMaxStarId3) < Util.GetMaxStar(true, data.UniqueSkillWeaponID))
            {
                WeaponStarUpgrades wd3 = WeaponControler.Instance.GetWeaponStarUpgradesData(tMaxStarId3);
                if (wd3 != null)
                {
                    tWeapon3 = FragmentUtils.GetWeaponFragment(data.UniqueSkillWeaponID) >= wd3.Fragment;
                }
            }
        }

        return tWeapon0 || tWeapon1 || tWeapon2 || tWeapon3;
    }

    #region 计算函数 获取数据

    //英雄基础显示伤害
    public int GetCurDisplayFinalDamage(HeroData heroData)
    {
        // Each stat getter follows these steps: the upgrade row for the hero's current highest
        // level, that row's level number, and the star row for the current highest star, combined
        // by Util.ParameterFormula with the stat's fixed growth. The int cast truncates toward
        // zero, e.g. 152.9 becomes 152.
        HeroUpgrades d = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int tLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int tMaxStarId = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData sd = DataManager.HeroStars.GetObject(tMaxStarId);
        return (int)Util.ParameterFormula(tLevel, d.DisplayDamage, sd.DisplayDamage, sd.DamageFixedGrowth, false);
    }

    //英雄基础显示生命
    public int GetCurDisplayFinalLife(HeroData heroData)
    {
        HeroUpgrades d = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int tLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int tMaxStarId = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData sd = DataManager.HeroStars.GetObject(tMaxStarId);
        return (int)Util.ParameterFormula(tLevel, d.DisplayHealth, sd.DisplayHealth, sd.LifeFixedGrowth, false);
    }

    //英雄基础显示防御
    public int GetCurDisplayFinalArmor(HeroData heroData)
    {
        HeroUpgrades d = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int tLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int tMaxStarId = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData sd = DataManager.HeroStars.GetObject(tMaxStarId);
        return (int)Util.ParameterFormula(tLevel, d.DisplayArmor, sd.DisplayArmor, sd.ArmorFixedGrowth, false);
    }

    //英雄基础显示速度
    public int GetCurDisplayFinalSpeed(HeroData heroData)
    {
        HeroUpgrades d = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int tLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int tMaxStarId = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData sd = DataManager.HeroStars.GetObject(tMaxStarId);
        return (int)Util.ParameterFormula(tLevel, d.DisplaySpeed, sd.DisplaySpeed, sd.MoveSpeedFixedGrowth, false);
    }

    //英雄基础显示值
    public int GetCurFinalOverall(HeroData heroData)
    {
        HeroUpgrades d = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int tLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int tMaxStarId = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData sd = DataManager.HeroStars.GetObject(tMaxStarId);
        return (int)Util.ParameterFormula(tLevel, d.DisplayOverall, sd.DisplayOverall, sd.OverallFixedGrowth, false);
    }

    //英雄最终参数
    public int GetCurFinalDamage(HeroData heroData)
    {
        // Uses the raw Damage fields rather than the Display* fields read by
        // GetCurDisplayFinalDamage, with the same DamageFixedGrowth.
        HeroUpgrades d = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int tLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int tMaxStarId = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData sd = DataManager.HeroStars.GetObject(tMaxStarId);
        return (int)Util.ParameterFormula(tLevel, d.Damage, sd.Damage, sd.DamageFixedGrowth, false);
    }

    public float GetCurFinalLife(int heroID)
    {
        // Unlike its neighbours, this takes an ID and uses it as given: with currMax false, the
        // upgrade row and level come straight from heroID, so callers must pass the ID of the
        // level they want. Only the star row is still resolved to the current maximum, and the
        // result stays a float.
        HeroUpgrades hu = Instance.GetOwnMaxHeroOtherData(heroID, false);
        int tLevel = Util.GetLevel(heroID);
        int tMaxStarId = Util.GetCurMaxStarID(false, heroID);
        HeroStarData sd = DataManager.HeroStars.GetObject(tMaxStarId);
        return Util.ParameterFormula(tLevel, hu.LifeMax, sd.Life, sd.LifeFixedGrowth, false);
    }

    public float GetCurFinalSpeed(HeroData heroData)
    {
        HeroUpgrades hu = Instance.GetOwnMaxHeroOtherData(heroData.Id);
        int tLevel = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id));
        int tMaxStarId = Util.GetCurMaxStarID(false, heroData.Id);
        HeroStarData sd = DataManager.HeroStars.GetObject(tMaxStarId);
        // Also returns the untruncated float, built from the MoveSpeed fields rather than
        // DisplaySpeed.
        return Util.ParameterFormula(tLevel, hu.MoveSpeed, sd.MoveSpeed, sd.MoveSpeedFixedGrowth, false);
    }
    #endregion



    //获取英雄最大等级的升级数据
    public HeroUpgrades GetOwnMaxHeroOtherData(int heroID, bool currMax = true)
    {
        // With currMax true, the base hero ID is first mapped to the ID of its current highest
        // upgrade; with false, the given ID is looked up directly, which GetCurFinalLife relies
        // on.
        if (currMax)
        {
            heroID = Util.GetCurrMaxID(false, heroID);
        }
        HeroUpgrades d = DataManager.HeroUpgrades.GetObject(heroID);
        return d;
    }

    //获取英雄的当前队伍位置
    public TeamPos GetHeroTeamPos(int heroId)
    {
        // The teammate slot is only consulted when the leader slot is filled, and the leader match
        // is checked first; a hero in the teammate slot while the leader slot is empty reports
        // NotInTeam.
        if (GameRunningData.Instance.BattleHeroTeam[(int)TeamPos.TeamLeader] != null)
        {
            if (GameRunningData.Instance.BattleHeroTeam[(int)TeamPos.TeamLeader].HeroId == heroId)
            {
                return TeamPos.TeamLeader;
            }
            else if (GameRunningData.Instance.BattleHeroTeam.ContainsKey((int)TeamPos.Teammate) && GameRunningData.Instance.BattleHeroTeam[(int)TeamPos.Teammate] != null
                    && GameRunningData.Instance.BattleHeroTeam[(int)TeamPos.Teammate].HeroId == heroId)
            {
                return TeamPos.Teammate;
            }
        }
        return TeamPos.NotInTeam;
    }


    //队伍位置
    public enum TeamPos
    {
        /// <summary>
        /// GetHeroTeamPos casts these values to int and uses them as the keys into BattleHeroTeam.
        /// </summary>
        TeamLeader = 1,
        Teammate = 0,

        NotInTeam = -1,
    }


}
