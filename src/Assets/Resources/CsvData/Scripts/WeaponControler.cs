/*
 * Answers weapon questions for menus and battle from the DataManager tables and the player state
 * in GameRunningData. Display lists sort the weapon table by DisplayIndex, and the ownership,
 * equip and badge checks filter those lists. Stat methods combine the owned level, the star row
 * and the upgrade row through Util.ParameterFormula. Upgrade, star and star-upgrade rows share one
 * key: the base weapon's UpgradeFromId joined with the level part of an id. EquipWeapon rewrites
 * BattleHero.Weapons, while EquipWeqaponInBattle and LoseWeapon change the live hero and buttons
 * and broadcast a HUD refresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Broadcast;
public class WeaponControler
{
    public WeaponControler()
    {
    }

	#region singleton
	
	/// <summary>
	/// Created on first read of Instance; assigning null through the setter makes the next read
	/// build a new one.
	/// </summary>
	private static WeaponControler m_pIns = null;

	public static WeaponControler Instance
	{
		get
		{
            if (m_pIns == null)
            {
                m_pIns = new WeaponControler();
            }
			return m_pIns;	
		}
		set
		{
			m_pIns = value;	
		}
	}
	#endregion
	/// <summary>
	/// Copies the table into its own list before sorting, so the table keeps its order; sorts
	/// ascending by DisplayIndex, then swaps each row for DataManager.GetBaseWeaponData of its Id.
	/// </summary>
	public List<WeaponData> GetAllWeaponDataShouldShow()
    {
		List<WeaponData> list = new List<WeaponData>();

		List<WeaponData> alls = new List<WeaponData>();
		
		foreach (var item in DataManager.Weapons.Objects) {
			alls.Add(item);
		}
		alls.Sort((WeaponData w1, WeaponData w2) => (w1.DisplayIndex - w2.DisplayIndex));


		foreach (var item in alls) {
			list.Add(DataManager.GetBaseWeaponData(item.Id));
		}
		return list;
	}
	
	/// <summary>
	/// Keeps only weapons Util.IsHaveWeapon reports as owned, still in DisplayIndex order.
	/// </summary>
	public List<WeaponData> getAllBuyWeaponData()
    {
		List<WeaponData> list = new List<WeaponData>();
		
		List<WeaponData> alls = Instance.GetAllWeaponDataShouldShow();
		foreach (var item in alls) {
			if (Util.IsHaveWeapon(item.Id)) {
				list.Add(item);
			}
		}
		
		return list;
	}
	
	#region 本局中武器是否装备
	/// <summary>
	/// Returns 1 if the hero holds the weapon, 2 if an equipped partner (EquipIndex not -1) holds
	/// it in slot 0, else -1. Ids match through Util.GetOriginalIDEqual, and the hero is checked
	/// first, so 1 wins when both hold it.
	/// </summary>
	public int IsWeaponEquip(int weaponId)
    {
		int isEquip = -1;
        foreach (BattleWeapon item in GameRunningData.Instance.BattleHero.Weapons)
        {
            if (item == null || item.WeaponId == 0)
                continue;

            if (Util.GetOriginalIDEqual(item.WeaponId, weaponId))
            {
                isEquip = 1;
                return isEquip;
            }

        }

        foreach (BattleHeroData item in GameRunningData.Instance.BattleAllPartners)
        {
            if (item == null || item.EquipIndex == -1)
                continue;

            var weaponData = item.Weapons[0];
            if (weaponData == null || weaponData.WeaponId == 0)
                continue;

            if (Util.GetOriginalIDEqual(weaponData.WeaponId, weaponId))
            {
                isEquip = 2;
                return isEquip;
            }
        }

        return isEquip;
	}
	#endregion
	
	#region 从主角身上去掉某武器
	public void RemoveHeroWeaponEquip(int weaponId)
    {
        for (int i = 0; i < GameRunningData.Instance.BattleHero.Weapons.Length; i++)
        {
            BattleWeapon item = GameRunningData.Instance.BattleHero.Weapons[i];
            if (item == null || item.WeaponId == 0)
                continue;

            // continue rather than break, so every matching slot is cleared.
            if (Util.GetOriginalIDEqual(item.WeaponId, weaponId))
            {
                GameRunningData.Instance.BattleHero.Weapons[i] = null;
                continue;
            }
        }
	}
    #endregion
	
	#region 本局是否有多余的武器
	/// <summary>
	/// True when some weapon in WeaponsBuyFlag, other than Dao type, is held by neither the hero
	/// nor an equipped partner.
	/// </summary>
	public bool HaveWeaponNoEquip()
    {
		List<int> weaponIds = GameRunningData.Instance.WeaponsBuyFlag;
        foreach (int item in weaponIds)
        {
			WeaponData wd =  DataManager.Weapons.GetObject(item) ;
            if (wd.WeaponType == (int)WeaponType.Dao)
                continue;

            if (IsWeaponEquip(item) == -1)
            {
                return true;
			}
        }
		return false;
	}
	#endregion
	
	#region 把已装备武器放入武器库
	public void RemoveWeapon(int weaponID)
    {
        for (int i = 0; i < 3; i++)
        {
            BattleWeapon item = GameRunningData.Instance.BattleHero.Weapons[i];
            if (item == null || item.WeaponId == 0)
                continue;

            if (Util.GetOriginalIDEqual(item.WeaponId, weaponID))
            {
                GameRunningData.Instance.BattleHero.Weapons[i] = null;
            }
        }
       
	}
	#endregion
	
	#region 给主角装备武器
    /// <summary>
    /// The hero's favorite weapon goes to slot 0 and nothing else moves; HOMING weapons are not
    /// equipped at all. Any other weapon is first removed from slots 0 to 2 so it is never held
    /// twice, then carried through slots 1 and 2.
    /// </summary>
    public void EquipWeapon(int weaponID)
    {
		int favoriteWeaponId = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId).FavoriteWeaponID;
		if(Util.GetOriginalIDEqual(favoriteWeaponId , weaponID))
		{
			GameRunningData.Instance.BattleHero.Weapons[0] = new BattleWeapon()
            {
            	WeaponId = weaponID
            };
			
			return ;
		}

		if (DataManager.GetBaseWeaponData(weaponID).AttackType == (int)WeaponAttributeType.HOMING)
            return;
		
		RemoveWeapon(weaponID);
		
		int tempWeaponId = weaponID;
        // An empty slot takes the carried weapon and ends carrying with -1; an occupied slot is
        // taken only if the carried weapon's Util.GetWeaponHeroLevelID value is higher, and the
        // displaced weapon is carried on. Example: slot 1 holds A at 5, slot 2 B at 3; C at 4
        // skips slot 1, takes slot 2, and B is dropped.
        for (int i = 1; i < 3; i++)
        {
			if(tempWeaponId == -1)
				return;
			if(GameRunningData.Instance.BattleHero.Weapons[i] != null && GameRunningData.Instance.BattleHero.Weapons[i].WeaponId != 0)
			{
				int changWeaponId = GameRunningData.Instance.BattleHero.Weapons[i].WeaponId ; 
				
				int tempWeaponLevel = Util.GetCurMaxStarID(true,tempWeaponId);
				tempWeaponLevel = Util.GetWeaponHeroLevelID(tempWeaponLevel);
				int changWeaponLevel = Util.GetCurMaxStarID(true,changWeaponId);
				changWeaponLevel = Util.GetWeaponHeroLevelID(changWeaponLevel);
				if(tempWeaponLevel > changWeaponLevel)
				{
					GameRunningData.Instance.BattleHero.Weapons[i] = new BattleWeapon()
					{
						WeaponId = tempWeaponId
					};
					tempWeaponId = changWeaponId;
				}
			}
			else
			{
				GameRunningData.Instance.BattleHero.Weapons[i] = new BattleWeapon()
            	{
            		WeaponId = tempWeaponId
            	};
				tempWeaponId = -1;
			}
        }
	}
	#endregion
	
	#region 武器升级红点提示
	/// <summary>
	/// Badges stay off while CurrLevel is below 3; otherwise true as soon as one shown weapon can
	/// be levelled.
	/// </summary>
	public bool GetEquipedPrompt_Level()
    {
		if(GameRunningData.Instance.CurrLevel < 3)
		{
			return false;
		}
		List<WeaponData> weaponDatas = Instance.GetAllWeaponDataShouldShow();
        foreach (WeaponData item in weaponDatas)
        {
            if (WeaponLevelPrompt(item.Id))
            {
				return true;
			}
		}
		return false;
	}
	#endregion
	
	#region 武器升星红点提示
	public bool GetEquipedPrompt_Star()
    {
		if(GameRunningData.Instance.CurrLevel < 3)
		{
			return false;
		}
		List<WeaponData> weaponDatas = Instance.GetAllWeaponDataShouldShow();
        foreach (WeaponData item in weaponDatas)
        {
            if (WeaponStarPrompt(item.Id))
            {
				return true;
			}
		}
		return false;
	}
	#endregion
	
	#region 未装备武器升星红点提示
	/// <summary>
	/// True only for an owned weapon below Util.GetMaxStar whose fragment count covers the Fragment
	/// cost of the star-upgrade row for its current star id.
	/// </summary>
	public bool WeaponStarPrompt(int weaponId)
    {
        if (!Util.IsHaveWeapon(weaponId))
            return false;
		
		
		int curMaxId = Util.GetCurMaxStarID(true,weaponId);
		if(Util.GetLevel(curMaxId) >= Util.GetMaxStar(true,weaponId))
		{
			return false;
		}
		
		WeaponStarUpgrades weaponUpgrades = GetWeaponStarUpgradesData(curMaxId);
		
		if(FragmentUtils.GetWeaponFragment(curMaxId) >= weaponUpgrades.Fragment)
		{
			return true;
		}
		
		return false;
	}
	#endregion
	
	#region 未装备武器升级红点提示
	/// <summary>
	/// A weapon cannot pass the saved Player_Level (default 1); below it, the badge shows when the
	/// current id is not the level-70 id and Util.CanBuy accepts the Gold and Gems of the owned
	/// upgrade row.
	/// </summary>
	public bool WeaponLevelPrompt(int weaponId)
    {
        if (!Util.IsHaveWeapon(weaponId))
            return false;
		
		
		int curMaxId = Util.GetCurrMaxID(true,weaponId);
		
		int playerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
		
		if(Util.GetLevel(curMaxId) >= playerLevel)
		{
			return false;
		}
		if(curMaxId != Util.GetWeaponHeroID(weaponId,70))
        {
            WeaponUpgrades weaponUpgrades = GetOwnMaxWeaponOtherData(curMaxId);
			if(Util.CanBuy(weaponUpgrades.Gold,weaponUpgrades.Gems))
			{
				return true;
			}
		}
		return false;
	}
	#endregion
	
	/// <summary>
	/// Strips a weapon from the hero's slots 0 to 2, swaps it out of the first partner holding it,
	/// drops it from the upgrade and buy flags and saves.
	/// </summary>
	public void RemoveVipWeaponOwn(int weaponId)
    {
        foreach (BattleWeapon item in GameRunningData.Instance.BattleHero.Weapons)
        {
            if (item == null || item.WeaponId == 0)
                continue;

            if (Util.GetOriginalIDEqual(item.WeaponId, weaponId))
            {
                // RemoveWeapon clears every matching slot itself, so the first match is enough.
                RemoveWeapon(weaponId);
                break;
            }
        }

        foreach (BattleHeroData item in GameRunningData.Instance.BattleAllPartners)
        {
            var weaponData = item.Weapons[0];
            if (weaponData == null || weaponData.WeaponId == 0)
                continue;

            if (Util.GetOriginalIDEqual(weaponData.WeaponId, weaponId))
            {
                // The partner falls back to the FromId of the owned-max upgrade row for its own
                // favorite weapon.
                weaponData.WeaponId = GetOwnMaxWeaponOtherData(DataManager.GetBaseHeroData(item.HeroId).FavoriteWeaponID).FromId;
                break;
            }
        }
        GameRunningData.Instance.WeaponsUpgradesFlag.Remove(weaponId);
		GameRunningData.Instance.WeaponsBuyFlag.Remove(weaponId);
		GameRunningData.Save();
	}
	

    /// <summary>
    /// 手枪/火箭炮是否带上vip刻字效果
    /// </summary>
    public bool GetVipWeaponBuffType(HeroData heroData)
    {
        // A hero with no entry in GoldWeaponSkinEquip counts as false.
        bool isGoldWeapon = false;
		if (GameRunningData.Instance.GoldWeaponSkinEquip.ContainsKey(heroData.Id))
		{
			isGoldWeapon = GameRunningData.Instance.GoldWeaponSkinEquip[heroData.Id];
		}
        return isGoldWeapon;
    }
	
	/// <summary>
	/// Level from the current max id, star row from the current max star id and upgrade row from
	/// GetOwnMaxWeaponOtherData go through ParameterFormula with display columns. A Dao weapon with
	/// the gold skin gets 1.15 times before truncation, so 200 becomes 230 and 99 becomes 113.
	/// </summary>
	public int GetCurDisplayFinalDamage(WeaponData weaponData, bool isGoldWeapon = false)
    {
		int level = Util.GetLevel(Util.GetCurrMaxID(true,weaponData.Id));
        int weaponStarId = Util.GetCurMaxStarID(true, weaponData.Id);
        WeaponStarData SD = GetWeaponStarData(weaponStarId);

        WeaponUpgrades UD  = GetOwnMaxWeaponOtherData(weaponData.Id);
		float attNum = Util.ParameterFormula(level, UD.DisplayAttack, SD.DisplayDamage , SD.DamageFixedGrowth , true);
		
		if(weaponData.WeaponType == (int)WeaponType.Dao && isGoldWeapon)
        {
			attNum *= 1.15f;
		}
		
		return (int)attNum;
	}
	
	/// <summary>
	/// Same result for rows the caller passes in; the level comes from weaponUpgrades.FromId rather
	/// than from what is owned.
	/// </summary>
	public int GetCurDisplayFinalDamage(WeaponData weaponData,WeaponStarData weaponStarData,WeaponUpgrades weaponUpgrades, bool isGoldWeapon = false)
    {
		int level = Util.GetLevel(weaponUpgrades.FromId);
		
		float attNum = Util.ParameterFormula(level, weaponUpgrades.DisplayAttack , weaponStarData.DisplayDamage , weaponStarData.DamageFixedGrowth , true);
		
		if(weaponData.WeaponType == (int)WeaponType.Dao && isGoldWeapon)
        {
			attNum *= 1.15f;
		}
		
		return (int)attNum;
	}
	
	/// <summary>
	/// With isMax the owned max id gives the level and upgrade row; without it weaponID is used as
	/// given for both. The star row is always the owned max star, and the formula's last argument
	/// is false here.
	/// </summary>
	public int GetCurDisplayFinalOveall(int weaponID , bool isMax = true, bool isGoldWeapon = false)
    {
		
		int level = 0;
		if(isMax)
			level = Util.GetLevel(Util.GetCurrMaxID(true,weaponID));
		else
			level = Util.GetLevel(weaponID);
		int weaponStarId = Util.GetCurMaxStarID(true, weaponID);
        WeaponStarData SD = GetWeaponStarData(weaponStarId);

        WeaponUpgrades UD  = GetOwnMaxWeaponOtherData( weaponID, isMax);
		
		float attNum = Util.ParameterFormula(level, UD.DisplayOverall , SD.DisplayOverall , SD.OverallFixedGrowth , false);
		
		if(DataManager.GetBaseWeaponData(weaponID).WeaponType == (int)WeaponType.Dao && isGoldWeapon)
        {
			attNum *= 1.15f;
		}
		
		return (int)attNum;
	}
	
	/// <summary>
	/// Rate and ammo take their base from the weapon row itself rather than an upgrade row, using
	/// the four-argument ParameterFormula.
	/// </summary>
	public int GetCurDisplayFinalRate(WeaponData weaponData)
    {
		int level = Util.GetLevel(Util.GetCurrMaxID(true,weaponData.Id));
        int weaponStarId = Util.GetCurMaxStarID(true, weaponData.Id);
        WeaponStarData SD = GetWeaponStarData(weaponStarId);

        return (int)Util.ParameterFormula(level, weaponData.DisplayRate , SD.DisplayRate , SD.RateFixedGrowth);
    }

    public int GetCurDisplayFinalAmmo(WeaponData weaponData)
    {
		int level = Util.GetLevel(Util.GetCurrMaxID(true,weaponData.Id));
        int weaponStarId = Util.GetCurMaxStarID(true, weaponData.Id);
        WeaponStarData SD = GetWeaponStarData(weaponStarId);

        return (int)Util.ParameterFormula(level, weaponData.AmmoCapacity, SD.DisplayAmmo, SD.AmmoFixedGrowth);
    }
	
	/// <summary>
	/// Uses the star row's Ammo rather than DisplayAmmo and returns the float untruncated.
	/// </summary>
	public float GetCurFinalAmmo(WeaponData weaponData)
    {
		int level = Util.GetLevel(Util.GetCurrMaxID(true,weaponData.Id));
        int weaponStarId = Util.GetCurMaxStarID(true, weaponData.Id);
        WeaponStarData SD = GetWeaponStarData(weaponStarId);

        return Util.ParameterFormula(level, weaponData.AmmoCapacity , SD.Ammo , SD.AmmoFixedGrowth);
    }
	
	/// <summary>
	/// Uses the Damage columns instead of display ones, falls back to the owned-max upgrade row
	/// when weaponUpgrades is null, reads the gold skin for heroId directly, and returns a float.
	/// </summary>
	public float GetCurFinalDamage(WeaponSimpleData weaponData, WeaponUpgrades weaponUpgrades,int heroId)
    {
		int level = Util.GetLevel(Util.GetCurrMaxID(true,weaponData.Id));
        int weaponStarId = Util.GetCurMaxStarID(true, weaponData.Id);
        WeaponStarData SD = GetWeaponStarData(weaponStarId);

        if (weaponUpgrades == null)
		{
			weaponUpgrades = GetOwnMaxWeaponOtherData(weaponData.Id);
		}
		
		float attNum = Util.ParameterFormula(level, weaponUpgrades.Damage , SD.Damage , SD.DamageFixedGrowth);
		
		
		if(weaponData.WeaponType == (int)WeaponType.Dao && GameRunningData.Instance.GoldWeaponSkinEquip.ContainsKey(heroId) && 
		   GameRunningData.Instance.GoldWeaponSkinEquip[heroId])
        {
			attNum *= 1.15f;
		}
		
		return attNum;
	}
	
	/// <summary>
	/// ToId on the fetched row is rewritten to keep its own level part but use weaponID through
	/// Util.GetWeaponHeroID.
	/// </summary>
	public WeaponStarUpgrades GetWeaponStarUpgradesData(int weaponID)
	{
        int heroLevelWeaponId = Util.GetWeaponHeroLevelID(weaponID);
        int weaponFromId = Util.GetWeaponHeroID(DataManager.GetBaseWeaponData(weaponID).UpgradeFromId, heroLevelWeaponId);
        WeaponStarUpgrades data = DataManager.WeaponStarUpgrades.GetObject(weaponFromId);
        data.ToId = Util.GetWeaponHeroID(weaponID, Util.GetWeaponHeroLevelID(data.ToId));
        
		return data;
	}
	
    public WeaponStarData GetWeaponStarData(int weaponID)
    {
        int weaponLevelId = Util.GetWeaponHeroLevelID(weaponID);
        int weaponFromId = Util.GetWeaponHeroID(DataManager.GetBaseWeaponData(weaponID).UpgradeFromId, weaponLevelId);
		WeaponStarData data = DataManager.WeaponStars.GetObject(weaponFromId);

		return data;
	}
	
    /// <summary>
    /// With max the id is first moved to the owned max id. A level part of 70 or more sets ToId to
    /// 0, the same 70 WeaponLevelPrompt stops at.
    /// </summary>
    public WeaponUpgrades GetOwnMaxWeaponOtherData(int weaponID, bool max = true)
    {
		if(max)
			weaponID = Util.GetCurrMaxID(true,weaponID);
		
        int heroLevelWeaponId = Util.GetWeaponHeroLevelID(weaponID);
        int weaponFromId = Util.GetWeaponHeroID(DataManager.GetBaseWeaponData(weaponID).UpgradeFromId, heroLevelWeaponId);
		WeaponUpgrades data = DataManager.WeaponUpgrades.GetObject(weaponFromId);

        if (heroLevelWeaponId >= 70)
		{
			data.ToId = 0;
		}
		return data;
	}

	/// <summary>
	/// Returns null at level 1; otherwise the row for the id one below the owned max, looked up as
	/// given, so id N yields the row keyed from N-1.
	/// </summary>
	public WeaponUpgrades GetWeaponMaxUpgradedData(int weaponID)
    {
		int currWeaponId = Util.GetCurrMaxID(true,weaponID);

        int heroLevelWeaponId = Util.GetWeaponHeroLevelID(currWeaponId);
		if(heroLevelWeaponId == 1)
			return null;
        WeaponUpgrades data = GetOwnMaxWeaponOtherData(currWeaponId - 1,false

		                               );

		return data ;
	}

	/// <summary>
	/// Finds the highest upgrade row whose InheritGold, minus the current row's, fits in 80% of
	/// inheritTransCost without passing the player level; null if the next step alone does not fit.
	/// Example: cost 1000 gives 800; current 100, next rows 500 and 1000: 400 fits, 900 does not,
	/// so the 500 row returns.
	/// </summary>
	public WeaponUpgrades GetInheritFinalWeaponUpgrade(int curWeaponId, float inheritTransCost)
    {
        WeaponData curWeaponData = DataManager.Weapons.GetObject(curWeaponId); //取得当前武器图鉴

        WeaponUpgrades curWeaponInherit = Instance.GetWeaponMaxUpgradedData(curWeaponId); //我当前拥有的武器升级数据
		float curInheritGold = 0;
		int toId = 0;
		
		// At level 1 there is no current row, so the start is the level-1 id with no inherit gold
		// spent.
		if(curWeaponInherit == null)
        {
			toId = Util.GetWeaponHeroID(curWeaponId,1);
		}
		else
        {
			curInheritGold	= curWeaponInherit.InheritGold;
			toId 			= curWeaponInherit.ToId;
		}

		float inheritTestCost = inheritTransCost * 0.8f;
        
		WeaponUpgrades tempUpgrades = Instance.GetOwnMaxWeaponOtherData(toId,false); //下一个级别拥有的数据

		if(tempUpgrades == null)
        {
			return null;
		}

		if(tempUpgrades.InheritGold - curInheritGold > inheritTestCost)
        {
			return null;
		}

		int level =   GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);


        List<WeaponUpgrades> weaponUpgrades = DataManager.WeaponUpgrades.Objects;
        // Only rows of a higher level than tempUpgrades count, so this relies on one weapon's rows
        // being listed in ascending level; the walk stops on the first row that is too dear or
        // whose ToId passes the player level.
        foreach (WeaponUpgrades item in weaponUpgrades)
        {
            if (!Util.GetOriginalIDEqual(item.FromId, curWeaponData.UpgradeFromId))
                continue;

            int heroLevelWeaponId = Util.GetWeaponHeroLevelID(tempUpgrades.FromId);//当前武器级别
            int heroLevelWeaponId2 = Util.GetWeaponHeroLevelID(item.FromId);//当前武器级别

			if(heroLevelWeaponId < heroLevelWeaponId2)
            {
                if ((tempUpgrades.InheritGold - curInheritGold) <= inheritTestCost &&
                    (item.InheritGold - curInheritGold) > inheritTestCost)
                {
					return tempUpgrades;
				}
				
				if(Util.GetLevel(item.ToId) > level)
				{
					return tempUpgrades;
				}
				
				tempUpgrades = item; 
			}
		}
		
		return tempUpgrades;
	}

	public float getInheritGold(int weaponId)
    {
		WeaponUpgrades inheritUpgrades = Instance.GetWeaponMaxUpgradedData(weaponId);
        if (inheritUpgrades == null)
            return 0;
		return inheritUpgrades.InheritGold;
	}

	/// <summary>
	/// In firstEnpty, -1 means no free slot yet and -2 means already held. A held copy is raised to
	/// the new id if that is higher and becomes the active slot, or lastGun during melee.
	/// </summary>
	public void EquipWeqaponInBattle(int weaponId)
    {
		Hero hero = BattleScene.Instance.GetHero();

		if (hero == null)
            return;
		
		int index = -1;
		BattleScene.Instance.LootWeaponID = weaponId;
		int firstEnpty = -1;

        for (int i = 0; i < hero.weapons.Length; i++)
        {
			BattleWeapon weapon = hero.weapons[i];
            if (weapon == null || weapon.WeaponId == 0)
            {
                if (firstEnpty < 0)
                {
                    firstEnpty = i;
                }
                continue;
            }

            if (Util.GetOriginalIDEqual(weapon.WeaponId, weaponId))
            {
                if (weapon.WeaponId < weaponId)
                {
                    hero.weapons[i].WeaponId = weaponId;
                }

                if (hero.heroState != HeroState.MeleeAttack)
                {
                    hero.weaponIndex = i;
                }
                else
                {
                    hero.lastGun = i;
                }

                // -2 also overrides an empty slot found earlier, so the weapon is not added twice.
                firstEnpty = -2;
                index = i;
                break;
            }
        }
		 
		
		WeaponData wdNew = DataManager.GetBaseWeaponData(weaponId);

		// New weapons start with full AmmoCapacity and one AmmoBox; this object is unused when the
		// weapon was already held.
		BattleWeapon BattleWeapon = new BattleWeapon()
        {
			WeaponId = weaponId,
			Ammo = wdNew.AmmoCapacity,
			AmmoBox = 1
		};
		
		BattleWeapon.WeaponId = weaponId;
		// No free slot: LoseWeapon frees slot 1 or 2 and returns its index.
		if(firstEnpty == -1)
		{
			int loseIndex = LoseWeapon();
			firstEnpty = loseIndex;
		}

        if (firstEnpty >= 0)
        {
			hero.weapons[firstEnpty] = BattleWeapon;
			
			if(hero.heroState != HeroState.MeleeAttack)
			{
				hero.weaponIndex = firstEnpty;
			}
			else
			{
				hero.lastGun = firstEnpty;
			}
			
			index = firstEnpty;
		}
		
		// UpdateWeapon runs only when MockFights.Instance is null; the refresh is broadcast either
		// way.
		if (MockFights.Instance == null)
		{
			hero.UpdateWeapon();
		}
		
		BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(),index);
	}
	
	/// <summary>
	/// With a Dao weapon in hand, slot 2 goes if the first button's Fighting is lower, else slot 1;
	/// otherwise slot 1 when the held weapon matches the first button, else slot 2. Slot n maps to
	/// button n-1, whose weapon is cleared.
	/// </summary>
	public int LoseWeapon()
    {
		int loseIndex = 1;
		
		if(BattleScene.Instance.GetHero().currWeaponData.WeaponType == (int)WeaponType.Dao)
		{
			WeaponButton wb1 = BattleUIController.Instance.attackButtons[0];
			WeaponButton wb2 = BattleUIController.Instance.attackButtons[1];
			loseIndex = 1;
			if(wb1.Fighting < wb2.Fighting)
				loseIndex = 2;
		}
        else if (Util.GetOriginalIDEqual(BattleUIController.Instance.attackButtons[0].wd.Id, BattleScene.Instance.GetHero().currWeaponData.Id))
        {
			loseIndex = 1;
		}
		else
		{
			loseIndex = 2;
		}
	
		WeaponButton wb = BattleUIController.Instance.attackButtons[loseIndex-1];
		wb.wd = null;
		
		BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(),loseIndex);
		
		return loseIndex;
	}

    /// <summary>
    /// Largest FromId among upgrade rows of the same original weapon, plus one; with no such row
    /// the result is 1.
    /// </summary>
    public int GetWeaponUpgradeTopId(int weaponId)
    {
        int targetId = 0;
        int id = Util.GetOriginalID(weaponId);

        foreach (WeaponUpgrades item in DataManager.WeaponUpgrades.Objects)
        {
            if (id != Util.GetOriginalID(item.FromId))
                continue;
            if (item.FromId > targetId)
                targetId = item.FromId;
        }
        targetId += 1;
        return targetId;
    }

    /// <summary>
    /// The first owned main-character hero whose FavoriteWeaponID equals weaponId exactly decides
    /// the answer from GoldWeaponSkinEquip; false if none.
    /// </summary>
    public bool IsGoldWeapon(int weaponId) {
        List<HeroData> heroDatas = HeroControler.Instance.GetAllHeroDataShouldShow((int)CharacterType.ZhuJue);

        foreach (HeroData item in heroDatas)
        {
            if (!Util.IsHaveHero(item.Id) || item.FavoriteWeaponID != weaponId)
                continue;
            return GameRunningData.Instance.GoldWeaponSkinEquip.ContainsKey(item.Id) && GameRunningData.Instance.GoldWeaponSkinEquip[item.Id];
        }
        return false;
    }
}
