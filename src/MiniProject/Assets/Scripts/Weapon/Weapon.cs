/*
 * Drives one weapon held by a character: updateUI loads its data, upgrades and cooldown, prepares
 * the muzzle effect and clears the cached damage, and Fire then performs one attack. Fire either
 * spawns a pooled bullet that carries the damage, or, when the weapon has no bullet prefab, scans
 * a box in front of the holder and damages the targets directly, nearest first. DamageCorrection
 * supplies the per-shot damage to both paths and caches it until the next updateUI. Effects live
 * under a per-holder container from heroRoot, so they can be found again by name. updateUI must
 * run before Fire.
 */
using UnityEngine;
using System.Collections.Generic;


public class Weapon : MonoBehaviour
{
	public Transform bulletPos;
	public Transform firePos;
	public Character hero;

	public WeaponSimpleData weaponData;

	/// <summary>
	/// Upgrade data passed to updateUI or, when none is passed, looked up by weapon id;
	/// DamageCorrection reads its Damage for holders that are not Hero.
	/// </summary>
	protected WeaponUpgrades weaponUpgrades;

	/// <summary>
	/// Muzzle effect under heroRoot, found or created by AddWeaponFire and replayed at firePos on
	/// each Fire; stays null when the weapon has no fire prefab.
	/// </summary>
	protected Transform fireAnimator;
	
	public Animator animator;
	
	private float _cooldown;

	private string[] firesName;

	protected int fireIndex;

	/// <summary>
	/// Cached damage; any value of zero or below makes DamageCorrection recompute it, and updateUI
	/// sets -1 to force that.
	/// </summary>
	protected float weaponDamage;

	public float cooldown { get { return _cooldown; } }

	/// <summary>
	/// Update counts this down by frame time while it is positive.
	/// </summary>
	public float changeWeaponTime=0;

	public float m_DamageOut=0;

	public virtual void OnEnable()
	{
		if (firePos != null)
		{
			firePos.SetChildActive(string.Empty);
		}
	}

	public virtual void updateUI(WeaponSimpleData _weaponData, WeaponUpgrades _weaponUpgrades = null)
	{
		fireIndex = 0;

		weaponData = _weaponData;
		if (_weaponUpgrades == null)
		{
			weaponUpgrades = WeaponControler.Instance.GetOwnMaxWeaponOtherData(weaponData.Id, true);
		}
		else
		{
			weaponUpgrades = _weaponUpgrades;
		}
		_cooldown = weaponData.Cooldown;

		AddWeaponFire ();

		//cache weaponDamage
		weaponDamage = -1;

		// Weapons without a separate bullet origin spawn bullets from the muzzle point.
		if (bulletPos == null)
		{
			bulletPos = firePos;
		}
	}

	void Update()
	{
		if(changeWeaponTime >0)
			changeWeaponTime -= Time.deltaTime;

		// Copies the holder's shooting flag onto the weapon's own animator each frame, only for
		// Hero holders.
		if (animator != null&&hero is Hero) {
			animator.SetBool("shooting",(hero as Hero).animator.GetBool("shooting"));
		}
	}

	public virtual void Fire()
	{
		//mute surround fire
		float volume = 1;
		// Holders of the HuoBan type play every sound of this call at 0.4 volume; all others play
		// at full volume.
		if (hero is Hero)
			volume = (hero as Hero).type == (int)CharacterType.HuoBan ? 0.4f : 1;

		AudioManager.PlaySound(weaponData.FireSoundPath, 0.1f, volume);

		string bulletPath = weaponData.BulletPrefab;
		
		if (fireAnimator != null)
		{
			fireAnimator.position = firePos.position;
			// Turning the effect off and on again restarts it for this shot; the sign of its x
			// scale then follows the holder's Flipped flag.
			fireAnimator.gameObject.SetActive(false);
			fireAnimator.gameObject.SetActive(true);
			Vector3 scale = fireAnimator.localScale;
			scale.x = Mathf.Abs(fireAnimator.localScale.x)*(hero.Flipped?-1:1);
			fireAnimator.localScale = scale;
		}

		// When a nbZombie exists it is also hit on every shot, on top of the bullet or area attack
		// below, at 1.25 times the weapon damage times the combo multiplier; only the ZhuJue type
		// adds combo for it.
		if (BattleUIController.Instance.nbZombie != null)
		{
			AudioManager.PlaySound(AudioManager.Breaking_NormalexplodeSoundFilePath, 1f, volume);

			BattleUIController.Instance.nbZombie.TakeDamage(DamageCorrection()*1.25f* BattleScene.Instance.comboDamageScale,weaponData.AttackType, hero);

			BattleUIController.Instance.nbZombie.AddExtraPrefab(PoolManager.Hit_fly_1_aFilePath, Vector3.zero, 0f, 1f);

			if (hero is Hero)
			{
				if ((hero as Hero).type == (int)CharacterType.ZhuJue)
				{
					Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ADD_COMBO.ToString(), 1);
				}
			}
		}



		if (!string.IsNullOrEmpty(bulletPath))
		{
			Transform bullet;
			// Borrowed from the pool and fully configured before Init, which receives the same
			// pool.
			bullet = PoolManager.Instance.BorrowResource(bulletPath).transform;
			BattleScene.Instance.enemiesRoot.AttachChild(bullet, false);
			Bullet bulletProperty = bullet.GetComponent<Bullet>();
			bullet.position = bulletPos.position;
			// Random spread: Random.value in 0..1 maps to -BulletYOffset..+BulletYOffset; with an
			// offset of 10 and a value of 0.75 the angle is 5 degrees.
			float angelz = (UnityEngine.Random.value-0.5f)*2*weaponData.BulletYOffset;
			bullet.localEulerAngles = new Vector3(0, 0, angelz);
			// Bullet size follows the holder's current scale relative to its default; a holder at
			// 1.5 times its default x scale fires bullets 1.5 times larger.
			bullet.localScale = bulletProperty.defaultlocalScale * hero.transform.localScale.x/hero.defaultlocalScale.x;
			bulletProperty.attackType = weaponData.AttackType;
			bulletProperty.hitSound = weaponData.HitSoundPath;
			// Base damage only; unlike the direct-hit path, the combo multiplier is not applied
			// here.
			bulletProperty.damage = DamageCorrection();
			bulletProperty.maxDistance = weaponData.BulletsMaxRange;
			bulletProperty.moveSpeed = new Vector2(weaponData.BulletsSpeed * (hero.Flipped ? -1 : 1), 0);
			bulletProperty.FreezingTime = weaponData.FreezingTime;
			// Knockback is stored as a string and must parse as a single number here.
			bulletProperty.Knockback = float.Parse(weaponData.Knockback);
			bulletProperty.damageRange = new Vector2(weaponData.RangeX, weaponData.RangeY);
			bulletProperty.SetFlipped(!hero.Flipped);
			bulletProperty.HitEffectPrefab = "Prefab/Weapons/GunHit/" + weaponData.HitEffectPrefab;
			bulletProperty._weapon = this;
			bulletProperty.Init(PoolManager.Instance._resourcePool[bulletPath]);
			BattleScene.Instance._fireCounter++;
		}
		else
		{
			// Keyed by forward distance, so the later loops visit the nearest target first.
			SortedList<float, Character> enemyList = new SortedList<float, Character>();
			Character[] enemies = null;
			if (hero is Hero)
			{
				// Hero holders look for enemies; any other holder can only target the battle hero.
				enemies = BattleScene.Instance.GetEnemies();
			}
			else
			{
				enemies = new Character[]{BattleScene.Instance.hero};
			}
			foreach (Character enemy in enemies)
			{
				if (enemy.Dying)
					continue;

				Vector3 delta = enemy.transform.position - hero.transform.position;
				// Mirrored so that positive x always means in front of the holder.
				if (hero.Flipped)
					delta.x = -delta.x;
				float xCharRadius = enemy.colliderBorder.x*enemy.transform.localScale.x;
				float yCharRadius = enemy.colliderBorder.y*enemy.transform.localScale.y;
				// The holder's half extents are scaled by the weapon's transform, not the
				// holder's.
				float xFeverRadius = hero.colliderBorder.x*this.transform.localScale.x;
				float yFeverRadius = hero.colliderBorder.y*this.transform.localScale.y;
				
				// Reach is the weapon range plus both half extents; with RangeX 2 and both borders
				// 0.5 at scale 1, an enemy up to 3 units ahead is hit.
				float xVector = weaponData.RangeX+xCharRadius+xFeverRadius;
				float yVector = weaponData.RangeY+yCharRadius+yFeverRadius;
				
				if (delta.x < 0)
					continue;
				if (delta.x <= xVector && Mathf.Abs(delta.y) <= yVector)
				{
					AudioManager.PlaySound(weaponData.HitSoundPath, 0.1f, volume);

					// The key is x plus a thousandth of y, so targets with equal x sort by y;
					// delta (2, 3) gives 2.003 and (2, -1) gives 1.999. An exact duplicate key is
					// logged and that enemy is skipped, after its hit sound has already played.
					if (!enemyList.ContainsKey(delta.x + delta.y * 0.001f))
					{
						enemyList.Add(delta.x + delta.y * 0.001f, enemy);
									}
						else
						{
						Debug.LogWarning("target:" + enemy.name + " already exists in the same position!");
				}
				}
				
				//grenade knife can attack 5 enemies only
				if (weaponData.WeaponType == 3 && enemyList.Count >= 5)
					break;
			}

				// Accuracy counters count only Hero holders: one shot per Fire, plus one hit if
				// any target was found.
				if (hero is Hero)
				{
					BattleScene.Instance._fireCounter++;
					if (enemyList.Count > 0)
						BattleScene.Instance._hitCounter++;
				}

			// Weapon type 3 draws a chain of line segments from the muzzle through each target's
			// hit point, nearest first.
			if (weaponData.WeaponType == 3)
			{
				Vector3 lastPos = firePos.position;
				foreach (var enemy in enemyList)
				{
					if (!string.IsNullOrEmpty(weaponData.BulletLinePrefab))
					{
						GameObject bulletLine = PoolManager.Instance.BorrowResource(weaponData.BulletLinePrefab);
						bulletLine.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[weaponData.BulletLinePrefab];
						bulletLine.transform.parent = BattleScene.Instance.enemiesRoot;
						bulletLine.transform.position = Vector3.zero;
						Vector2 curLine = enemy.Value.hitEffectPos.position - lastPos;
						float angle = Mathf.Atan2(curLine.y, curLine.x) * Mathf.Rad2Deg;
						bulletLine.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

						// Each segment is rotated toward the next target and stretched along x to
						// its length divided by 4.3.
						bulletLine.transform.localScale = new Vector3(curLine.magnitude / 4.3f, 1f, 1f);
						bulletLine.transform.position = lastPos;
					}
					lastPos = enemy.Value.hitEffectPos.position; 
				}
			}


			// Piercing falloff: each target takes the full damage minus what earlier targets
			// absorbed, and each absorbs its share times Piercing. With damage 100 and Piercing
			// 0.3, targets take 100, 70, 49 and 34.3. With Piercing 1 only the first target is
			// hit, and with 0 every target takes 100. The loop stops once the remainder falls
			// below 1.
			float finalDamage = 0;
			foreach (var enemy in enemyList)
			{
				float damageSubtraction = DamageCorrection() - finalDamage;
				
				//too less, just quit
				if (damageSubtraction < 1)
					break;
				
				//handle deal real damage	
				if (hero is Hero)
				{
					// Hero holders apply the combo multiplier and pass themselves as attacker;
					// zombies also gain break time, times 1.25 if the weapon's attack type
					// restrains their defence and times 0.75 in the reverse case.
					enemy.Value.TakeDamage(damageSubtraction*BattleScene.Instance.comboDamageScale, weaponData.AttackType, this.hero);

					if (hero is Hero)
					{
						if (enemy.Value is Zombie)
						{
							float times = 1;
							if (Util.IsAttributeRestraint(weaponData.AttackType, (enemy.Value as Zombie).defenceType))
							{
								times = 1.25f;
							}
							else if (Util.IsAttributeRestraint((enemy.Value as Zombie).defenceType, weaponData.AttackType))
							{
								times = 0.75f;
							}
							(enemy.Value as Zombie).AddBreakTime(weaponData.BreakTime * times);
						}
						Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ADD_COMBO.ToString(), 1);
					}

				}
				else
				{
					// Other holders deal raw damage with no combo and no attacker.
					enemy.Value.TakeDamage(damageSubtraction, weaponData.AttackType);
				}
				
				//handle hit effect
				if (!string.IsNullOrEmpty(weaponData.HitEffectPrefab))
				{
					Transform hitEffect =	enemy.Value.AddHitEffect("Prefab/Weapons/GunHit/" + weaponData.HitEffectPrefab, enemy.Value.hitEffectPos);
					if (hitEffect != null)
					{
						Vector3 delta = enemy.Value.transform.position - hero.transform.position;
						// The effect is mirrored when the target's Flipped flag equals whether it
						// stands to the right of the holder.
						if ((delta.x > 0).Equals(enemy.Value.Flipped))
						{
							hitEffect.localScale = new Vector3(-1, 1, 1);
						}
						else
						{
							hitEffect.localScale = Vector3.one;
						}
					}
				}
				
					// Every target the loop reaches is frozen and knocked back with the same
					// values.
					enemy.Value.Freeze(weaponData.FreezingTime);
					enemy.Value.Knockback(float.Parse(weaponData.Knockback));
				
				//update finalDamage
				//this should be done before the break
				finalDamage += damageSubtraction * weaponData.Piercing;
			}

			//avoid the following effect for the knife
			if (weaponData.WeaponType == 3 && enemyList.Count > 0)
				return;


			// Straight line effect from the muzzle, turned 180 degrees about y when the holder is
			// flipped and stretched to RangeX times 0.2; it is drawn for type 3 only when it found
			// no target.
			if (!string.IsNullOrEmpty(weaponData.BulletLinePrefab))
			{
				GameObject bulletLine = PoolManager.Instance.BorrowResource(weaponData.BulletLinePrefab);
				bulletLine.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[weaponData.BulletLinePrefab];
				bulletLine.transform.parent = BattleScene.Instance.enemiesRoot;
				bulletLine.transform.position = Vector3.zero;

				bulletLine.transform.rotation = Quaternion.identity;
				if (hero.Flipped)
					bulletLine.transform.Rotate(0, 180, 0);

				bulletLine.transform.position = firePos.position;
				bulletLine.transform.localScale = new Vector3(weaponData.RangeX * 0.2f, bulletLine.transform.localScale.y);
			}
		}

	}

	/// <summary>
	/// Returns the cached damage and computes it on first use after updateUI: Hero holders get
	/// WeaponControler's final damage for this hero, others the upgrade's raw Damage. Weapon_Hero
	/// overrides this, and the calls in Fire dispatch to the override.
	/// </summary>
	public virtual float DamageCorrection()
	{
		if (weaponDamage <= 0)
		{
			if (hero is Hero)
				weaponDamage = WeaponControler.Instance.GetCurFinalDamage(weaponData, weaponUpgrades, hero.id);
			else//zombie
				weaponDamage = weaponUpgrades.Damage;
		}

		return weaponDamage;
	}

	/// <summary>
	/// Per-holder container under otherObjectRoot, found by the holder's name or created with
	/// identity local transform; effects of each weapon the holder uses stay under it, named by
	/// weapon id, so they can be found again after a weapon switch.
	/// </summary>
	public Transform heroRoot
	{
		get
		{	
			if( _heroRoot == null  )
			{
				_heroRoot = BattleScene.Instance.otherObjectRoot.FindChild(hero.name);
			    if( _heroRoot == null )
				{
					_heroRoot = new GameObject().transform;
					BattleScene.Instance.otherObjectRoot.AttachChild(_heroRoot, false);
					_heroRoot.name = hero.name;
					_heroRoot.transform.localScale = Vector3.one;
					_heroRoot.transform.localPosition = Vector3.zero;
					_heroRoot.transform.localEulerAngles = Vector3.zero;
				}
			}
			return _heroRoot;
		}
	}

	private Transform _heroRoot;

	public virtual void AddWeaponFire()
	{
		// Without a battle scene, a muzzle point and a holder, nothing is prepared and Fire skips
		// the muzzle effect.
		if(firePos == null || BattleScene.Instance == null || hero == null)
			return;

		if (fireAnimator == null)
		{
			// Reuses an effect left under heroRoot by an earlier call for the same weapon id
			// before borrowing a new one.
			fireAnimator = heroRoot.FindChild(weaponData.Id.ToString());
			if (fireAnimator == null)
			{
				//没有这个特效也直接返回
				if(string.IsNullOrEmpty(weaponData.FirePrefabNamePath)){
					Debug.LogError( weaponData.Name +"FirePrefabName is null!");
					return;
				}
				fireAnimator = PoolManager.Instance.BorrowResource(weaponData.FirePrefabNamePath).transform;
				fireAnimator.name = weaponData.Id.ToString();
				// Attached to firePos and then reparented under heroRoot, so it does not follow
				// the muzzle; Fire moves it to firePos on each shot.
				firePos.AttachChild(fireAnimator, false);
				fireAnimator.localScale = Vector3.one;
				fireAnimator.parent = heroRoot;
				fireAnimator.localEulerAngles = Vector3.zero;
			}
		}
		
		// Hidden until Fire shows it.
		fireAnimator.gameObject.SetActive(false);
	}
}
