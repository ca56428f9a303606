/*
 * Counts a loot pickup in battle. Init stores the pool and raises the stage's lootCount up to a
 * cap of 2, then activates the lootRewardBag child with that number; past two, child "2" is
 * activated again. OnMyDestroy returns parentRoot to the pool, or destroys it when no pool was
 * given.
 */
using UnityEngine;

public class BattleBaoXiang : MonoBehaviour
{
    public GameObject parentRoot;

    GameObjectPool pool;

    public virtual void Init(GameObjectPool _pool)
    {
        pool = _pool;

        GetBaoxiang();
    }

    void GetBaoxiang()
    {
        if (BattleScene.Instance.quest.objectives_stage.lootCount < 2)
        {
            BattleScene.Instance.quest.objectives_stage.lootCount++;
        }

		int lootCount = BattleScene.Instance.quest.objectives_stage.lootCount;
        BattleUIController.Instance.lootRewardBag.FindChild(lootCount.ToString()).gameObject.SetActive(true);
    }

    public virtual void OnMyDestroy()
    {
        if (pool != null)
        {
            pool.Return(parentRoot);
        }
        else
        {
            Destroy(parentRoot);
        }
    }
}
