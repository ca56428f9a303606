/*
 * Deals damage to the hero at set intervals while the hero stands close to it, and removes itself
 * after its lifetime. Both timers count from Init, and MyDestroy either returns it to its pool or
 * destroys it.
 */
using UnityEngine;

/// <summary>
/// 机关：刷怪点刷出的陷阱。英雄踩上去（同一条线上、相距 range 内）时每隔 interval 秒受到 damage 点伤害，持续 lifeTime 秒后消失
/// </summary>
public class Trap : MonoBehaviour
{
    public int id;
    public float damage = 50f;
    public float range = 0.6f;
    public float interval = 1f;
    public float lifeTime = 10f;

    protected GameObjectPool pool;
    float _time;
    float _nextHit;

    public virtual void Init(GameObjectPool pool)
    {
        this.pool = pool;
        _time = 0;
        _nextHit = 0;
    }

    protected virtual void Update()
    {
        _time += Time.deltaTime;
        // A lifeTime of 0 or less means the trap never expires.
        if (lifeTime > 0 && _time >= lifeTime)
        {
            MyDestroy();
            return;
        }
        Character hero = BattleScene.Instance.hero;
        if (hero == null || hero.Dying || _time < _nextHit)
            return;
        Vector3 delta = hero.transform.position - transform.position;
        // The hero is hit only when it is within range on x and 0.3 on y. Standing on it from the
        // start with interval 1 and lifeTime 10 gives about ten hits.
        if (Mathf.Abs(delta.x) <= range && Mathf.Abs(delta.y) <= 0.3f)
        {
            hero.TakeDamage(damage);
            _nextHit = _time + interval;
        }
    }

    public void MyDestroy()
    {
        if (pool != null)
            pool.Return(gameObject);
        else
            Destroy(gameObject);
    }
}
