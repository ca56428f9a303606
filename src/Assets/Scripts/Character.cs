/*
 * Base behaviour for battle characters: life, damage, freezing, knockback, dying and a state
 * machine driven by triggers. Init resets runtime state, sizes the foot collider and calls the
 * subclass's InitData before it fills life to lifeMax. Each Update ticks invincibility first, then
 * the death timer (returning early while dying), then knockback, then freeze (which skips state
 * logic), and only then runs the current state and checks triggers in list order. TakeDamage leads
 * either to OnHurt, which may switch state, or to Die, which broadcasts the death and starts a
 * timer that ends in OnDead, which pools or destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Broadcast;

/// <summary>
/// 战斗角色（英雄、伙伴、僵尸、路障）的基类：生命、受伤、击退、冰冻、死亡、状态机、挂武器
/// </summary>
public abstract class Character : SceneObject
{
    public int id;
    public int type;
    public float life;
    public float lifeMax;
    public float moveSpeed;
    public int defenceType;
    public string hitSound;
    public string dieSound;
    /// <summary>
    /// When true, Update stops right after the base update and TakeDamage refuses every hit.
    /// </summary>
    public bool ignoreUpdate;

    public Animator animator;
    public Transform bodyRoot;
    public Transform weaponMount;
    public Transform weaponMountLeft;
    public Transform hitEffectPos;
    public Transform headEffectpos;
    public Transform footEffectpos;
    public LifeBar lifeBar;
    public ColorScript colorScript;
    public List<SpriteRenderer> damageTintParts = new List<SpriteRenderer>();
    public List<Transform> favourWeaponPart = new List<Transform>();

    //冰冻、击退的系数（数据表）
    [HideInInspector] public float freezeTimeScale = 1;
    [HideInInspector] public float knockDistanceScale = 1;

    /// <summary>
    /// Set by Init. OnDead returns the object here, or destroys it when this is null.
    /// </summary>
    [NonSerialized] public GameObjectPool pool;
    /// <summary>
    /// Cleared by Init. FindTarget returns it unchanged unless a subclass overrides it.
    /// </summary>
    [NonSerialized] public Character target;
    [NonSerialized] public List<LootUnit> lootUnits;
    [NonSerialized] public CharacterState currState;
    /// <summary>
    /// Half the foot collider's size, (0.4, 0.2) after Init. Blocked and the melee hit box
    /// placement both read it.
    /// </summary>
    [NonSerialized] public Vector2 colliderBorder;

    //误差分析
    [NonSerialized] public float m_DamageOutput;
    /// <summary>
    /// TakeDamage adds to these on the attacker after the attribute scaling, once for each accepted
    /// hit.
    /// </summary>
    [NonSerialized] public int m_DamageOutputTimes;
    [NonSerialized] public float m_TakeDamage;
    [NonSerialized] public int m_TakeDamageTimes;

    //被击退的来源
    [NonSerialized] public Character knockbackSource;

    /// <summary>
    /// Filled by InitState from comma-separated lists. The first state ID is the one entered first,
    /// and CheckTriggers tries the trigger IDs in this order.
    /// </summary>
    protected List<int> stateIds = new List<int>();
    protected List<int> triggerIds = new List<int>();

    bool _dying;
    bool _flipped;
    /// <summary>
    /// Seconds of freeze left. Freeze keeps the longer of the current time and the new duration.
    /// </summary>
    float _freezeTime;
    float _invincibleTime;
    /// <summary>
    /// Counts down from dieAnimTime after Die, and OnDead runs when it reaches zero.
    /// </summary>
    float _dieTime;
    /// <summary>
    /// Distance still to be pushed along x. _knockbackDir is +1 or -1.
    /// </summary>
    float _knockbackLeft;
    float _knockbackDir;
    //每个挂着的特效最近一次挂上的序号：只有最近一次的时间到了才回收
    Dictionary<string, int> _extraPrefabRequest = new Dictionary<string, int>();

    //死亡动画时长
    protected float dieAnimTime = 1f;
    //击退速度
    const float KnockbackSpeed = 8f;

    public bool Dying { get { return _dying; } }
    public bool Freezed { get { return _freezeTime > 0; } }

    /// <summary>朝左为 true（身体镜像）</summary>
    public bool Flipped
    {
        get { return _flipped; }
        // Abs keeps the authored size when the flag is set again and again: a scale.x of 2 becomes
        // -2 when flipped and 2 again when not.
        set
        {
            _flipped = value;
            if (bodyRoot != null)
            {
                Vector3 s = bodyRoot.localScale;
                s.x = Mathf.Abs(s.x) * (value ? -1 : 1);
                bodyRoot.localScale = s;
            }
        }
    }

    /// <summary>被挑飞时的重力（没有挑飞时为空）</summary>
    public CharGravity CharGravity
    {
        get
        {
            // Returns the first CharGravity on the object, or null when none is attached.
            CharGravity[] g = GetComponents<CharGravity>();
            return g.Length > 0 ? g[0] : null;
        }
    }

    /// <summary>可移动范围：纵向为关卡的移动范围，横向为镜头范围（英雄只能到当前阶段的边界）</summary>
    public Rect moveRange
    {
        get
        {
            // With no scene, the range is a 2000x2000 square centred on the origin. The hero is
            // capped at the stage's rangeXMax, while others may go to levelXMax. For example,
            // rangeXMin 0, rangeXMax 12 and Y from -2 to 1 give the hero Rect(0, -2, 12, 3).
            BattleScene scene = BattleScene.Instance;
            if (scene == null)
                return new Rect(-1000, -1000, 2000, 2000);
            float xMin = -1000, xMax = 1000;
            if (scene.quest != null && scene.quest.objectives_stage != null)
            {
                xMin = scene.quest.objectives_stage.rangeXMin;
                xMax = this is Hero ? scene.quest.objectives_stage.rangeXMax : scene.quest.objectives_stage.levelXMax;
            }
            return new Rect(xMin, scene.moveRangeYMin, xMax - xMin, scene.moveRangeYMax - scene.moveRangeYMin);
        }
    }

    public bool IsHero()
    {
        return this is Hero;
    }

    public bool IsZombie()
    {
        return this is Zombie;
    }

    public virtual void Init(GameObjectPool pool = null)
    {
        // Resets every timer and the target so a reused object starts fresh. Life is set only
        // after InitData, so lifeMax is already loaded.
        this.pool = pool;
        _dying = false;
        _freezeTime = 0;
        _invincibleTime = 0;
        _knockbackLeft = 0;
        target = null;
        // Undoes a freeze left over from the object's last use, since Freeze sets the animator
        // speed to 0.
        if (animator != null)
            animator.speed = 1;
        //角色的碰撞框只占脚下一条，和同一条线上的角色、子弹、攻击框相交
        BoxCollider2D box = GetComponent<BoxCollider2D>();
        // Re-enabled because Die disables it.
        box.enabled = true;
        box.size = new Vector2(0.8f, 0.4f);
        colliderBorder = box.size / 2;
        InitData();
        life = lifeMax;

        if (lifeBar != null)
        {
            lifeBar.gameObject.SetActive(true);
            lifeBar.Init(defenceType, 1);
        }
    }

    public abstract void InitData();

    public void SetBattleAnim()
    {
        animator.Play("Idle");
    }

    public void SetShowAnim()
    {
        animator.Play("Show");
    }

    /// <summary>挂上一把武器（按ID命名，先隐藏，UpdateWeapon 时显示）</summary>
    public virtual void AttachWeapon(WeaponSimpleData weaponData)
    {
        // Removes any earlier copy of the same weapon ID first, walking backwards because
        // detaching shifts the later indices; other weapons stay mounted.
        for (int i = weaponMount.childCount - 1; i >= 0; i--)
        {
            Transform old = weaponMount.GetChild(i);
            if (old.name == weaponData.Id.ToString())
            {
                old.parent = null;
                Destroy(old.gameObject);
            }
        }
        Transform weaponTrans = PoolManager.Instance.BorrowResource(weaponData.PrefabPath).transform;
        // The object is named by its weapon ID so that this method and HeroStates.MountedWeapon
        // can find it again.
        weaponTrans.name = weaponData.Id.ToString();
        weaponMount.AttachChild(weaponTrans);
        Weapon weapon = weaponTrans.GetComponent<Weapon>();
        weapon.hero = this;
        weapon.weaponData = weaponData;
        if (weapon is Weapon_Dagger)
        {
            AddMeleeCollider(weapon, weaponData);
        }
        weaponTrans.gameObject.SetActive(false);
    }

    /// <summary>刀的攻击框：刀前方 RangeX*RangeY 的触发器，挥刀时打开</summary>
    void AddMeleeCollider(Weapon weapon, WeaponSimpleData weaponData)
    {
        // Reuses a Weapon_Collider already on the prefab, inactive ones included. Only when there
        // is none is a trigger box built, RangeX wide and at least 0.4 high; for example, RangeX
        // 1.2 and RangeY 0.2 give 1.2x0.4.
        Weapon_Collider[] colliders = weapon.GetComponentsInChildren<Weapon_Collider>(true);
        Weapon_Collider wc;
        if (colliders.Length > 0)
        {
            wc = colliders[0];
        }
        else
        {
            GameObject go = new GameObject("Collider");
            go.transform.parent = weapon.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(weaponData.RangeX, Mathf.Max(weaponData.RangeY, 0.4f));
            wc = go.AddComponent<Weapon_Collider>();
            wc.damageScale = 1;
        }
        // The cast gives null when the owner isn't a Hero.
        wc.hero = this as Hero;
        // Kept off until a swing turns it on.
        wc.gameObject.SetActive(false);
    }

    /// <summary>刀的攻击框（朝向当前方向），没有时为空</summary>
    public GameObject MeleeCollider(Weapon weapon)
    {
        if (weapon == null)
            return null;
        Weapon_Collider[] colliders = weapon.GetComponentsInChildren<Weapon_Collider>(true);
        if (colliders.Length == 0)
            return null;
        //攻击框在身前，不碰到自己的碰撞框
        BoxCollider2D box = colliders[0].GetComponent<BoxCollider2D>();
        // The offset puts the box's near edge 0.05 beyond the character's half-width on the side
        // it faces. For example, size.x 1.2 and border 0.4 give 0.6+0.4+0.05 = 1.05, negated when
        // Flipped. Each call recomputes it, so the box follows the current facing.
        box.offset = new Vector2((box.size.x / 2 + colliderBorder.x + 0.05f) * (Flipped ? -1 : 1), 0);
        return colliders[0].gameObject;
    }

    #region 状态机
    /// <summary>按数据表的状态ID和触发器ID建立状态机，进入第一个状态</summary>
    public void InitState(string states, string triggers)
    {
        // Any running state is exited first. An empty states string enters no state and leaves
        // currState null.
        if (currState != null)
        {
            currState.Exit();
            currState = null;
        }
        stateIds = new List<int>(Util.GetIntArrayFromString(states, ','));
        triggerIds = new List<int>(Util.GetIntArrayFromString(triggers, ','));
        if (stateIds.Count > 0)
            ChangeState(stateIds[0]);
    }

    public bool HasState(int stateID)
    {
        return stateIds.Contains(stateID);
    }

    public void ChangeState(HeroState state)
    {
        ChangeState((int)state);
    }

    public void ChangeState(int stateID)
    {
        // Once the character is dying, only the zombie death state may start.
        if (_dying && stateID != CharacterState.ZOMBIE_DEATH)
            return;
        // Asking for the state already running calls ReEnter instead of building it again;
        // HeroMeleeAttackState uses this to queue its next swing.
        if (currState != null && currState.stateID == stateID)
        {
            currState.ReEnter();
            return;
        }
        // An ID that CharacterState.Create can't build leaves the current state running, because
        // Exit is only called after a new state exists.
        CharacterState state = CharacterState.Create(this, stateID);
        if (state == null)
            return;
        if (currState != null)
            currState.Exit();
        currState = state;
        currState.Enter();
    }

    /// <summary>状态结束（或可打断）时按触发器顺序找下一个状态：同一个状态未结束时留在原状态，结束了重新进入</summary>
    void CheckTriggers()
    {
        // A running state blocks triggers unless it has finished or is interruptible. The first
        // trigger whose result is non-zero and is in stateIds wins. If that is the running,
        // unfinished state, nothing changes. Otherwise ChangeState is called, which for the same
        // ID only calls ReEnter.
        if (currState != null && !currState.isFinished && !currState.interruptible)
            return;
        foreach (int triggerId in triggerIds)
        {
            int next = StateTrigger.Check(this, triggerId);
            if (next == 0 || !HasState(next))
                continue;
            if (currState != null && next == currState.stateID && !currState.isFinished)
                return;
            ChangeState(next);
            return;
        }
    }
    #endregion

    protected override void Update()
    {
        base.Update();
        if (ignoreUpdate)
            return;

        float dt = Time.deltaTime;
        // Invincibility keeps ticking down even while dying.
        if (_invincibleTime > 0)
            _invincibleTime -= dt;

        if (_dying)
        {
            // OnDead fires on the frame the countdown crosses zero. The early return keeps a dying
            // character out of knockback and state logic.
            if (_dieTime > 0)
            {
                _dieTime -= dt;
                if (_dieTime <= 0)
                    OnDead();
            }
            return;
        }

        if (_knockbackLeft > 0)
        {
            // Knockback runs before the freeze check, so a frozen character is still pushed. Only
            // x moves, clamped to moveRange. For example, 1.5 units at 8 units/s with dt 0.02
            // moves 0.16 per frame, for about ten frames.
            float step = Mathf.Min(_knockbackLeft, KnockbackSpeed * dt);
            _knockbackLeft -= step;
            Vector3 pos = transform.position;
            Rect range = moveRange;
            pos.x = Mathf.Clamp(pos.x + step * _knockbackDir, range.xMin, range.xMax);
            transform.position = pos;
        }

        if (_freezeTime > 0)
        {
            // While frozen, the state isn't updated and no trigger fires. The animator speed is
            // restored only here, when the timer runs out.
            _freezeTime -= dt;
            if (_freezeTime <= 0 && animator != null)
                animator.speed = 1;
            return;
        }

        if (currState != null)
            currState.Update();
        CheckTriggers();
    }

    /// <summary>移动（限制在移动范围内），返回是否移动了</summary>
    public bool Move(Vector3 dir, float speed)
    {
        // A zero direction returns false, so callers can drive the run animation from the result.
        // The step is speed*deltaTime along the normalised direction, clamped to moveRange. If
        // that lands inside another body, only x is reverted, so the character can still slide
        // vertically. The method returns true even when clamping or blocking kept it in place.
        if (dir.sqrMagnitude <= 0)
            return false;
        Rect range = moveRange;
        Vector3 pos = transform.position + dir.normalized * speed * Time.deltaTime;
        pos.x = Mathf.Clamp(pos.x, range.xMin, range.xMax);
        pos.y = Mathf.Clamp(pos.y, range.yMin, range.yMax);
        if (Blocked(pos))
            pos.x = transform.position.x;
        transform.position = pos;
        return true;
    }

    /// <summary>走进敌人的身体（刚体相撞）；翻滚时碰撞框为触发器，可以穿过</summary>
    bool Blocked(Vector3 pos)
    {
        // A hero tests against every enemy; anyone else tests only against the hero. A move is
        // blocked only when the new spot overlaps the other's foot box and is closer on x than
        // before, so two bodies that overlap can always step apart. For example, with borders of
        // 0.4 each and the other 1.0 away, moving to 0.75 away is blocked, since 0.75 < 0.8 and it
        // is closer.
        BattleScene scene = BattleScene.Instance;
        if (scene == null || scene.hero == null || GetComponent<BoxCollider2D>().isTrigger)
            return false;
        Character[] others = this is Hero ? scene.GetEnemies() : new Character[] { scene.hero };
        foreach (Character other in others)
        {
            if (other == this || other.Dying || !(other is Zombie || other is Hero))
                continue;
            Vector3 now = other.transform.position - transform.position;
            Vector3 next = other.transform.position - pos;
            if (Mathf.Abs(next.y) < colliderBorder.y + other.colliderBorder.y && Mathf.Abs(next.x) < colliderBorder.x + other.colliderBorder.x
                && Mathf.Abs(next.x) < Mathf.Abs(now.x))
                return true;
        }
        return false;
    }

    #region 受伤与死亡
    public virtual bool TakeDamage(float damage, int attackType = 0, Character source = null)
    {
        // Hits are refused (returning false) while the character is dying, inactive, ignoring
        // updates or invincible. An attribute advantage scales damage by 1.25 and a disadvantage
        // by 0.75, so 100 becomes 125 or 75.
        if (_dying || ignoreUpdate || _invincibleTime > 0 || !gameObject.activeInHierarchy)
            return false;
        //属性克制
        if (Util.IsAttributeRestraint(attackType, defenceType))
            damage *= 1.25f;
        else if (Util.IsAttributeRestraint(defenceType, attackType))
            damage *= 0.75f;

        life -= damage;
        // The attacker's totals count the scaled damage, including any overkill beyond the life
        // that was left.
        if (source != null)
        {
            source.m_DamageOutput += damage;
            source.m_DamageOutputTimes++;
        }
        ShowDamage(damage, attackType);
        AudioManager.PlaySound(hitSound, 0.1f);
        // Life is clamped at zero before the bar update, so the bar never gets a negative
        // fraction.
        if (life <= 0)
            life = 0;
        if (lifeBar != null)
            lifeBar.UpdateLifeBar(life / lifeMax);
        if (life <= 0)
        {
            Die();
        }
        else
        {
            OnHurt(damage);
        }
        return true;
    }

    /// <summary>受伤未死：Boss、精英的重击（或一次掉血超过两成）把英雄击退，僵尸受击硬直</summary>
    protected virtual void OnHurt(float damage)
    {
        // A hero is knocked back when a knockback source was set or a single hit takes at least
        // 20% of lifeMax, for example 40 damage on 200 max life. Other characters flinch only if
        // their trigger list holds the flinch trigger.
        if (this is Hero && (knockbackSource != null || damage >= lifeMax * 0.2f))
        {
            ChangeState(HeroState.KnockBacking);
        }
        else if (triggerIds.Contains(StateTrigger.ZOMBIEFLINCH))
        {
            ChangeState(CharacterState.ZOMBIE_FLINCH);
        }
    }

    public virtual void ShowDamage(float damage, int attackType)
    {
        // The int cast truncates the shown number. The text is yellow when the attack has the
        // attribute advantage and white otherwise.
        NewDamageText damageText = PoolManager.Instance.BorrowResource(PoolManager.DamageTextFilePath).GetComponent<NewDamageText>();
        NewDamageText.TextColor color = Util.IsAttributeRestraint(attackType, defenceType) ? NewDamageText.TextColor.Y : NewDamageText.TextColor.W;
        damageText.Init(PoolManager.Instance._resourcePool[PoolManager.DamageTextFilePath], (int)damage, headEffectpos.position, color);
    }

    public virtual void Die()
    {
        // The guard makes repeated lethal hits run the death once. currState is cleared before the
        // death state is requested, so ChangeState builds a new one instead of calling ReEnter.
        if (_dying)
            return;
        _dying = true;
        life = 0;
        _dieTime = dieAnimTime;
        _knockbackLeft = 0;
        if (currState != null)
        {
            currState.Exit();
            currState = null;
        }
        if (HasState(CharacterState.ZOMBIE_DEATH))
            ChangeState(CharacterState.ZOMBIE_DEATH);
        if (animator != null)
            animator.SetBool("dying", true);
        AudioManager.PlaySound(dieSound, 0.1f);
        // With the collider off, the corpse takes no further collisions. Listeners receive the
        // broadcast while the object is still in the scene, before OnDead.
        GetComponent<BoxCollider2D>().enabled = false;
        BroadcastMsg.Instance.Broadcast<Character>(MSG_HUD.CHARACTER_DIE.ToString(), this);
    }

    /// <summary>死亡动画播完：回收</summary>
    public virtual void OnDead()
    {
        // Exits any state still running, such as the death state, before the object is pooled or
        // destroyed.
        if (currState != null)
        {
            currState.Exit();
            currState = null;
        }
        if (pool != null)
            pool.Return(gameObject);
        else
            Destroy(gameObject);
    }

    public virtual void HealByScale(float value, float min = 0)
    {
        if (_dying)
            return;
        // Heals value*lifeMax but at least min, capped at lifeMax. For example, value 0.1, min 30
        // and lifeMax 200 heal 30, since 20 < 30.
        life = Mathf.Min(lifeMax, life + Mathf.Max(lifeMax * value, min));
        if (lifeBar != null)
            lifeBar.UpdateLifeBar(life / lifeMax);
    }

    public virtual bool Freeze(float duration)
    {
        if (duration <= 0 || _dying)
            return false;
        // The duration is scaled by freezeTimeScale and never shortens an active freeze: with 2 s
        // left, a new 1 s freeze keeps 2 s.
        _freezeTime = Mathf.Max(_freezeTime, duration * freezeTimeScale);
        if (animator != null)
            animator.speed = 0;
        return true;
    }

    /// <summary>击退：被 source 推开 dist（没有来源时向身后）</summary>
    public virtual void Knockback(float dist, Character source = null)
    {
        if (dist <= 0 || _dying)
            return;
        // The push goes away from the source, or from the hero when no source is given. With
        // neither, or when the source is this character, it goes opposite to the facing. Equal x
        // gives +1, since Mathf.Sign(0) is 1. The scaled distance replaces any push still in
        // progress.
        Character from = source != null ? source : (BattleScene.Instance != null ? BattleScene.Instance.hero : null);
        _knockbackDir = from != null && from != this ? Mathf.Sign(transform.position.x - from.transform.position.x) : (Flipped ? 1 : -1);
        _knockbackLeft = dist * knockDistanceScale;
    }

    public void Invincible(float duration)
    {
        // Overwrites the remaining time rather than adding to it.
        _invincibleTime = duration;
    }

    public virtual void OnAttack()
    {
    }

    public virtual Character FindTarget()
    {
        return target;
    }
    #endregion

    #region 表现
    public void UpdateFlipping(Vector3 dir)
    {
        // A zero x component leaves the facing unchanged.
        if (dir.x > 0)
            Flipped = false;
        else if (dir.x < 0)
            Flipped = true;
    }

    /// <summary>倒退着走（边退边射）</summary>
    public void OnReversed(bool reversed)
    {
        animator.SetBool("reversed", reversed);
    }

    /// <summary>在 pos 处播一次特效，返回特效</summary>
    public Transform AddHitEffect(string path, Transform pos)
    {
        GameObject effect = PoolManager.Instance.BorrowResource(path);
        if (effect == null)
            return null;
        // Parented to pos so the effect follows that point. PlayOnceAnimation is added if missing
        // and given the pool entry and the object to return.
        effect.transform.parent = pos;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;
        PlayOnceAnimation once = NGUITools.AddMissingComponent<PlayOnceAnimation>(effect);
        once.pool = PoolManager.Instance._resourcePool[path];
        once.returnObj = effect;
        once.Play();
        return effect.transform;
    }

    /// <summary>挂一个持续 duration 秒的特效（同一特效只挂一个，再挂时从再挂起算），结束时回收并回调</summary>
    public void AddExtraPrefab(string path, Vector3 localPos, float angle, float duration, Transform parent = null, Action onEnd = null)
    {
        // One instance per path is kept in _ExtraPrefab and reused while it exists. Each call
        // bumps a per-path counter and starts a timer that carries that number. Only the timer
        // whose number is still current returns the object, so adding the effect again restarts
        // its lifetime. For example, adding at 0 s and again at 1 s with duration 2: at 2 s the
        // first timer sees 1 ≠ 2 and leaves the effect, and the second returns it at 3 s.
        if (_ExtraPrefab == null)
            _ExtraPrefab = new Dictionary<string, GameObject>();
        GameObject go;
        if (!_ExtraPrefab.TryGetValue(path, out go) || go == null)
        {
            go = PoolManager.Instance.BorrowResource(path);
            if (go == null)
                return;
            _ExtraPrefab[path] = go;
        }
        go.transform.parent = parent != null ? parent : transform;
        go.transform.localPosition = localPos;
        go.transform.localEulerAngles = new Vector3(0, 0, angle);
        go.SetActive(true);
        int request;
        // TryGetValue leaves request at 0 for a new path, so the first call stores 1.
        _extraPrefabRequest.TryGetValue(path, out request);
        _extraPrefabRequest[path] = ++request;
        StartCoroutine(RemoveExtraPrefab(path, go, duration, onEnd, request));
    }

    IEnumerator RemoveExtraPrefab(string path, GameObject go, float duration, Action onEnd, int request)
    {
        yield return new WaitForSeconds(duration);
        GameObject now;
        // onEnd runs for every timer, including timers that no longer own the object.
        if (_ExtraPrefab.TryGetValue(path, out now) && now == go && _extraPrefabRequest[path] == request)
        {
            _ExtraPrefab.Remove(path);
            PoolManager.Instance.ReturnResource(path, go);
        }
        if (onEnd != null)
            onEnd();
    }

    /// <summary>受伤时身体闪一下颜色</summary>
    public IEnumerator TintParts(List<SpriteRenderer> parts, Color color, float time)
    {
        // Sets white after time seconds rather than each part's earlier colour. It must be started
        // as a coroutine to wait.
        foreach (SpriteRenderer part in parts)
            part.color = color;
        yield return new WaitForSeconds(time);
        foreach (SpriteRenderer part in parts)
            part.color = Color.white;
    }
    #endregion
}
