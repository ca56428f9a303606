/*
 * Extends Weapon for hero weapons: updateUI also toggles visual parts for star level, attack type
 * and VIP skin, then caches initDamage as weapon damage plus hero damage. DamageCorrection scales
 * that cached sum by the battle's fighting buff, kill count and hero type on every call. A second
 * break-fire effect is prepared beside the normal muzzle effect and replayed by BreakFire.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 角色的通用武器
/// </summary>
public class Weapon_Hero : Weapon {
	
	/// <summary>
	/// One child per star level, chosen by the level id mapped from the weapon's current max star.
	/// </summary>
	public Transform weaponStarpart;


	public HeroData heroData;
	/// <summary>
	/// Weapon plus hero damage, fixed by updateUI; DamageCorrection scales it per call.
	/// </summary>
	public float initDamage;
	public List<Transform> AttributeRoot = new List<Transform>();

	/// <summary>
	/// Skin roots; ShowSkin activates child 0 or 1 in each.
	/// </summary>
	public List<Transform> buffRoot = new List<Transform>();
	private Transform breakFireAnimator;

	public override void updateUI(WeaponSimpleData weaponData, WeaponUpgrades weaponUpgrades = null)
	{
		base.updateUI (weaponData,weaponUpgrades );

		if(weaponStarpart != null){
			int starId  = Util.GetCurMaxStarID(true,weaponData.Id);
			starId = Util.GetWeaponHeroLevelID(starId);
			weaponStarpart.SetChildActive(starId.ToString());

		}

		if(AttributeRoot.Count >0 ){
			foreach(Transform tf in AttributeRoot){
				tf.SetChildActive(weaponData.AttackType.ToString());
			}
		}

		// Main weapons pick a skin from heroData as loaded by an earlier call; when a holder is
		// set, the block below reloads heroData and picks the skin again.
		if (weaponData.WeaponType == Util.WEAPON_TYPE_MAIN)
		{
			if (heroData != null)
			{
			ShowSkin(WeaponControler.Instance.GetVipWeaponBuffType(heroData)?1:0);
			}
			else
			{
				ShowSkin(0);
			}
		}

		if (this.hero != null)
		{
			this.heroData = DataManager.GetBaseHeroData(this.hero.id);
			foreach (Transform tf in hero.favourWeaponPart)
			{
				tf.SetChildActive(WeaponControler.Instance.GetVipWeaponBuffType(heroData) ? 1 : 0);
			}

			ShowSkin(WeaponControler.Instance.GetVipWeaponBuffType(heroData) ? 1 : 0);
		}


		if (BattleScene.Instance != null&&hero != null)
		{
			this.heroData = DataManager.GetBaseHeroData(this.hero.id);

			// Calls the base version explicitly because the override in this class reads
			// initDamage itself.
			float weapondamage = (base.DamageCorrection());
			float heroDamage = HeroControler.Instance.GetCurFinalDamage(heroData);

			this.initDamage = weapondamage + heroDamage;
		}
	}

	public void ShowSkin(int which)
	{
		foreach(Transform tf in buffRoot)
		{
			tf.SetChildActive(which);
		}
	}

	public override float DamageCorrection()
	{
		// Zombie holders skip all buffs and use only their level scale.
		if (hero is Zombie)
		{
			Zombie zombie = hero as Zombie;
			return this.initDamage * zombie.LevelDamageScale;
		}

		float initDamage = this.initDamage;
		
		if(BattleScene.Instance.FightingBuff <= -0.1f)
		{
			initDamage = this.initDamage * BattleScene.Instance.FightingHardDamageRatio;
		}
		else if (BattleScene.Instance.FightingBuff >= 0.3f)
		{
			initDamage = this.initDamage * BattleScene.Instance.FightingEasyDamageRatio;
		}
		else
		{
			initDamage = this.initDamage * (1 + BattleScene.Instance.FightingBuff);
		}

		switch (Util.GetOriginalID(weaponData.Id))
		{
			case 29:
			case 48:
			case 57:
				initDamage *= (1  + BattleUIController.Instance.weaponjiaBei.KillNumber / 50 * 0.1f);
				break;
			default:
				break;
		}

		if (heroData.Type == HeroData.TYPE_HERO)
		{
			initDamage *= ((hero as Hero).resurrectionDamageScale);
		}
		else if (heroData.Type == HeroData.TYPE_TEAMMATE)
		{
			initDamage *= heroData.WeaponBuff;
		}
		return initDamage;
	}

	public override void AddWeaponFire()
	{
		base.AddWeaponFire();

		// HuoBan-type holders get no break-fire effect.
		if (firePos == null || BattleScene.Instance == null || hero == null || hero.type == (int)CharacterType.HuoBan)
			return;
		
		if(breakFireAnimator == null)
		{
			breakFireAnimator = heroRoot.FindChild("Break_"+weaponData.Id.ToString());
			if (breakFireAnimator == null)
			{
				//没有这个特效也直接返回
				if (String.IsNullOrEmpty(weaponData.BreakFirePrefabNamePath))
				{
					Debug.LogError(weaponData.Name + "BreakFirePrefabName is null!");
					return;
				}
				breakFireAnimator = PoolManager.Instance.BorrowResource(weaponData.BreakFirePrefabNamePath).transform;
				breakFireAnimator.name = "Break_" + weaponData.Id.ToString();
				
				firePos.AttachChild(breakFireAnimator, false);
				// Kept under heroRoot with a Break_ prefix so its name differs from the normal
				// muzzle effect, which is named by the bare id.
				breakFireAnimator.parent = heroRoot;
				breakFireAnimator.localEulerAngles = Vector3.zero;
			}
		}

		breakFireAnimator.gameObject.SetActive(false);
	}

	public void BreakFire()
	{
		if (breakFireAnimator != null)
		{
			breakFireAnimator.gameObject.SetActive(false);
			breakFireAnimator.gameObject.SetActive(true);
			// Restarted at the holder's head effect point and mirrored when the holder is flipped.
			breakFireAnimator.localScale = hero.Flipped?new Vector3(-1,1,1) : new Vector3(1,1,1);
			breakFireAnimator.position = hero.headEffectpos.position;
		}
	}
}
