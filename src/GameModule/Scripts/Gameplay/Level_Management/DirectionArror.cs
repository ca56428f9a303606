/*
 * Marks where the hero should go. Every frame it checks the hero's x position, and once the hero
 * reaches it, it returns itself to its pool or destroys itself.
 */
using UnityEngine;

/// <summary>
/// 方向箭头：提示英雄往这边走，英雄走到箭头处后消失
/// </summary>
public class DirectionArror : MonoBehaviour
{
    public int id;
    GameObjectPool _pool;

    public void Init(GameObjectPool pool)
    {
        _pool = pool;
    }

    void Update()
    {
        Character hero = BattleScene.Instance.hero;
        // The arrow stays while the hero is left of it or there is no hero.
        if (hero == null || hero.transform.position.x < transform.position.x)
            return;
        if (_pool != null)
            _pool.Return(gameObject);
        else
            Destroy(gameObject);
    }
}
