/*
 * Factory and helpers for the hero's state machine, plus the state classes themselves. Create maps
 * a state ID to a new state object. CheckTrigger answers a trigger ID with the next auto-battle
 * state, or 0; it reads the target's offset and the hero's gun, blade and ammo through GunReach,
 * Gun, Dao and HasAmmo. Every state sets hero.heroState in Enter and advances in Update. The timed
 * states set isFinished, after which Character's trigger check picks the next state. The melee and
 * skill states toggle or resize hit boxes and turn them off in Exit.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 英雄的状态：手动操作（2001）；自动战斗（Hero.ChangeStateToAuto 的 2013 寻敌、2014 追击、2016 射击、2019 近战）；
/// 由 ChangeState(HeroState) 进入的击退、翻滚、大招、自动射击、破甲、武器技能、近战连斩
/// </summary>
public static class HeroStates
{
    public static CharacterState Create(int stateID)
    {
        // Unknown IDs give null. The auto-shoot ID reuses HeroAutoAttackState with a 0.5 s burst
        // instead of its 2 s default. DaoSkill builds HeroSkillState in unique mode with stateID
        // set to HERO_UNIQUE_SKILL. Both melee IDs get a HeroMeleeAttackState with Duration 0.
        switch (stateID)
        {
            case CharacterState.HERO_CONTROL: return new HeroControlState();
            case CharacterState.HERO_AUTO_SEEK: return new HeroAutoSeekState();
            case CharacterState.HERO_AUTO_CHASE: return new HeroAutoChaseState();
            case CharacterState.HERO_AUTO_SHOOT: return new HeroAutoAttackState { Duration = 0.5f };
            case CharacterState.HERO_AUTO_MELEE: return new HeroMeleeAttackState();
            case (int)HeroState.KnockBacking: return new HeroKnockBackState();
            case (int)HeroState.Rolling: return new HeroRollState();
            case (int)HeroState.DaoSkill: return new HeroSkillState { stateID = CharacterState.HERO_UNIQUE_SKILL, unique = true };
            case (int)HeroState.AutoAttack: return new HeroAutoAttackState();
            case (int)HeroState.Breaking: return new HeroBreakState();
            case (int)HeroState.WeaponSkill: return new HeroSkillState();
            case (int)HeroState.MeleeAttack: return new HeroMeleeAttackState();
        }
        return null;
    }

    /// <summary>枪能打到的距离（最远不出屏幕）</summary>
    public static float GunReach(Hero hero)
    {
        WeaponData gun = Gun(hero);
        if (gun == null)
            return 0;
        // A gun without a bullet prefab uses RangeX; any other uses BulletsMaxRange, capped at 5.
        // For example, a bullet range of 8 gives 5. No gun gives 0, which makes the in-range
        // trigger fail.
        float range = string.IsNullOrEmpty(gun.BulletPrefab) ? gun.RangeX : gun.BulletsMaxRange;
        return Mathf.Min(range, 5f);
    }

    /// <summary>当前的枪（拿着刀时为最后用的枪）</summary>
    public static WeaponData Gun(Hero hero)
    {
        // When the blade is in hand, this falls back to lastGun. It returns null when that slot is
        // also a blade or is empty.
        if (hero.currWeaponData != null && hero.currWeaponData.WeaponType != (int)Robot.WEAPON_TYPE.DAO)
            return hero.currWeaponData;
        WeaponData last = hero.GetWeaponData(hero.lastGun);
        return last != null && last.WeaponType != (int)Robot.WEAPON_TYPE.DAO ? last : null;
    }

    public static WeaponData Dao(Hero hero)
    {
        // Returns the blade in the lowest slot, in slot order.
        for (int i = 0; i < hero.weapons.Length; i++)
        {
            WeaponData data = hero.GetWeaponData(i);
            if (data != null && data.WeaponType == (int)Robot.WEAPON_TYPE.DAO)
                return data;
        }
        return null;
    }

    public static bool HasAmmo(Hero hero)
    {
        WeaponData gun = Gun(hero);
        // No gun, or the changeWeaponAmmo flag, means no ammo. An AmmoCapacity of 0 or less counts
        // as unlimited. Otherwise the first slot holding this gun's ID decides, and a gun in no
        // slot counts as empty.
        if (gun == null || hero.changeWeaponAmmo)
            return false;
        if (gun.AmmoCapacity <= 0)
            return true;
        for (int i = 0; i < hero.weapons.Length; i++)
            if (hero.weapons[i] != null && hero.weapons[i].WeaponId == gun.Id)
                return hero.weapons[i].Ammo > 0;
        return false;
    }

    /// <summary>自动战斗的触发器</summary>
    public static int CheckTrigger(Hero hero, int triggerId)
    {
        // The back-to-control trigger switches whether or not there is a target.
        if (triggerId == StateTrigger.HERO_BACK_TO_CONTROL)
            return CharacterState.HERO_CONTROL;

        Character target = hero.FindTarget();
        Vector3 delta = target != null ? target.transform.position - hero.transform.position : Vector3.zero;
        // "Same line" means within 0.25 on y. The target and its offset are read once per call,
        // before the trigger is chosen.
        bool aligned = Mathf.Abs(delta.y) <= 0.25f;
        WeaponData dao = Dao(hero);
        switch (triggerId)
        {
            case StateTrigger.HERO_NO_TARGET:
                return target == null ? CharacterState.HERO_AUTO_SEEK : 0;
            case StateTrigger.HERO_TARGET_CLOSE:
                // Melee reach is the blade's RangeX plus the hero's full collider width: RangeX
                // 1.0 and a border of 0.4 give 1.8.
                return target != null && dao != null && aligned && Mathf.Abs(delta.x) <= dao.RangeX + hero.colliderBorder.x * 2 ? CharacterState.HERO_AUTO_MELEE : 0;
            case StateTrigger.HERO_TARGET_IN_RANGE:
                return target != null && aligned && Mathf.Abs(delta.x) <= GunReach(hero) && HasAmmo(hero) ? CharacterState.HERO_AUTO_SHOOT : 0;
            case StateTrigger.HERO_NO_AMMO_CLOSE_IN:
                // With no ammo but a blade, this chases, and HeroAutoChaseState then closes to 0.5
                // on x so a melee trigger can fire.
                return target != null && dao != null && !HasAmmo(hero) ? CharacterState.HERO_AUTO_CHASE : 0;
            case StateTrigger.HERO_TARGET_FAR:
                // Chases whenever the hero is off the target's line or beyond gun reach; with no
                // gun, reach is 0, so any target counts as far.
                return target != null && (!aligned || Mathf.Abs(delta.x) > GunReach(hero)) ? CharacterState.HERO_AUTO_CHASE : 0;
            case StateTrigger.HERO_RELOADING:
                return target != null ? CharacterState.HERO_AUTO_SHOOT : 0;
        }
        return 0;
    }

    /// <summary>武器挂点下名为 name 的武器（没有时为空）</summary>
    public static Weapon MountedWeapon(Hero hero, string name)
    {
        // Matches the name AttachWeapon gives (the weapon ID as text) and needs a Weapon
        // component; GetChild includes inactive children.
        for (int i = 0; i < hero.weaponMount.childCount; i++)
        {
            Transform child = hero.weaponMount.GetChild(i);
            if (child.name == name && child.GetComponents<Weapon>().Length > 0)
                return child.GetComponents<Weapon>()[0];
        }
        return null;
    }
}

/// <summary>手动：摇杆移动</summary>
public class HeroControlState : CharacterState
{
    public override void Enter()
    {
        base.Enter();
        // Interruptible, so triggers are checked every frame while the player steers.
        interruptible = true;
        (character as Hero).heroState = HeroState.Other;
    }

    public override void Update()
    {
        base.Update();
        // Input is ignored once the battle is complete.
        if (BattleScene.Instance.isComplete)
            return;
        Vector3 dir = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));
        bool moving = character.Move(dir, character.moveSpeed);
        character.animator.SetBool("run", moving);
    }
}

/// <summary>自动：没有敌人时向前走</summary>
public class HeroAutoSeekState : CharacterState
{
    public override void Enter()
    {
        base.Enter();
        interruptible = true;
        (character as Hero).heroState = HeroState.Other;
    }

    public override void Update()
    {
        base.Update();
        BattleScene scene = BattleScene.Instance;
        bool moving = false;
        // Walks right until 0.5 short of the move range's right edge: with xMax 12, it stops at
        // 11.5.
        if (!scene.isComplete && character.transform.position.x < character.moveRange.xMax - 0.5f)
        {
            character.UpdateFlipping(Vector3.right);
            moving = character.Move(Vector3.right, character.moveSpeed);
        }
        character.animator.SetBool("run", moving);
    }
}

/// <summary>自动：走到和目标同一条线、枪的射程内</summary>
public class HeroAutoChaseState : CharacterState
{
    public override void Enter()
    {
        base.Enter();
        interruptible = true;
        (character as Hero).heroState = HeroState.Other;
    }

    public override void Update()
    {
        base.Update();
        Hero hero = character as Hero;
        Character target = hero.FindTarget();
        if (target == null)
            return;
        Vector3 delta = target.transform.position - hero.transform.position;
        delta.z = 0;
        hero.UpdateFlipping(delta);
        // Stops at 80% of gun reach from the target on x (0.5 with no ammo) while closing the
        // whole y gap. With reach 5 and the target 7 to the right, x is 7-4 = 3; within reach, x
        // is 0 and only y moves. Move normalises the vector, so only its direction sets the path.
        float reach = HeroStates.HasAmmo(hero) ? HeroStates.GunReach(hero) * 0.8f : 0.5f;
        Vector3 move = new Vector3(Mathf.Abs(delta.x) > reach ? delta.x - Mathf.Sign(delta.x) * reach : 0, delta.y);
        character.animator.SetBool("run", hero.Move(move, hero.moveSpeed));
    }
}

/// <summary>自动射击：面向最近的敌人开火 Duration 秒</summary>
public class HeroAutoAttackState : CharacterState
{
    /// <summary>
    /// 2 s by default; Create sets 0.5 for the auto-battle shoot state.
    /// </summary>
    public float Duration = 2f;
    public float _DurationTemp;

    public override void Enter()
    {
        base.Enter();
        _DurationTemp = 0;
        Hero hero = character as Hero;
        hero.heroState = HeroState.AutoAttack;
        // With a blade in hand, ChangeToDao(false) is called before firing starts.
        if (hero.currWeaponData.WeaponType == (int)Robot.WEAPON_TYPE.DAO)
            hero.ChangeToDao(false);
    }

    public override void Update()
    {
        base.Update();
        Hero hero = character as Hero;
        _DurationTemp += Time.deltaTime;
        Character target = hero.FindTarget();
        if (target != null)
            hero.UpdateFlipping(target.transform.position - hero.transform.position);
        // Fires through the fire-button path every frame, with the negated weapon index. Finishing
        // after Duration lets the triggers choose again.
        hero.HandleFireButton(-hero.weaponIndex, Vector3.zero);
        if (_DurationTemp >= Duration)
            isFinished = true;
    }
}

/// <summary>近战连斩：每段挥刀打开刀的攻击框；再按（或 Duration 没用完）接下一段</summary>
public class HeroMeleeAttackState : CharacterState
{
    /// <summary>
    /// Time during which swings keep chaining without a new press; it is 0 unless set.
    /// </summary>
    public float Duration;
    public float _DurationTemp;
    public bool AlwaysPress;

    /// <summary>
    /// Each swing lasts 0.35 s, and its hit box is on only from 0.1 s to 0.25 s into the swing.
    /// </summary>
    const float SwingTime = 0.35f;
    const float HitStart = 0.1f;
    const float HitEnd = 0.25f;
    const int ComboCount = 5;

    int step;
    float swingTime;
    bool queued;
    GameObject hitBox;

    public override void Enter()
    {
        base.Enter();
        Hero hero = character as Hero;
        hero.heroState = HeroState.MeleeAttack;
        hero.ChangeToDao(true);
        _DurationTemp = 0;
        step = 1;
        Character target = hero.FindTarget();
        if (target != null)
            hero.UpdateFlipping(target.transform.position - hero.transform.position);
        StartSwing();
    }

    void StartSwing()
    {
        // Plays Attack1 to Attack5, turns off the previous swing's box and fetches the box again,
        // so its offset matches the current facing.
        swingTime = 0;
        queued = false;
        AlwaysPress = true;
        Play("Attack" + step);
        if (hitBox != null)
            hitBox.SetActive(false);
        hitBox = character.MeleeCollider((character as Hero).currWeapon);
    }

    /// <summary>第几段连斩（1~5）</summary>
    public int GetWhichState()
    {
        return step;
    }

    public override void ReEnter()
    {
        // A repeated request for this state during a swing only queues the next swing.
        queued = true;
    }

    public override void Update()
    {
        base.Update();
        _DurationTemp += Time.deltaTime;
        swingTime += Time.deltaTime;
        if (hitBox != null)
            hitBox.SetActive(swingTime >= HitStart && swingTime < HitEnd);
        if (swingTime >= SwingTime)
        {
            if (queued || _DurationTemp < Duration)
            {
                // The step wraps from 5 back to 1: 5 % 5 + 1 = 1.
                step = step % ComboCount + 1;
                StartSwing();
            }
            else
            {
                isFinished = true;
            }
        }
    }

    public override void Exit()
    {
        // Turns the hit box off when the state is left mid-swing.
        if (hitBox != null)
            hitBox.SetActive(false);
    }
}

/// <summary>翻滚：无敌地滚出一段距离；拿刀时为冲刺斩，撞到的僵尸都挨一刀</summary>
public class HeroRollState : CharacterState
{
    /// <summary>
    /// 0.4 s covering 2.5 units, so Move runs at 6.25 units/s. The roll button gets a 1.5 s
    /// cooldown.
    /// </summary>
    const float Duration = 0.4f;
    const float Distance = 2.5f;
    const float RollCD = 1.5f;

    Vector3 dir;
    bool sprint;
    List<GameObject> hit = new List<GameObject>();

    public override void Enter()
    {
        base.Enter();
        Hero hero = character as Hero;
        hero.heroState = HeroState.Rolling;
        dir = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));
        // With no input, the roll goes toward the current facing.
        if (dir.sqrMagnitude <= 0)
            dir = hero.Flipped ? Vector3.left : Vector3.right;
        hero.UpdateFlipping(dir);
        RollButton button = BattleUIController.Instance.rollButton;
        sprint = button.isSprint;
        button.StartRoll(RollCD);
        // Invincible for exactly the roll. The trigger collider makes Blocked return false, so the
        // hero passes through enemies; Exit makes it solid again.
        hero.Invincible(Duration);
        hero.GetComponent<BoxCollider2D>().isTrigger = true;
        hit.Clear();
        Play(sprint ? "Sprint" : "Roll");
    }

    public override void Update()
    {
        base.Update();
        character.Move(dir, Distance / Duration);
        if (time >= Duration)
            isFinished = true;
    }

    public override void Exit()
    {
        character.GetComponent<BoxCollider2D>().isTrigger = false;
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        Zombie zombie = collider.gameObject.GetComponent<Character>() as Zombie;
        // Only the sprint variant deals damage. The hit list gives each zombie one hit per roll,
        // even though Stay repeats every physics step.
        if (!sprint || zombie == null || zombie.Dying || hit.Contains(zombie.gameObject))
            return;
        hit.Add(zombie.gameObject);
        (character as Hero).ColliderAttack(zombie, 4, 1f);
    }

    public void OnTriggerStay2D(Collider2D collider)
    {
        OnTriggerEnter2D(collider);
    }
}

/// <summary>被重击击退：从最近的僵尸身边被推开，撞到路障停下</summary>
public class HeroKnockBackState : CharacterState
{
    const float Duration = 0.3f;
    const float Distance = 1.5f;
    float dir;

    public override void Enter()
    {
        base.Enter();
        Hero hero = character as Hero;
        hero.heroState = HeroState.KnockBacking;
        // With no live source, the nearest live zombie on x is used. With none at all, the push
        // goes opposite to the facing.
        Character source = hero.knockbackSource;
        if (source == null || source.Dying)
        {
            float min = float.MaxValue;
            foreach (Character enemy in BattleScene.Instance.GetEnemies())
            {
                float d = Mathf.Abs(enemy.transform.position.x - hero.transform.position.x);
                if (enemy is Zombie && !enemy.Dying && d < min)
                {
                    min = d;
                    source = enemy;
                }
            }
        }
        // Equal x gives +1, since Mathf.Sign(0) is 1.
        dir = source != null ? Mathf.Sign(hero.transform.position.x - source.transform.position.x) : (hero.Flipped ? 1 : -1);
        // Cleared so the next hit needs its own source to force a knockback in OnHurt.
        hero.knockbackSource = null;
        Play("Hurt");
    }

    public override void Update()
    {
        base.Update();
        // 1.5 units over 0.3 s is 5 units/s along x.
        character.Move(new Vector3(dir, 0), Distance / Duration);
        if (time >= Duration)
            isFinished = true;
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        // Running into a Roadblock ends the push early.
        if (collision.gameObject.GetComponent<Character>() is Roadblock)
            isFinished = true;
    }
}

/// <summary>破甲攻击：对破甲的僵尸连续开火，放出破甲火焰</summary>
public class HeroBreakState : CharacterState
{
    const float Duration = 1f;
    float cooldown;

    public override void Enter()
    {
        base.Enter();
        Hero hero = character as Hero;
        hero.heroState = HeroState.Breaking;
        if (hero.currWeaponData.WeaponType == (int)Robot.WEAPON_TYPE.DAO)
            hero.ChangeToDao(false);
        BattleUIController ui = BattleUIController.Instance;
        // Keeps the UI's chosen zombie unless it is gone or dying.
        if (ui.nbZombie == null || ui.nbZombie.Dying)
            ui.nbZombie = ui.GetNearBreakZombie();
        if (ui.nbZombie != null)
            hero.UpdateFlipping(ui.nbZombie.transform.position - hero.transform.position);
        Weapon_Hero weapon = hero.currWeapon as Weapon_Hero;
        if (weapon != null)
        {
            AddBreakCollider(hero);
            weapon.BreakFire();
        }
        cooldown = 0;
        Play("Break");
    }

    /// <summary>破甲火焰的攻击框：英雄前方 3x1</summary>
    void AddBreakCollider(Hero hero)
    {
        // Finds the child of otherObjectRoot named like the hero, then its Break_<weapon ID>
        // child. If that exists and has no break collider yet, adds a 3x1 trigger whose 1.5 offset
        // puts it wholly on the facing side. The facing is fixed when the box is built, because
        // later calls return early. The object stays inactive until both components are added.
        Transform otherRoot = BattleScene.Instance.otherObjectRoot;
        Transform fire = null;
        for (int i = 0; i < otherRoot.childCount && fire == null; i++)
        {
            Transform heroRoot = otherRoot.GetChild(i);
            if (heroRoot.name != hero.name)
                continue;
            for (int j = 0; j < heroRoot.childCount; j++)
                if (heroRoot.GetChild(j).name == "Break_" + hero.currWeaponData.Id)
                    fire = heroRoot.GetChild(j);
        }
        if (fire == null || fire.GetComponentsInChildren<Weapon_ColliderForBreak>(true).Length > 0)
            return;
        GameObject go = new GameObject("Collider");
        go.SetActive(false);
        go.transform.parent = fire;
        go.transform.localPosition = Vector3.zero;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(3f, 1f);
        box.offset = new Vector2(1.5f * (hero.Flipped ? -1 : 1), 0);
        go.AddComponent<Weapon_ColliderForBreak>();
        go.SetActive(true);
    }

    public override void Update()
    {
        base.Update();
        Hero hero = character as Hero;
        cooldown -= Time.deltaTime;
        // Fires each time the cooldown runs out and resets it to weaponCooldown, but only while a
        // break zombie is set. The state ends after 1 s regardless.
        if (cooldown <= 0 && hero.currWeapon != null && BattleUIController.Instance.nbZombie != null)
        {
            hero.currWeapon.Fire();
            cooldown = hero.weaponCooldown;
        }
        if (time >= Duration)
            isFinished = true;
    }
}

/// <summary>武器技能：放出角色的技能武器（手雷、火箭）；大招：拿刀横扫全屏三次，期间无敌</summary>
public class HeroSkillState : CharacterState
{
    public bool unique;
    const float SkillTime = 0.6f;
    const float UniqueSlash = 0.4f;
    const int UniqueSlashCount = 3;
    const float UniqueRange = 6f;

    bool fired;
    int slashes;
    GameObject hitBox;
    Vector2 hitBoxSize;

    public override void Enter()
    {
        base.Enter();
        Hero hero = character as Hero;
        hero.heroState = unique ? HeroState.DaoSkill : HeroState.Other;
        fired = false;
        slashes = 0;
        if (unique)
        {
            hero.ChangeToDao(true);
            // Invincible for all three slashes, 3 x 0.4 = 1.2 s.
            hero.Invincible(UniqueSlash * UniqueSlashCount);
            hitBox = hero.MeleeCollider(hero.currWeapon);
            if (hitBox != null)
            {
                BoxCollider2D box = hitBox.GetComponent<BoxCollider2D>();
                // The original size is saved for Exit. The box is widened to 6x3 and offset so its
                // near edge sits 0.05 past the hero's half-width.
                hitBoxSize = box.size;
                //横扫身前半个屏幕
                box.size = new Vector2(UniqueRange, 3f);
                box.offset = new Vector2((UniqueRange / 2 + hero.colliderBorder.x + 0.05f) * (hero.Flipped ? -1 : 1), 0);
            }
            Play("UniqueSkill");
        }
        else
        {
            Play("Skill");
        }
    }

    public override void Update()
    {
        base.Update();
        Hero hero = character as Hero;
        if (unique)
        {
            // Each 0.4 s slash keeps the box on for its first 0.2 s. At time 0.5 (slash 1),
            // 0.5-0.4 = 0.1 < 0.2, so the box is on.
            if (hitBox != null)
                hitBox.SetActive(time - slashes * UniqueSlash < UniqueSlash / 2);
            if (time >= (slashes + 1) * UniqueSlash)
            {
                // After the third slash boundary (1.2 s), the state finishes.
                slashes++;
                if (slashes >= UniqueSlashCount)
                    isFinished = true;
            }
            return;
        }
        if (!fired)
        {
            fired = true;
            //刚开始冷却的那个技能
            float left1 = hero.heroData.Weapon1CD - hero.GetSkillCd(HeroSkillType.Weapon1Skill);
            float left2 = hero.heroData.Weapon2CD - hero.GetSkillCd(HeroSkillType.Weapon2Skill);
            FireSkillWeapon(hero, left2 < left1 ? hero.heroData.Weapon2ID : hero.heroData.Weapon1ID);
        }
        if (time >= SkillTime)
            isFinished = true;
    }

    void FireSkillWeapon(Hero hero, int weaponId)
    {
        // Mounts the weapon on first use. It then activates it, refreshes it with the data, fires
        // once and hides it again, all within one frame.
        WeaponData data = DataManager.GetBaseWeaponData(weaponId);
        if (data == null)
            return;
        Weapon weapon = HeroStates.MountedWeapon(hero, data.Id.ToString());
        if (weapon == null)
        {
            hero.AttachWeapon(data);
            weapon = HeroStates.MountedWeapon(hero, data.Id.ToString());
        }
        weapon.gameObject.SetActive(true);
        weapon.updateUI(data);
        weapon.Fire();
        weapon.gameObject.SetActive(false);
    }

    public override void Exit()
    {
        // Restores the saved size. The offset is left as set, and MeleeCollider recomputes it on
        // the next swing.
        if (hitBox != null)
        {
            hitBox.GetComponent<BoxCollider2D>().size = hitBoxSize;
            hitBox.SetActive(false);
        }
    }
}
