/*
 * Drives one zombie from its Zombie table row. InitData copies its stats, scales life and damage
 * by an endless level's DamageScale, resets armor and break state, and sizes a child attack
 * trigger; Init links a boss to the shared boss bar. Each Update picks the target again by attack
 * mode and counts down any break. While armor remains, every hit is halved. Gun and blade break
 * calls wear the armor down, and at zero the zombie enters Break mode: it is stunned, listed in
 * currBreakZombie and the weapon buttons are armed, until RestoreArmor refills the armor and
 * brings back the saved mode. On death it is unlisted and drops its loot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Broadcast;

/// <summary>
/// 僵尸：数据来自 Zombie 表；Boss 有分段血条和护甲（护甲被打空时破甲，晕住、可被英雄破甲攻击）
/// </summary>
public class Zombie : Character
{
    //没有配置掉落时的默认掉落
    public static string lootPrefabPath = PoolManager.GoldFilePath;

    //破甲后晕住的时间
    public const float BreakDuration = 5f;
    //被警戒的距离（被动、守卫的僵尸）
    public const float AlertDistance = 4f;
    //挑飞的击退距离和初速度
    public const float LaunchDistance = 1.5f;
    public const float LaunchSpeed = 6f;

    public float damage;
    public string attackSound;
    public string hitEffect;
    [HideInInspector] public ZombieAttackMode attackMode = ZombieAttackMode.Attacking;
    /// <summary>
    /// Stays 1 except in endless stages, where it is the level's DamageScale; it multiplies both
    /// lifeMax and damage.
    /// </summary>
    [HideInInspector] public float LevelDamageScale = 1;
    [System.NonSerialized] public ZombieData zombieData;

    [HideInInspector] public float armor;
    [HideInInspector] public float armorMax;
    [HideInInspector] public float attackRange = 0.8f;

    /// <summary>
    /// Mode saved by OnArmorBroken and put back by RestoreArmor.
    /// </summary>
    ZombieAttackMode _modeBeforeBreak;
    /// <summary>
    /// Seconds of game time until the armor returns; 0 means not broken, and Update only counts
    /// down while it is positive.
    /// </summary>
    float _breakLeft;
    /// <summary>
    /// PlayTime before which CanShoot is false; Shoot moves it 2 seconds ahead.
    /// </summary>
    float _nextShootTime;
    Weapon_ColliderForZombie _attackCollider;

    public bool IsBoss { get { return type == (int)CharacterType.BossZombie; } }

    public override void InitData()
    {
        zombieData = DataManager.Zombies.GetObject(id);
        type = zombieData.Type;
        defenceType = zombieData.DefenceType;
        hitSound = zombieData.HurtSoundPath;
        attackSound = zombieData.AttackSoundPath;
        dieSound = zombieData.DieSoundPath;
        freezeTimeScale = zombieData.FreezeTimeScale;
        knockDistanceScale = zombieData.KnockDistanceScale;
        // Scales from defaultlocalScale rather than the current scale, so calling InitData again
        // gives the same size instead of compounding.
        transform.localScale = defaultlocalScale * zombieData.PrefabScale;

        LevelDamageScale = 1;
        BattleScene scene = BattleScene.Instance;
        if (scene != null && scene.quest != null && scene.quest.objectives_stage is QuestObjective_StageForEndless)
        {
            LevelDamageScale = (scene.quest.objectives_stage as QuestObjective_StageForEndless).levelData.DamageScale;
        }
        // Example: Life 100 and Damage 10 with DamageScale 1.5 give lifeMax 150 and damage 15.
        lifeMax = zombieData.Life * LevelDamageScale;
        damage = zombieData.Damage * LevelDamageScale;
        moveSpeed = zombieData.MoveSpeed;
        attackRange = zombieData.AttackRange;
        armorMax = zombieData.Armor;
        // Armor starts full. With armorMax 0 the zombie has no armor: AddBreakTime does nothing
        // and AddDaoBreakTime freezes it instead.
        armor = armorMax;
        _breakLeft = 0;
        _nextShootTime = 0;
        dieAnimTime = IsBoss ? 2f : 1f;
        // A zombie set up again while still in Break would otherwise start with no target, so it
        // goes back to Attacking.
        if (attackMode == ZombieAttackMode.Break)
            attackMode = ZombieAttackMode.Attacking;

        // Must come after attackRange is read, because the trigger's width depends on it.
        InitAttackCollider();
        InitState(zombieData.StateId, zombieData.StateTriggers);
    }

    public override void Init(GameObjectPool pool = null)
    {
        base.Init(pool);
        // Only a boss in an active battle UI takes over the shared boss bar. Any other case clears
        // subsidiaryLifebar, so no link to the boss bar stays on this lifebar.
        if (IsBoss && BattleUIController.Instance != null && !ignoreUpdate)
        {
            BossBlood bossBlood = BattleUIController.Instance._bossBlood;
            lifeBar.subsidiaryLifebar = bossBlood;
            bossBlood.ShowBossBlood(zombieData);
            // The armor bar is shown, full, only for a boss that has armor.
            if (armorMax > 0)
                bossBlood._bossArmor.ShowBossBlood(1);
            AudioManager.PlaySound(zombieData.StartChastSoundPath);
            BroadcastMsg.Instance.Broadcast<string>(MSG_HUD.SHOW_GIRL_TIP.ToString(), GlobalText.TipBoss);
        }
        else
        {
            lifeBar.subsidiaryLifebar = null;
        }
    }

    /// <summary>攻击框：身前 attackRange 宽的触发器，出招时打开</summary>
    void InitAttackCollider()
    {
        // The child trigger is built once and then reused; later inits only reset its size, damage
        // scale and active state.
        if (_attackCollider == null)
        {
            GameObject go = new GameObject("AttackCollider");
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            _attackCollider = go.AddComponent<Weapon_ColliderForZombie>();
            _attackCollider.zombie = this;
        }
        // Width is attackRange plus this body's collider half-width, in local units, so it scales
        // with the zombie; height is a fixed 0.5.
        _attackCollider.GetComponent<BoxCollider2D>().size = new Vector2(attackRange + colliderBorder.x, 0.5f);
        _attackCollider.damageScale = 1;
        // Starts off; only SetAttackCollider(true) turns it on.
        _attackCollider.gameObject.SetActive(false);
    }

    public void SetAttackCollider(bool on)
    {
        //Boss 和精英的重击把英雄击退
        if (target is Hero && (IsBoss || type == (int)CharacterType.EliteZombie))
        {
            // The hero's knockbackSource points here only while the trigger is open. On close it
            // is cleared only if it still names this zombie, so another attacker's claim is kept.
            if (on)
                target.knockbackSource = this;
            else if (target.knockbackSource == this)
                target.knockbackSource = null;
        }
        if (on)
        {
            BoxCollider2D box = _attackCollider.GetComponent<BoxCollider2D>();
            //从身体中间向前 attackRange
            box.offset = new Vector2(box.size.x / 2 * (Flipped ? -1 : 1), 0);
            _attackCollider.Clear();
        }
        _attackCollider.gameObject.SetActive(on);
    }

    /// <summary>攻击距离：攻击框加上双方碰撞框</summary>
    public float AttackReach(Character c)
    {
        // Example: attackRange 0.8, own border 0.2, scale x -1.5, target border 0.3 gives 1.0 ×
        // 1.5 + 0.3 = 1.8. Only this zombie's own part is scaled.
        return (attackRange + colliderBorder.x) * Mathf.Abs(transform.localScale.x) + c.colliderBorder.x;
    }

    /// <summary>在攻击距离内（贴在身上时要先退开）</summary>
    public bool InAttackRange(Character c)
    {
        Vector3 delta = c.transform.position - transform.position;
        // It also fails when the two are too close, below the sum of both borders minus 0.2
        // (borders 0.2 and 0.3 need |dx| ≥ 0.3), or more than 0.3 apart vertically.
        return Mathf.Abs(delta.x) <= AttackReach(c) && Mathf.Abs(delta.x) >= colliderBorder.x + c.colliderBorder.x - 0.2f && Mathf.Abs(delta.y) <= 0.3f;
    }

    public bool CanShoot()
    {
        // A zombie with no BulletPath never shoots.
        return !string.IsNullOrEmpty(zombieData.BulletPath) && BattleScene.Instance.PlayTime >= _nextShootTime;
    }

    /// <summary>向目标吐一颗子弹</summary>
    public void Shoot()
    {
        // The cooldown starts before the pool lookup, so a failed borrow still waits 2 seconds.
        _nextShootTime = BattleScene.Instance.PlayTime + 2f;
        GameObject go = PoolManager.Instance.BorrowResource(zombieData.BulletPath);
        if (go == null)
            return;
        BattleScene.Instance.enemiesRoot.AttachChild(go.transform, false);
        go.transform.position = hitEffectPos.position;
        Bullet bullet = go.GetComponent<Bullet>();
        bullet.damage = damage;
        bullet.attackType = 0;
        bullet.hitSound = attackSound;
        // The bullet flies one unit past StateTrigger.BulletRange and moves at 6 units per second
        // in the facing direction.
        bullet.maxDistance = StateTrigger.BulletRange + 1;
        bullet.moveSpeed = new Vector2(6f * (Flipped ? -1 : 1), 0);
        bullet.damageRange = new Vector2(0.4f, 0.4f);
        bullet.FreezingTime = 0;
        bullet.Knockback = 0;
        bullet.HitEffectPrefab = string.Empty;
        bullet.owner = this;
        bullet._weapon = null;
        bullet.SetFlipped(!Flipped);
        bullet.Init(PoolManager.Instance._resourcePool[zombieData.BulletPath]);
        AudioManager.PlaySound(attackSound, 0.1f);
    }

    /// <summary>要去的地方：目标；生存关没有目标时去光幕</summary>
    public bool GetGoal(out Vector3 goal)
    {
        // When false is returned, goal is left at the zombie's own position.
        goal = transform.position;
        if (target != null)
        {
            goal = target.transform.position;
            return true;
        }
        BattleScene scene = BattleScene.Instance;
        // In survive stages, a zombie with no target heads for the light screen's x at its own
        // height; Static and Break zombies do not.
        if (scene != null && scene.quest.objectives is QuestObjective_Survive && scene.lightScreen != null
            && attackMode != ZombieAttackMode.Static && attackMode != ZombieAttackMode.Break)
        {
            goal = new Vector3(scene.lightScreen.transform.position.x, transform.position.y);
            return true;
        }
        return false;
    }

    public override Character FindTarget()
    {
        BattleScene scene = BattleScene.Instance;
        Character hero = scene != null ? scene.hero : null;
        // No live, active hero, or a finished scene, clears the target.
        if (hero == null || hero.Dying || !hero.gameObject.activeInHierarchy || scene.isComplete)
            return target = null;
        // Only horizontal distance counts toward alert and light-screen decisions.
        float distance = Mathf.Abs(hero.transform.position.x - transform.position.x);
        switch (attackMode)
        {
            case ZombieAttackMode.Static:
                // A Static zombie targets the hero only while the hero is within InAttackRange,
                // and drops the target otherwise.
                target = InAttackRange(hero) ? hero : null;
                break;
            case ZombieAttackMode.Passive:
            case ZombieAttackMode.Guard:
                // Passive and Guard stay idle until the hero comes within 4 units. Once the target
                // is set, the check is skipped, so they keep chasing at any distance.
                if (target == null && distance > AlertDistance)
                    return null;
                target = hero;
                break;
            case ZombieAttackMode.Break:
                target = null;
                break;
            default:
                //生存关：英雄不在身边时去撞光幕
                if (scene.quest.objectives is QuestObjective_Survive && scene.lightScreen != null && distance > 2f)
                    target = null;
                else
                    target = hero;
                break;
        }
        return target;
    }

    protected override void Update()
    {
        if (!ignoreUpdate && !Dying)
        {
            FindTarget();
            if (_breakLeft > 0)
            {
                // Uses scaled deltaTime, so the 5-second break pauses with game time; crossing
                // zero restores the armor.
                _breakLeft -= Time.deltaTime;
                if (_breakLeft <= 0)
                    RestoreArmor();
            }
        }
        base.Update();
    }

    /// <summary>重击（击退距离大）把小怪挑飞</summary>
    public override void Knockback(float dist, Character source = null)
    {
        base.Knockback(dist, source);
        // Only a living non-boss pushed at least 1.5 units is launched; bosses get the base
        // knockback alone.
        if (dist < LaunchDistance || Dying || IsBoss)
            return;
        // The gravity component is added the first time it is needed.
        CharGravity gravity = CharGravity != null ? CharGravity : gameObject.AddComponent<CharGravity>();
        gravity.Launch(LaunchSpeed);
        AddHitEffect(PoolManager.JiFeiFilePath, hitEffectPos);
    }

    public override bool TakeDamage(float damage, int attackType = 0, Character source = null)
    {
        //护甲在时只受一半伤害
        if (armor > 0)
            damage *= 0.5f;
        return base.TakeDamage(damage, attackType, source);
    }

    /// <summary>枪的破甲：削减护甲，护甲打空时破甲</summary>
    public void AddBreakTime(float breakTime)
    {
        // Does nothing for an armorless zombie, one that is already broken (armor 0), or one that
        // is dying.
        if (armorMax <= 0 || armor <= 0 || Dying)
            return;
        // Example: armor 10 and breakTime 4 leave 6; a further 7 clamps to 0 and breaks it.
        armor = Mathf.Max(0, armor - breakTime);
        UpdateArmorBar();
        if (armor <= 0)
            OnArmorBroken();
    }

    /// <summary>刀的破甲：没有护甲时击晕</summary>
    public void AddDaoBreakTime(float breakTime)
    {
        // A blade counts double against armor: breakTime 3 removes 6. Without armor it freezes for
        // breakTime instead.
        if (armorMax > 0)
            AddBreakTime(breakTime * 2);
        else
            Freeze(breakTime);
    }

    void UpdateArmorBar()
    {
        // The ratio is armor over armorMax. This is reached only for zombies with armor, through
        // AddBreakTime or after a break.
        if (IsBoss && BattleUIController.Instance != null)
            BattleUIController.Instance._bossBlood._bossArmor.UpdateLifeBar(armor / armorMax, this);
    }

    /// <summary>破甲：晕住 BreakDuration 秒，英雄的武器按钮可以放破甲攻击</summary>
    void OnArmorBroken()
    {
        AddHitEffect(PoolManager.ZombiePoDunFilePath, hitEffectPos);
        _modeBeforeBreak = attackMode;
        attackMode = ZombieAttackMode.Break;
        _breakLeft = BreakDuration;
        // The freeze length is divided by freezeTimeScale: with 0.5, Freeze gets 10.
        Freeze(BreakDuration / freezeTimeScale);
        // currBreakZombie holds zombies that are broken right now; RestoreArmor and Die remove
        // this one.
        BattleScene.Instance.currBreakZombie.Add(this);
        BattleScene.Instance.lastBreakTime = BattleScene.Instance.PlayTime;
        BattleUIController ui = BattleUIController.Instance;
        ui.breakCooldown = BreakDuration;
        foreach (WeaponButton button in ui.attackButtons)
        {
            // Buttons with no weapon data are skipped; every other one gets canBreak and a
            // 5-second cooldown.
            if (button.wd == null)
                continue;
            button.canBreak = true;
            button.canBreakCoolDown = BreakDuration;
            button.canBreakLight.SetChildActive("1");
        }
    }

    void RestoreArmor()
    {
        BattleScene.Instance.currBreakZombie.Remove(this);
        // Undoes OnArmorBroken: leaves the list, returns to the saved mode and refills the armor
        // to full.
        attackMode = _modeBeforeBreak;
        armor = armorMax;
        UpdateArmorBar();
        AddHitEffect(PoolManager.ZombieHuiDunFilePath, hitEffectPos);
    }

    public override void Die()
    {
        if (Dying)
            return;
        BattleScene scene = BattleScene.Instance;
        if (scene != null)
        {
            // Unlisted here too, so a zombie killed while broken does not stay in currBreakZombie.
            scene.currBreakZombie.Remove(this);
            // Zombies with ignoreUpdate drop no loot and show no boss death effect or tip.
            if (!ignoreUpdate)
                DropLoot();
        }
        lifeBar.HideBlood();
        if (IsBoss && !ignoreUpdate)
        {
            AddHitEffect(PoolManager.BossDieFilePath, hitEffectPos);
            BroadcastMsg.Instance.Broadcast<string>(MSG_HUD.SHOW_GIRL_TIP.ToString(), GlobalText.TipBossDie);
        }
        base.Die();
    }

    /// <summary>按掉落配置撒出金币、钻石、武器</summary>
    void DropLoot()
    {
        if (lootUnits == null)
            return;
        foreach (LootUnit unit in lootUnits)
        {
            Loot prefabLoot = unit.lootObj != null ? unit.lootObj.GetComponent<Loot>() : null;
            // Units with no Loot prefab or no resource path are skipped.
            if (prefabLoot == null || string.IsNullOrEmpty(prefabLoot.resourcePath))
                continue;
            // Each unit spawns lootCount pieces at the zombie's position, each worth lootValue.
            for (int i = 0; i < unit.lootCount; i++)
            {
                GameObject go = PoolManager.Instance.BorrowResource(prefabLoot.resourcePath);
                BattleScene.Instance.enemiesRoot.AttachChild(go.transform, false);
                go.transform.position = transform.position;
                Loot loot = go.GetComponent<Loot>();
                loot.Init(PoolManager.Instance._resourcePool[prefabLoot.resourcePath]);
                loot.value = unit.lootValue;
                loot.StartAppearAnim();
            }
        }
        // Cleared so a later call drops nothing.
        lootUnits = null;
    }
}
