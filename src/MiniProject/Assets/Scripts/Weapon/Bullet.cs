/*
 * Moves a bullet in a straight line and damages the enemies of its owner when a child trigger
 * reports a hit. Init must be called after _weapon is set, because it reads the owner from the
 * weapon and resets the collider. Update moves the bullet and recycles it past maxDistance.
 * OnDamage picks the targets, applies damage, freeze, knockback and effects, and recycles bullets
 * that do not pierce. Recycle turns off flight and the collider so a pooled bullet cannot hit
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 子弹：按速度飞到最远距离回收；碰到敌人（Weapon_ColliderForBullet 的触发器）时对 damageRange 范围内的敌人造成伤害，
/// 没有穿透时消失。英雄的子弹打僵尸和路障，僵尸的子弹打英雄。
/// </summary>
public class Bullet : SceneObject
{
    [HideInInspector] public Weapon _weapon;
    [HideInInspector] public Character owner;
    [HideInInspector] public int attackType;
    [HideInInspector] public string hitSound;
    [HideInInspector] public float damage;
    [HideInInspector] public float maxDistance;
    [HideInInspector] public Vector2 moveSpeed;
    [HideInInspector] public float FreezingTime;
    [HideInInspector] public float Knockback;
    [HideInInspector] public Vector2 damageRange;
    [HideInInspector] public string HitEffectPrefab;

    GameObjectPool pool;
    Vector3 _startPos;
    bool _flying;

    public void SetFlipped(bool faceRight)
    {
        Vector3 s = transform.localScale;
        s.x = Mathf.Abs(s.x) * (faceRight ? 1 : -1);
        transform.localScale = s;
    }

    public void Init(GameObjectPool pool)
    {
        this.pool = pool;
        // Without a weapon, owner keeps whatever was assigned before Init.
        if (_weapon != null)
            owner = _weapon.hero;
        _startPos = transform.position;
        _flying = true;
        //子弹的碰撞框：一颗子弹大小，只和同一条线上的角色相交
        BoxCollider2D box = GetComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(0.3f, 0.3f);
        box.enabled = true;
        // Each child trigger is pointed at this bullet, so its hits reach OnDamage.
        foreach (Weapon_ColliderForBullet c in GetComponentsInChildren<Weapon_ColliderForBullet>(true))
            c.bullet = this;
    }

    protected override void Update()
    {
        if (!_flying)
            return;
        // The bullet moves before base.Update runs. Distance is measured on x and y only, so with
        // moveSpeed (10, 0) and maxDistance 8 it recycles after about 0.8 seconds.
        transform.position = transform.position + (Vector3)moveSpeed * Time.deltaTime;
        base.Update();
        Vector3 flown = transform.position - _startPos;
        flown.z = 0;
        if (flown.magnitude >= maxDistance)
            Recycle();
    }

    bool IsEnemy(Character c)
    {
        if (c == null || c.Dying)
            return false;
        // A zombie's bullet can only hit the hero. Any other owner's bullet hits zombies and
        // roadblocks.
        if (owner is Zombie)
            return c is Hero;
        return c is Zombie || c is Roadblock;
    }

    /// <summary>打中 target：范围内的敌人都受伤害</summary>
    public void OnDamage(Character target, float damageScale = 1f, Character source = null)
    {
        // _flying stops a recycled bullet from hitting twice.
        if (!_flying || !IsEnemy(target))
            return;
        Character shooter = source != null ? source : owner;
        List<Character> victims = new List<Character>();
        victims.Add(target);
        // The area only applies when damageRange.x is above 1. Extra victims must fall within half
        // the range on each axis; for example, with range (4, 2) that is up to 2 on x and 1 on y.
        if (damageRange.x > 1f)
        {
            // A zombie's shot only ever checks the hero for area hits.
            Character[] all = shooter is Zombie ? new Character[] { BattleScene.Instance.hero } : BattleScene.Instance.GetEnemies();
            foreach (Character c in all)
            {
                Vector3 d = c.transform.position - transform.position;
                if (c != target && IsEnemy(c) && Mathf.Abs(d.x) <= damageRange.x / 2 && Mathf.Abs(d.y) <= damageRange.y / 2)
                    victims.Add(c);
            }
        }

        foreach (Character c in victims)
        {
            if (shooter is Hero)
            {
                // Hero shots are scaled by the combo multiplier. For example, damage 100 with
                // scale 1 and combo 1.5 passes 150, and each victim adds one to the combo.
                c.TakeDamage(damage * damageScale * BattleScene.Instance.comboDamageScale, attackType, shooter);
                if (c is Zombie && _weapon != null)
                    (c as Zombie).AddBreakTime(_weapon.weaponData.BreakTime);
                if (shooter.type == (int)CharacterType.ZhuJue)
                    Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ADD_COMBO.ToString(), 1);
            }
            else
            {
                // Shots from anyone other than a hero skip the combo multiplier.
                c.TakeDamage(damage * damageScale, attackType, shooter);
            }
            c.Freeze(FreezingTime);
            c.Knockback(Knockback, shooter);
            if (!string.IsNullOrEmpty(HitEffectPrefab))
                c.AddHitEffect(HitEffectPrefab, c.hitEffectPos);
        }
        AudioManager.PlaySound(hitSound, 0.1f);
        if (shooter is Hero)
            BattleScene.Instance._hitCounter++;

        //没有穿透的子弹打中即消失
        if (_weapon == null || _weapon.weaponData.Piercing <= 0)
            Recycle();
    }

    void Recycle()
    {
        // Flight and the collider are turned off first, so nothing hits while the object waits in
        // the pool.
        _flying = false;
        GetComponent<BoxCollider2D>().enabled = false;
        if (pool != null)
            pool.Return(gameObject);
        else
            Destroy(gameObject);
    }
}
