/*
 * Show stores the bomb count, delay, interval and damage, and calls the battle's revive right
 * away. Update then counts down real frames and drops one bomb each time the countdown reaches
 * zero. After the last bomb, the object returns to its pool or is destroyed.
 */
using UnityEngine;

/// <summary>
/// 复活战机：英雄复活时飞过屏幕，投下 bombCount 颗炸弹，每颗炸到屏幕内所有僵尸
/// </summary>
public class ResurrectionFighter : MonoBehaviour
{
    GameObjectPool _pool;
    int _bombs;
    float _interval;
    float _next;
    float _damage;

    public void Init(GameObjectPool pool)
    {
        _pool = pool;
    }

    /// <summary>英雄复活，delay 秒后每隔 interval 秒投一颗炸弹</summary>
    public void Show(int bombCount, float interval, float delay, float damage)
    {
        _bombs = bombCount;
        _interval = interval;
        _next = delay;
        _damage = damage;
        // The revive happens at Show time, before any bomb falls.
        BattleScene.Instance.Rseurrection();
    }

    void Update()
    {
        // With no bombs left, Update does nothing.
        if (_bombs <= 0)
            return;
        _next -= Time.deltaTime;
        if (_next > 0)
            return;
        // Example: Show(3, 1, 2, d) drops bombs at about 2, 3 and 4 seconds after Show.
        _next = _interval;
        _bombs--;
        AudioManager.PlaySound(AudioManager.Breaking_NormalexplodeSoundFilePath, 0.1f);
        foreach (Character enemy in BattleScene.Instance.GetEnemies())
        {
            // Only zombies that are not dying and are inside the screen take damage and get the
            // explosion hit effect.
            if (enemy is Zombie && !enemy.Dying && Util.IsInScreen(enemy.transform))
            {
                enemy.TakeDamage(_damage);
                enemy.AddHitEffect(PoolManager.ResurrectionBaozhaFilePath, enemy.hitEffectPos);
            }
        }
        // Checked after the damage pass, so the last bomb still hits before the object is
        // recycled.
        if (_bombs <= 0)
        {
            if (_pool != null)
                _pool.Return(gameObject);
            else
                Destroy(gameObject);
        }
    }
}
