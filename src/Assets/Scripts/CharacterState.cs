/*
 * Defines the per-character state objects and the trigger checks that pick the next state.
 * CharacterState.Create builds a new state for an id and wires it to its Character: zombie ids map
 * to the classes below, and any other id goes to HeroStates. StateTrigger.Check evaluates one
 * trigger and returns a state id or 0, sending zombies to CheckZombie and heroes to HeroStates. A
 * state runs Enter, then Update each frame while its time counter advances, then Exit; the timed
 * states set isFinished when their last phase ends.
 */
using UnityEngine;

/// <summary>
/// 角色状态机的一个状态。角色数据表的 StateId 列出它有哪些状态，StateTriggers 列出按顺序检查的触发器；
/// 英雄的技能、翻滚、击退等状态由 ChangeState(HeroState) 直接进入。
/// </summary>
public class CharacterState
{
    //僵尸状态（CharacterData.StateId）
    public const int ZOMBIE_IDLE = 1;
    public const int ZOMBIE_RUN = 2;
    public const int ZOMBIE_RUNFAST = 3;
    public const int ZOMBIE_ATTACK = 4;
    public const int ZOMBIE_DEATH = 5;
    public const int ZOMBIE_FLINCH = 9;
    public const int ZOMBIE_BULLET = 13;

    //英雄状态：手动操作；自动战斗的寻敌、追击、射击、近战
    public const int HERO_CONTROL = 2001;
    public const int HERO_AUTO_SEEK = 2013;
    public const int HERO_AUTO_CHASE = 2014;
    public const int HERO_AUTO_SHOOT = 2016;
    public const int HERO_AUTO_MELEE = 2019;
    //大招
    public const int HERO_UNIQUE_SKILL = 2020;

    public int stateID;
    public Character character;
    //状态做完了：触发器可以换到别的状态（或重新进入本状态）
    public bool isFinished;
    //状态没做完也可以被触发器换掉（走、站）
    public bool interruptible;
    /// <summary>
    /// Seconds since the last Enter, summed from Time.deltaTime, so it slows and stops with
    /// Time.timeScale; subclasses call base.Update before reading it.
    /// </summary>
    protected float time;

    public virtual void Enter()
    {
        time = 0;
        isFinished = false;
    }

    public virtual void ReEnter()
    {
        // Exit runs first so an override such as ZombieAttackState's can close its collider before
        // Enter restarts the phases from time 0.
        Exit();
        Enter();
    }

    public virtual void Update()
    {
        time += Time.deltaTime;
    }

    public virtual void Exit()
    {
    }

    /// <summary>
    /// A character without an animator skips the clip, but the state logic still runs.
    /// </summary>
    protected void Play(string anim)
    {
        if (character.animator != null)
            character.animator.Play(anim);
    }

    public static CharacterState Create(Character character, int stateID)
    {
        CharacterState state = null;
        // Each call returns a new instance, so fields like time and striking are never shared
        // between characters.
        switch (stateID)
        {
            case ZOMBIE_IDLE: state = new ZombieIdleState(); break;
            case ZOMBIE_RUN: state = new ZombieRunState(); break;
            // Fast run is the same class at double speed; Enter picks the RunFast clip because
            // speedScale is above 1.
            case ZOMBIE_RUNFAST: state = new ZombieRunState { speedScale = 2 }; break;
            case ZOMBIE_ATTACK: state = new ZombieAttackState(); break;
            case ZOMBIE_DEATH: state = new ZombieDeathState(); break;
            case ZOMBIE_FLINCH: state = new ZombieFlinchState(); break;
            case ZOMBIE_BULLET: state = new ZombieBulletState(); break;
            default: state = HeroStates.Create(stateID); break;
        }
        // Unknown ids are logged with the character's name and return null.
        if (state == null)
        {
            Debug.LogError("Unknown state " + stateID + " of " + character.name);
            return null;
        }
        // A state that set its own stateID keeps it; otherwise it takes the requested id, so a
        // ZombieRunState made for id 3 gets stateID 3.
        if (state.stateID == 0)
            state.stateID = stateID;
        state.character = character;
        return state;
    }
}

/// <summary>
/// 触发器：条件成立时返回要进入的状态ID（0 为不成立）
/// </summary>
public static class StateTrigger
{
    //僵尸（CharacterData.StateTriggers）
    public const int IDLE = 1;
    public const int CLOSEATTACK = 3;
    public const int RUN = 7;
    public const int RUNFAST = 8;
    public const int ZOMBIEDEATH = 9;
    public const int ZOMBIEFLINCH = 11;
    public const int BULLET = 12;

    //英雄
    public const int HERO_BACK_TO_CONTROL = 1000001;
    public const int HERO_NO_TARGET = 1000035;
    public const int HERO_TARGET_CLOSE = 1000037;
    public const int HERO_TARGET_IN_RANGE = 1000030;
    public const int HERO_NO_AMMO_CLOSE_IN = 1000039;
    public const int HERO_TARGET_FAR = 1000031;
    public const int HERO_RELOADING = 1000040;

    //僵尸远程攻击距离
    public const float BulletRange = 6f;
    //僵尸快跑的距离
    public const float RunFastDistance = 3f;

    /// <summary>
    /// Zombie is tested before Hero; a character that is neither gets 0, meaning the trigger did
    /// not fire.
    /// </summary>
    public static int Check(Character c, int triggerId)
    {
        if (c is Zombie)
            return CheckZombie(c as Zombie, triggerId);
        if (c is Hero)
            return HeroStates.CheckTrigger(c as Hero, triggerId);
        return 0;
    }

    static int CheckZombie(Zombie z, int triggerId)
    {
        Vector3 goal;
        bool hasGoal = z.GetGoal(out goal);
        Vector3 delta = goal - z.transform.position;
        switch (triggerId)
        {
            case IDLE:
                // IDLE and RUN are opposites: exactly one of them fires for any given goal result.
                return hasGoal ? 0 : CharacterState.ZOMBIE_IDLE;
            case CLOSEATTACK:
                return z.target != null && z.InAttackRange(z.target) ? CharacterState.ZOMBIE_ATTACK : 0;
            case RUN:
                return hasGoal ? CharacterState.ZOMBIE_RUN : 0;
            case RUNFAST:
                // Only horizontal distance counts, and the test is strict: a goal 4 units away in
                // x fires, but exactly 3 units does not.
                return hasGoal && Mathf.Abs(delta.x) > RunFastDistance ? CharacterState.ZOMBIE_RUNFAST : 0;
            case ZOMBIEDEATH:
                return z.Dying ? CharacterState.ZOMBIE_DEATH : 0;
            case BULLET:
                // For example, dx 5 and dy 0.2 fire; dx 6 still fires because that test is
                // inclusive, but dy 0.3 does not because that one is strict.
                return z.target != null && z.CanShoot() && Mathf.Abs(delta.x) <= BulletRange && Mathf.Abs(delta.y) < 0.3f ? CharacterState.ZOMBIE_BULLET : 0;
        }
        return 0;
    }
}

/// <summary>站着</summary>
public class ZombieIdleState : CharacterState
{
    public override void Enter()
    {
        base.Enter();
        // Idle and Run are the only states here that set interruptible; the timed states leave it
        // at its default false on each new instance.
        interruptible = true;
        Play("Idle");
    }
}

/// <summary>走向目标（或幸存关的光幕）到攻击距离，快跑为两倍速度</summary>
public class ZombieRunState : CharacterState
{
    public float speedScale = 1;

    public override void Enter()
    {
        base.Enter();
        interruptible = true;
        Play(speedScale > 1 ? "RunFast" : "Run");
    }

    public override void Update()
    {
        base.Update();
        Zombie z = character as Zombie;
        Vector3 goal;
        // Static-mode zombies never move in this state; without a goal the frame is skipped,
        // including UpdateFlipping.
        if (z.attackMode == ZombieAttackMode.Static || !z.GetGoal(out goal))
            return;
        z.UpdateFlipping(goal - z.transform.position);
        if (z.target != null)
        {
            //站到目标身前攻击距离处（太近时退开）
            float side = z.transform.position.x != goal.x ? Mathf.Sign(z.transform.position.x - goal.x) : (z.Flipped ? 1 : -1);
            // With reach 1.5 the stop point becomes 2 + 1.2 = 3.2; a zombie standing at 2.5 then
            // gets delta +0.7 and steps back out.
            goal.x += side * z.AttackReach(z.target) * 0.8f;
        }
        Vector3 delta = goal - z.transform.position;
        // Depth is dropped so the distance check and Move see only x and y.
        delta.z = 0;
        // Within 0.05 units no Move is issued, so the zombie rests at the spot.
        if (delta.magnitude > 0.05f)
            z.Move(delta, z.moveSpeed * speedScale);
    }
}

/// <summary>攻击：抬手、打开攻击框、收招</summary>
public class ZombieAttackState : CharacterState
{
    /// <summary>
    /// Timeline from Enter: the collider opens at 0.4 s, closes at 0.55 s, and the state finishes
    /// at 1.15 s.
    /// </summary>
    const float Windup = 0.4f;
    const float Strike = 0.15f;
    const float Recover = 0.6f;
    bool striking;

    public override void Enter()
    {
        base.Enter();
        striking = false;
        Zombie z = character as Zombie;
        // Facing is set once on entry and not updated during the swing.
        if (z.target != null)
            z.UpdateFlipping(z.target.transform.position - z.transform.position);
        Play("Attack");
    }

    public override void Update()
    {
        base.Update();
        Zombie z = character as Zombie;
        if (!striking && time >= Windup)
        {
            striking = true;
            z.SetAttackCollider(true);
            // The 0.1 s interval lets the same sound path play at most once per 0.1 s, even when
            // several zombies strike together.
            AudioManager.PlaySound(z.attackSound, 0.1f);
        }
        else if (striking && time >= Windup + Strike)
        {
            // striking is only reset in Enter, so the collider cannot reopen within one swing.
            z.SetAttackCollider(false);
        }
        if (time >= Windup + Strike + Recover)
            isFinished = true;
    }

    /// <summary>
    /// Closes the collider when the state is left mid-strike; base.Exit is empty, so not calling it
    /// changes nothing.
    /// </summary>
    public override void Exit()
    {
        (character as Zombie).SetAttackCollider(false);
    }
}

public class ZombieDeathState : CharacterState
{
    public override void Enter()
    {
        base.Enter();
        // isFinished stays false here, so by that field's rule this state never completes on its
        // own.
        Play("Die");
    }
}

/// <summary>受击硬直</summary>
public class ZombieFlinchState : CharacterState
{
    /// <summary>
    /// Plays for 0.3 s and then sets isFinished; re-entering restarts the count through Enter.
    /// </summary>
    const float Duration = 0.3f;

    public override void Enter()
    {
        base.Enter();
        Play("Flinch");
    }

    public override void Update()
    {
        base.Update();
        if (time >= Duration)
            isFinished = true;
    }
}

/// <summary>远程：抬手后向目标吐出一颗子弹</summary>
public class ZombieBulletState : CharacterState
{
    const float Windup = 0.5f;
    const float Recover = 0.8f;
    bool fired;

    public override void Enter()
    {
        base.Enter();
        fired = false;
        Zombie z = character as Zombie;
        if (z.target != null)
            z.UpdateFlipping(z.target.transform.position - z.transform.position);
        Play("Shoot");
    }

    public override void Update()
    {
        base.Update();
        // fired stops a second shot, because Update keeps running after 0.5 s until the finish at
        // 1.3 s.
        if (!fired && time >= Windup)
        {
            fired = true;
            (character as Zombie).Shoot();
        }
        if (time >= Windup + Recover)
            isFinished = true;
    }
}
