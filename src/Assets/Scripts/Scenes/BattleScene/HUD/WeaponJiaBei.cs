/*
 * Counts zombie deaths reported by the CHARACTER_DIE broadcast while this HUD element is enabled,
 * and shows progress toward each batch of 50. Every 50th kill broadcasts a weapon-button refresh
 * for buttons 1 and 2 and spawns a pooled effect under the UI root. The listener is added on
 * enable and removed on disable, so kills made while disabled are not counted.
 */
using UnityEngine;

public class WeaponJiaBei : MonoBehaviour
{
    public UILabel zombieCount;
    public int KillNumber = 0;

    void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnKillZombie);
        // Shows only the progress within the current batch, so 73 kills appear as "23/50".
        zombieCount.text = (KillNumber % 50).ToString() + "/50";
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnKillZombie);
    }

    void OnKillZombie(Character zombie)
    {
        // Deaths of non-zombie characters arrive on the same message and are ignored.
        if (zombie.IsZombie())
        {
            KillNumber++;
            zombieCount.text = (KillNumber % 50).ToString() + "/50";

            // At the 50th kill the label reads "0/50" and the reward fires.
            if ((KillNumber % 50) == 0)
            {
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), 1);
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), 2);

                GameObject _root = PoolManager.Instance.BorrowResource(PoolManager.GJJBFilePath);
                // Gives the spawned effect the pool it was borrowed from.
                _root.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[PoolManager.GJJBFilePath];
                _root.transform.parent = BattleUIController.Instance.uiCamera.transform.parent;
                // Setting transform.parent keeps the world scale, so the local scale is reset
                // after reparenting.
                _root.transform.localScale = Vector3.one;
            }
        }
    }
}
