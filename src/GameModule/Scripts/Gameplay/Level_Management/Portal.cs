/*
 * Spawns monsters of one Zombie table ID at its own position on a countdown. After count spawns it
 * removes itself, and it pauses while the battle is complete.
 */
using UnityEngine;

/// <summary>
/// 传送门：每隔 interval 秒放出一只怪（ZombieId 的怪），放完 count 只后关闭
/// </summary>
public class Portal : MonoBehaviour
{
    public int id;
    public float interval = 3f;
    public int count = 5;

    GameObjectPool _pool;
    float _next;
    int _spawned;

    public void Init(GameObjectPool pool)
    {
        _pool = pool;
        // The first monster appears one interval after Init. Without Init, _next stays at 0 and
        // the first monster comes on the first frame.
        _next = interval;
        _spawned = 0;
    }

    void Update()
    {
        if (BattleScene.Instance.isComplete)
            return;
        _next -= Time.deltaTime;
        if (_next > 0)
            return;
        // With interval 3 and count 5, monsters appear at about 3, 6, 9, 12 and 15 seconds, and
        // then the portal goes.
        _next = interval;
        ZombieData data = DataManager.Zombies.GetObject(id);
        GameObject go = PoolManager.Instance.BorrowResource(data.PrefabPath);
        BattleScene.Instance.enemiesRoot.AttachChild(go.transform, false);
        go.transform.position = transform.position;
        Zombie zombie = go.GetComponent<Character>() as Zombie;
        zombie.id = id;
        zombie.attackMode = ZombieAttackMode.Attacking;
        zombie.lootUnits = null;
        // The zombie gets the pool for its own prefab path, so it returns there rather than to the
        // portal's pool.
        zombie.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
        _spawned++;
        if (_spawned >= count)
        {
            if (_pool != null)
                _pool.Return(gameObject);
            else
                Destroy(gameObject);
        }
    }
}
