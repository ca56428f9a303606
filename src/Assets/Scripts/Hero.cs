/*
 * Drives a player-side Character. It loads hero stats and weapon slots, mounts and switches weapon
 * visuals, and turns fire-button input into shooting or melee attacks. It also scales incoming
 * damage by the battle's fighting buff and handles death, resurrection and skill cooldowns.
 * Setting weaponIndex refreshes currWeaponData, and UpdateWeapon then activates the matching child
 * under weaponMount, caches its Weapon component and resets the fire cooldown, so an index change
 * is normally followed by UpdateWeapon. HandleFireButton reads the sign of the fire axis: negative
 * fires or selects a gun slot, and positive (outside auto battle) switches to the DAO weapon, with
 * lastGun remembering the slot to go back to.
 */
using UnityEngine;
using System;
using Broadcast;

public class Hero : Character
{
	public HeroState heroState;


    public BattleWeapon[] weapons;
    private int _weaponIndex;
    public WeaponData currWeaponData;
    public Weapon currWeapon;
    /// <summary>
    /// Set true by each successful OnFire and cleared by HandleFireButton on frames where the
    /// cooldown has run out.
    /// </summary>
    public bool _shooting;
	public bool autoBattle;
	/// <summary>
	/// InitData sets this to 1 and Resurrection raises it to 2.
	/// </summary>
	public int resurrectionDamageScale;

	/// <summary>
	/// Captured from the BoxCollider2D in InitData, so it records the collider as the prefab set
	/// it.
	/// </summary>
	public Vector2 OriginalColliderSize; 
	public Vector2 OriginalColliderCneter;

	/// <summary>
	/// While true, HandleFireButton returns before calling OnFire; UpdateWeapon clears it at the
	/// end of every full weapon switch.
	/// </summary>
	public bool changeWeaponAmmo = false;

    /// <summary>
    /// Countdown in seconds; firing is allowed at zero or below. It is reloaded from weaponCooldown
    /// after a shot, or set to 0.2 after a melee trigger.
    /// </summary>
    public float _weaponCooldown;
    public float weaponCooldown;

    /// <summary>
    /// The setter looks up the data before storing the index. An out-of-range index or an empty
    /// slot leaves currWeaponData null while the index is still stored.
    /// </summary>
    public int weaponIndex
    {
        get { return _weaponIndex; }
        set {
            currWeaponData = GetWeaponData(value);
            _weaponIndex = value;
        }
    }

	/// <summary>
	/// InitData resets it to 1, and ChangeToDao(false) switches back to it.
	/// </summary>
	public int lastGun; // 枪 最后一次的index

	public Vector3 PartnerPos1;
	/// <summary>
	/// Picks the battle or the show animator setup first, so the base Init runs with the right
	/// animation set.
	/// </summary>
	public override void Init(GameObjectPool pool)
	{
		if(!ignoreUpdate)
			SetBattleAnim();
		else
			SetShowAnim();

        base.Init(pool);
        
    }
	/// <summary>
	/// Clears the mount, attaches a visual for every slot with a non-zero WeaponId, then activates
	/// the current weapon without an equip sound. UpdateWeapon(null) falls back on currWeaponData,
	/// so weaponIndex must already point at a filled slot.
	/// </summary>
	public void InitWeapon(){
		weaponMount.DestroyAllChild();
		for(int i=0;i<weapons.Length;i++) {
			BattleWeapon weapon = weapons[i];
			if (weapon == null || weapon.WeaponId == 0) {
				continue;
			} else {
				WeaponData weaponData = DataManager.GetBaseWeaponData(weapon.WeaponId);
				AttachWeapon(weaponData);
			}
		}
		UpdateWeapon(null, false);
	}


    /// <summary>
    /// Reloads base and upgrade data for id and derives speed, sounds, scale and life from it; it
    /// runs again through Init after resurrection and mock-fight deaths.
    /// </summary>
    public override void InitData()
    {
        heroData = DataManager.GetBaseHeroData(id);
		heroUpgrades = HeroControler.Instance.GetOwnMaxHeroOtherData(id);

		resurrectionDamageScale = 1;
        if (!ignoreUpdate)
            animator.SetBool("dying", false);
		


        moveSpeed = HeroControler.Instance.GetCurFinalSpeed(heroData);
        hitSound = heroData.HurtSoundPath;
        type = heroData.Type;
        defenceType = DefenceType.Body;
        dieSound = heroData.DieSoundPath;
        transform.localScale = defaultlocalScale * heroData.PrefabScale;

		// Life comes from the hero controller only when a BattleScene exists; level id 0 then
		// overrides it with 99999.
		if(BattleScene.Instance != null)
		{
			lifeMax = HeroControler.Instance.GetCurDisplayFinalLife(heroData);
			if(GameRunningData.Instance.LevelId == 0)
			{
				lifeMax = 99999;
			}
		}
		BoxCollider2D _collider = GetComponent<BoxCollider2D> ();
		OriginalColliderSize = _collider.size;
		OriginalColliderCneter = _collider.center;
		// ChangeStateToAuto(0) installs states for the current autoBattle value and then inverts
		// it. Here a type-100 hero under MockFights gets the fixed state list and ends with
		// autoBattle true, while any other hero gets its own StateId list and ends with autoBattle
		// false.
		if (!ignoreUpdate) {

			if (MockFights.Instance != null && heroData.Type == 100) { //Scene Hero stand 
				autoBattle = false;
				ChangeStateToAuto (0);
			} else {
				autoBattle = true;
				ChangeStateToAuto (0);
			}
		}
        // Tint targets are gathered only once, from body sprites on layer 8, so repeated InitData
        // calls do not add duplicates.
        if (bodyRoot != null && damageTintParts.Count == 0)
        {
            foreach (var spriteRenderer in bodyRoot.transform.GetComponentsInChildren<SpriteRenderer>())
            {
                if (spriteRenderer.gameObject.layer == 8)
                {
                    damageTintParts.Add(spriteRenderer);
                }
            }
        }
        if (colorScript != null)
        {
            colorScript.InitShader(damageTintParts, 1);
        }

		lastGun = 1;
    }

    /// <summary>
    /// Returns null for a negative or too-large index, a null slot, or a slot whose WeaponId is 0;
    /// otherwise it returns the base data for that id.
    /// </summary>
    public WeaponData GetWeaponData(int index)
    {
        if (index < 0 || index >= weapons.Length || weapons[index] == null)
            return null;
        int weaponId = weapons[index].WeaponId;
        if (weaponId == 0)
            return null;
        WeaponData weaponData = DataManager.GetBaseWeaponData(weaponId);
        return weaponData;
    }
    /// <summary>
    /// With no argument it uses currWeaponData. forceRefresh re-attaches the visual even when a
    /// child for that id already exists.
    /// </summary>
    public void UpdateWeapon(WeaponData weaponData = null,bool sound = true,bool forceRefresh = false)
    {


        if (weaponData == null)
            weaponData = currWeaponData;
		// The HUD is told the current index before the visual changes, so the weapon buttons
		// update even when ignoreUpdate stops this method early.
		Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), weaponIndex);
        
        // Mounted weapons are found by a child named after the weapon Id. If none is active yet,
        // the weapon is attached and the lookup repeats.
        Transform wepTrans = weaponMount.SetChildActive(weaponData.Id.ToString());
        if (wepTrans == null || forceRefresh)
        {
            AttachWeapon(weaponData);
            wepTrans = weaponMount.SetChildActive(weaponData.Id.ToString());
        }



        if(sound)
            AudioManager.PlaySound(weaponData.EquipSoundPath);

        // DAO weapons turn on every child of the left mount; other types call SetChildActive with
        // an empty name.
        if (weaponMountLeft != null){
			if (weaponData.WeaponType == (int)Robot.WEAPON_TYPE.DAO) {
				weaponMountLeft.SetAllChildActive ();
			} else
                weaponMountLeft.SetChildActive(string.Empty);
		}
			

        // Display-only heroes stop here, with no animator, HUD or cooldown changes.
        if (ignoreUpdate)
            return;

        //-----anim
        animator.SetInteger("weaponType", weaponData.AnimType);
        animator.ResetTrigger("shootTrigger");

		lifeBar.UpdateAttribute (weaponData.AttackType);


		if(weaponData.WeaponType == (int)Robot.WEAPON_TYPE.DAO) {
			BattleUIController.Instance.rollButton.ChangeToSprintButton(true); //update roll button's Image and Action
		}else{
			BattleUIController.Instance.rollButton.ChangeToSprintButton(false); //update roll button's Image and Action
		}


        //comments:find Weapon(Weapon_Bullet,Weapon_Slingshot.....)
        currWeapon = wepTrans.GetComponent<Weapon>();
		// OnFire returns false while this is above zero, which holds back the first shot after a
		// switch.
		currWeapon.changeWeaponTime = 0.1f;

		// The upgrade lookup uses the slot at weaponIndex, not the Id of the weaponData argument.
		int weaponID = weapons [weaponIndex].WeaponId;

		WeaponUpgrades weaponOtherData = WeaponControler.Instance.GetOwnMaxWeaponOtherData (weaponID);
		currWeapon.updateUI (weaponData,weaponOtherData);

		// The stored cooldown comes from the new weapon, and the running timer is zeroed so the
		// next shot is limited only by changeWeaponTime.
		weaponCooldown = weaponData.Cooldown;
        _weaponCooldown = 0;

		BattleUIController.Instance.RefreshAmmotext();

		changeWeaponAmmo = false;
    }
	public override void AttachWeapon(WeaponSimpleData weaponData)
	{
		base.AttachWeapon(weaponData);
		if(BattleUIController.Instance!=null){
			int weaponCount=0;
			foreach (var wpn in weapons)
			{
				if (wpn == null || wpn.WeaponId == 0) {
				} else {
					weaponCount++;
				}
			}
		}
	}
		
	public HeroData heroData;
	public HeroUpgrades heroUpgrades;
	/// <summary>
	/// Going to DAO picks the first slot whose base data is DAO type; if none exists the index
	/// stays the same, but UpdateWeapon still runs with sound. Leaving DAO returns to lastGun.
	/// Either way, nothing happens if the current weapon is already of the requested kind.
	/// </summary>
	public void ChangeToDao(bool toDao){
		if (toDao) {
			if (currWeaponData.WeaponType != (int)Robot.WEAPON_TYPE.DAO) {
				for (int i = 0; i < weapons.Length; i++) {
					BattleWeapon weapon = weapons [i];
					if (weapon == null || weapon.WeaponId == 0) {
						continue;
					}
					WeaponData weaponData = DataManager.GetBaseWeaponData (weapon.WeaponId);
					if (weaponData.WeaponType == (int)Robot.WEAPON_TYPE.DAO) {
						weaponIndex = i;
						break;
					}
				}
				UpdateWeapon (null,true);
			}
		} else {
			if (currWeaponData.WeaponType == (int)Robot.WEAPON_TYPE.DAO) {
				weaponIndex = lastGun;
				UpdateWeapon (null,true);
			}
		}
	}
    /// <summary>
    /// After the base heal, adds the blood effect at the feet and plays the heal sound.
    /// </summary>
    public override void HealByScale(float value, float min = 0)
    {
        base.HealByScale(value, min);
        AddHitEffect(PoolManager.AddBloodFilePath, footEffectpos);
        AudioManager.PlaySound(AudioManager.healFilePath);
    }
    /// <summary>
    /// Called with the fire axis and move vector. The axis sign selects gun fire or melee, and its
    /// magnitude can select a slot.
    /// </summary>
    public void HandleFireButton(float fireAxis, Vector3 move)
    {

        var hasMoveInput = move.sqrMagnitude > 0;

		if (currWeaponData.WeaponType != (int)Robot.WEAPON_TYPE.DAO)
        {
			if (!autoBattle) {
				if (type == 100) {
					// On a manual type-100 hero, the axis magnitude is a slot index: an axis of -2
					// selects slot 2 and stores it as lastGun. The current state is exited and
					// cleared first, so ChangeState starts AutoAttack afresh.
					if (fireAxis != 0) { // not auto battle now 
                        if (Mathf.Abs(fireAxis) != weaponIndex) {
						lastGun = (int)Mathf.Abs (fireAxis);
							weaponIndex = lastGun;
							UpdateWeapon(null, true);
                            if (currState != null)
                            {
                                currState.Exit();
                                currState = null;
                            }
                            ChangeState(HeroState.AutoAttack); //auto fire in AutoState
						}
					}
				}
			}


			// While breakCooldown runs, a negative axis keeps or picks the nearest zombie in Break
			// attack mode and faces it. Any other axis value, or breakCooldown running out, drops
			// that target.
			if (BattleUIController.Instance.breakCooldown > 0) 
            {
                if (fireAxis < 0)//开始自动攻击
                {
                    if (BattleUIController.Instance.nbZombie == null || BattleUIController.Instance.nbZombie.Dying || BattleUIController.Instance.nbZombie.attackMode != ZombieAttackMode.Break)
                        BattleUIController.Instance.nbZombie = BattleUIController.Instance.GetNearBreakZombie();
                }
                else//停止攻击
                    BattleUIController.Instance.nbZombie = null;
                //sureperTizier 攻击可以控制方向
                if (BattleUIController.Instance.nbZombie != null)
                {
                    UpdateFlipping(BattleUIController.Instance.nbZombie.transform.position - transform.position);
                }

            }
            else if (BattleUIController.Instance.nbZombie != null)
            {
                BattleUIController.Instance.nbZombie = null;
            }

            // With no fire input the hero faces the move direction. While firing, OnReversed(true)
            // is sent when Flipped equals move.x > 0, and false otherwise.
            if (hasMoveInput)
            {
                if (fireAxis == 0)
                {
                    UpdateFlipping(move);
                    OnReversed(false);
                }
                else
                {
                    if (!Flipped.Equals((move.x > 0)))
                    {
                        OnReversed(false);
                    }
                    else
                    {
                        OnReversed(true);
                    }
                }
            }


            // A positive axis outside auto battle switches to the DAO weapon and starts a melee
            // state. Its duration is 2 s for original id 1 and 3 s for id 2 or any other id.
            if (!autoBattle && fireAxis > 0) {
                ChangeToDao(true);
                ChangeState (HeroState.MeleeAttack);
				if (currState is HeroMeleeAttackState) {
					float duration = 3;
					switch (Util.GetOriginalID (id)) {
					case 1:
						duration = 2;
						break;
					case 2:
						duration = 3;
						break;
					}
					(currState as HeroMeleeAttackState).Duration = duration;
				}
			} else {
            // The timer counts down only on frames where it is above zero, so the firing frame
            // does not subtract time. With weaponCooldown 0.5 at 60 fps, the next shot comes about
            // 30 frames later. A failed OnFire leaves the timer at zero so firing is retried every
            // frame.
            if (_weaponCooldown <= 0)
            {
                _shooting = false;
                    if (fireAxis < 0) { // cannot Fire To Change Ammo 
                        if (changeWeaponAmmo)
                            return;
                        if (OnFire())
                            _weaponCooldown = weaponCooldown;

                    }
            }
            else
            {
                _weaponCooldown -= Time.deltaTime;
                }
            }
        }
        else
        {
            // In DAO mode the hero turns with movement only while not in a melee attack.
            if (hasMoveInput && fireAxis == 0 && heroState != HeroState.MeleeAttack)
            {
                UpdateFlipping(move);
                OnReversed(false);
            }
			//switch to gun-->ChangeWeapon
			if (!autoBattle && type == 100 && fireAxis < 0) {
					lastGun = (int)Mathf.Abs (fireAxis);
					ChangeToDao (false);
					ChangeState (HeroState.AutoAttack);
			}
			 else {
				// Releasing the button tells an ongoing melee state that the button is no longer
				// held.
				if (fireAxis == 0 && currState is HeroMeleeAttackState)
				{
					(currState as HeroMeleeAttackState).AlwaysPress = false;
				}
				
                // Holding a positive axis re-requests MeleeAttack at most once every 0.2 s.
                if (_weaponCooldown <= 0)                
				{
					if (fireAxis > 0) { //Change to dao here
						ChangeState (HeroState.MeleeAttack);
						_weaponCooldown = 0.2f;
					}
				} else {
					_weaponCooldown -= Time.deltaTime;
				}
			}
        }
    }

    /// <summary>
    /// Returns false during a weapon switch, or when a weapon with AmmoCapacity above zero has an
    /// empty slot. Type 200 heroes fire without using ammo. Weapons with TriggerFireByAnimation
    /// only set the animator trigger here and fire later through OnAttack.
    /// </summary>
    public bool OnFire()
    {


        //没法射击
        if (currWeapon != null)
        {
            if (currWeapon.changeWeaponTime > 0)
            {
                return false;
            }
        }
        if (currWeaponData.AmmoCapacity > 0)
        {
            if (weapons[weaponIndex].Ammo <= 0)
            {
                return false;
            }
        }

        //set shoot anim trigger
        animator.SetTrigger("shootTrigger");
        //减少子弹
		if(type != 200)
         weapons[weaponIndex].Ammo--;
		//标记正在射击
        _shooting = true;
        
        if (!currWeaponData.TriggerFireByAnimation && currWeapon != null)
        {

            currWeapon.Fire();
        }
        BattleUIController.Instance.RefreshAmmotext();

        return true;
    }


    /// <summary>
    /// Nothing happens once the battle is complete. The raw damage is tallied before scaling. The
    /// scale is 1 + the hard ratio when FightingBuff ≤ -0.1, 1 + the easy ratio when it is ≥ 0.3,
    /// and 0.7 - buff when it is between 0 and 0.3 (buff 0.2 turns 100 damage into 50). Between
    /// -0.1 and 0 inclusive, damage is unchanged.
    /// </summary>
    public override bool TakeDamage(float damage, int attackType = 0, Character source = null)
    {
		if (BattleScene.Instance.isComplete)
		{
			return false;
		}
		
		
		
		m_TakeDamage += damage;
		m_TakeDamageTimes++;
		float scale = 1;
        if (BattleScene.Instance.FightingBuff <= -0.1)
        {   
            scale +=  BattleScene.Instance.FightingHardTakeDamageRatio;
        }
        else if (BattleScene.Instance.FightingBuff >= 0.3f)
        {
            scale += BattleScene.Instance.FightingEasyTakeDamageRatio;
        }
		else if (BattleScene.Instance.FightingBuff < 0.3f && BattleScene.Instance.FightingBuff > 0)//非困难 和容易 的部分
		{
			scale = (0.7f - BattleScene.Instance.FightingBuff);
		}
		damage *= scale;

        // Hit glow, screen shake, HUD flash (type 100 only) and the red tint run only when the
        // base class accepts the damage.
        if (base.TakeDamage(damage, attackType, source))
        {
            
            AddHitEffect(PoolManager.HitGlowFilePath, hitEffectPos);
            CameraManager.Instance.ShakeScreen2();
            if(type == 100)
				BroadcastMsg.Instance.Broadcast(MSG_HUD.SHOW_DAMAGEEFFECT.ToString());
            StartCoroutine(TintParts(damageTintParts, Color.red, 0.1f));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Borrows a pooled damage text and gives it its own pool so it can return itself, showing the
    /// damage truncated to an int in red at the head.
    /// </summary>
    public override void ShowDamage(float damage, int attackType)
    {
        NewDamageText damageText = PoolManager.Instance.BorrowResource(PoolManager.DamageTextFilePath).GetComponent<NewDamageText>();
        damageText.Init(PoolManager.Instance._resourcePool[PoolManager.DamageTextFilePath], (int)damage, headEffectpos.position, NewDamageText.TextColor.R);
    }

    /// <summary>
    /// Hides the weapon mount after the base death; the in-battle tip and sound need a BattleScene.
    /// </summary>
    public override void Die()
    {
        base.Die();
        weaponMount.gameObject.SetActive(false);
		if(BattleScene.Instance != null)
		{
			AudioManager.PlaySound2(AudioManager.GirlTip2037);
			Broadcast.BroadcastMsg.Instance.Broadcast<string> (MSG_HUD.SHOW_GIRL_TIP.ToString(), GlobalText.TipDie);
		}
    }
    /// <summary>
    /// In mock fights the hero is revived on the spot and the death counter goes up. In battle a
    /// type-100 hero ends the game, while others reset their die effect and deactivate.
    /// Display-only heroes use the base behaviour.
    /// </summary>
    public override void OnDead()
    {
		if (MockFights.Instance != null) {
			weaponMount.gameObject.SetActive(true);
			Init(pool);
			MockFights.Instance.heroDieTime++;
			return;

		} else {

			if (!ignoreUpdate) {
				animator.speed = 0;

				if (type == 100) {
					BattleScene.Instance.GameOver ();
				} else {
					if (GetComponentInChildren<DieAnimEffect> () != null)
						GetComponentInChildren<DieAnimEffect> ().ResetSprite ();
					gameObject.SetActive (false);
				}
			} else {
				base.OnDead ();
			}
		}
    }
    //复活后
    public void Resurrection()
    {
        // Reactivates the hero, then refills ammo before Init so the HUD refresh further down
        // shows the new counts.
        gameObject.SetActive(true);
        AudioManager.PlaySound(AudioManager.ResurrectionFilePath);
        for (int i = 0; i < weapons.Length; i++)
        {
            BattleWeapon weapon = weapons[i];
            if (weapon == null || weapon.WeaponId == 0) {
                continue;
            } else {
                WeaponData weaponData = DataManager.GetBaseWeaponData(weapons[i].WeaponId);
                // Only empty slots are refilled: ammo 0 with capacity 30 becomes 30, and ammo 5
                // stays 5.
                weapon.Ammo = weapon.Ammo <= 0 ? weaponData.AmmoCapacity : weapon.Ammo;
            }
        }
        weaponMount.gameObject.SetActive(true);
        Init(pool);
		// The invincibility and the resurrection effect share this 5-second length.
		float invincibleDuration = 5;

        Invincible(invincibleDuration);
		AddExtraPrefab(PoolManager.ResurrectionFilePath, Vector3.zero, 0, invincibleDuration);

        BattleUIController.Instance.RefreshAmmotext();
		if(BattleScene.Instance.scenePoisonGas != null)
		{
			BattleScene.Instance.scenePoisonGas.IntervalDisappear();
		}
		// Escape quests move their target to the gas disappear time plus the current play time,
		// and endless quests extend oneLevelTime by the gas disappear time.
		if(BattleScene.Instance.quest.objectives is QuestObjective_Escape)
		{
			(BattleScene.Instance.quest.objectives as QuestObjective_Escape).targetParam = Trap_PoisonGas.disappearTime + BattleScene.Instance.PlayTime;
			(BattleScene.Instance.quest.objectives as QuestObjective_Escape).numChangeFlag = 6;
		}else if(BattleScene.Instance.quest.objectives is QuestObjective_EndLess)
		{
			(BattleScene.Instance.quest.objectives as QuestObjective_EndLess).oneLevelTime += Trap_PoisonGas.disappearTime;
			(BattleScene.Instance.quest.objectives as QuestObjective_EndLess).numChangeFlag = 6;
		}
		resurrectionDamageScale = 2;


    }

    /// <summary>
    /// Animation-event counterpart to OnFire: fires only weapons flagged TriggerFireByAnimation.
    /// </summary>
    public override void OnAttack()
    {
        if (currWeaponData.TriggerFireByAnimation && currWeapon != null)
        {
            currWeapon.Fire();
        }
    }
    

	/// <summary>
	/// Collider hits are forwarded only when the current weapon is a Weapon_Dagger; otherwise they
	/// are dropped.
	/// </summary>
	public void ColliderAttack(Character c,int which,float damageScale){
		if (currWeapon is Weapon_Dagger) {
			(currWeapon as Weapon_Dagger).ColliderAttack (c, which, damageScale);
		}
    }

    /// <summary>
    /// The frozen effect is added for the same duration only if the base class accepted the freeze.
    /// </summary>
    public override bool Freeze(float duration)
    {
        if (base.Freeze(duration))
        {
            
            AddExtraPrefab(PoolManager.FrozenFilePath, Vector3.zero, 0, duration);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Empty override: heroes do not run the base knockback.
    /// </summary>
    public override void Knockback(float dist, Character source = null)
    {
    }

    /// <summary>
    /// Keeps the current target while it is alive and on screen. Otherwise it picks the nearest
    /// live Zombie by XY distance, measured from the hero, or from lightScreen in survive quests.
    /// Enemies 1000 units or more away are never chosen.
    /// </summary>
    public override Character FindTarget()
    {
		if (BattleScene.Instance.isComplete)
		{
			target = null;
			return target;
		}
		
		
        if (target != null && !target.Dying)
        {
            if (!Util.IsInScreen(target.transform))
                target = null;
            else
                return target;
        }

        target = null;
        float minDistance = 1000;
        var characters = BattleScene.Instance.GetEnemies();
		var center = transform;
		if (BattleScene.Instance != null && (BattleScene.Instance.quest.objectives is QuestObjective_Survive) && BattleScene.Instance.lightScreen != null)
		{
			center = BattleScene.Instance.lightScreen.transform;
		}
        foreach (var character in characters)
        {
            if (character is Zombie && !character.Dying)
            {
                //取最近的
				var offset = center.position - character.transform.position;
                offset.z = 0;
                if (offset.magnitude < minDistance)
                {
                    minDistance = offset.magnitude;
                    target = character;
                }
            }
        }
        return target;
    }
	/// <summary>
	/// Trigger contacts are forwarded to the roll state only while rolling.
	/// </summary>
	public void OnTriggerEnter2D(Collider2D collider)
    {
        if (heroState == HeroState.Rolling)
        {
            if(currState is HeroRollState) {
                HeroRollState _state = currState as HeroRollState;
                if (_state != null)
                {
                    _state.OnTriggerEnter2D(collider);
                }
            }
        }
    }

    public void OnTriggerStay2D(Collider2D collider)
    {
        if (heroState == HeroState.Rolling)
        {
			if(currState is HeroRollState) {
	            HeroRollState _state = currState as HeroRollState;
	            if (_state != null)
	            {
	                _state.OnTriggerStay2D(collider);
	            }
			}
        }
    }
    /// <summary>
    /// Touching a non-zombie Character stops every TweenPosition on the hero; while knocked back,
    /// the collision goes to that state.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        Character character = collision.gameObject.GetComponent<Character>();
        if (character == null)
            return;
        if (!character.IsZombie())
        {
			foreach (var t in transform.GetComponents<TweenPosition>())
			{
				t.enabled = false;
			}
			
			
		}
        if (heroState == HeroState.KnockBacking)
        {
            HeroKnockBackState _state = currState as HeroKnockBackState;
            if (_state != null)
            {
                _state.OnCollisionEnter2D(collision);
            }
        }
    }
    void OnCollisionStay2D(Collision2D collision)
    {
        Character character = collision.gameObject.GetComponent<Character>();
        if (character == null)
            return;
		if (!character.IsZombie())
		{
			foreach (var t in transform.GetComponents<TweenPosition>())
			{
				t.enabled = false;
			}
		}
		
		
		
		

        if (heroState == HeroState.KnockBacking)
        {
            HeroKnockBackState _state = currState as HeroKnockBackState;
            if (_state != null)
            {
                // Stay contacts are passed to the state's enter handler as well.
                _state.OnCollisionEnter2D(collision);
            }
        }
    }

    /// <summary>
    /// isAuto 1 forces false and -1 forces true before the choice; 0 keeps the current value. True
    /// installs the hero's own StateId list and false the fixed list, then the flag is inverted. So
    /// isAuto 1 ends with autoBattle true on the fixed list.
    /// </summary>
    public void ChangeStateToAuto(int isAuto = 0)
    {
        if(isAuto == 1)
        {
            autoBattle = false;
        }
        else if(isAuto == -1)
        {
            autoBattle = true;
        }

        if (autoBattle)
        {
            InitState(heroData.StateId, heroData.StateTriggers);
            //state transition
        }
        else
        {
            InitState("2013,2014,2016,2019",
            "1000035,1000037,1000030,1000039,1000031,1000040");
        }
        autoBattle = !autoBattle;

        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_AUTO_BETTLE.ToString());

    }
	/// <summary>
	/// Skill cooldowns in seconds, counted down in Update and clamped at zero.
	/// </summary>
	private float _weapon1CDTime;
    private float _weapon2CDTime;
    private float _uniqueSkillCDTime;
    protected override void Update()
    {
		base.Update ();

        if (_weapon1CDTime > 0)
        {
            _weapon1CDTime -= Time.deltaTime;
            if(_weapon1CDTime < 0)
            {
                _weapon1CDTime = 0;
            }
        }
        if (_weapon2CDTime > 0)
        {
            _weapon2CDTime -= Time.deltaTime;
            if (_weapon2CDTime < 0)
            {
                _weapon2CDTime = 0;
            }
        }
        if (_uniqueSkillCDTime > 0)
        {
            _uniqueSkillCDTime -= Time.deltaTime;
            if (_uniqueSkillCDTime < 0)
            {
                _uniqueSkillCDTime = 0;
            }
        }
    }

    /// <summary>
    /// Starts the chosen skill's cooldown from heroData; other skill types are ignored.
    /// </summary>
    public void StartSkillCd(HeroSkillType skillType)
    {
        if (skillType == HeroSkillType.Weapon1Skill)
        {
            _weapon1CDTime = heroData.Weapon1CD;
        }
        else if (skillType == HeroSkillType.Weapon2Skill)
        {
            _weapon2CDTime = heroData.Weapon2CD;
        }
        else if (skillType == HeroSkillType.UniqueSkill)
        {
            _uniqueSkillCDTime = heroData.UniqueSkillCD;
        }
    }

    /// <summary>
    /// Returns the remaining seconds, or 0 for any other skill type.
    /// </summary>
    public float GetSkillCd(HeroSkillType skillType)
    {
        float ret = 0;
        if (skillType == HeroSkillType.Weapon1Skill)
        {
             ret  = _weapon1CDTime;
        }
        else if (skillType == HeroSkillType.Weapon2Skill)
        {
            ret = _weapon2CDTime;
        }
        else if (skillType == HeroSkillType.UniqueSkill)
        {
            ret = _uniqueSkillCDTime;
        }
        return ret;
    }
}
