/*
 * A pooled weapon pickup. On pickup it equips weaponId for the current battle, plays a sound and
 * schedules MyDestroy after the fade time.
 */
using UnityEngine;

/// <summary>
/// 武器：捡到后本关装备上这把武器
/// </summary>
public class Loot_Weapon : Loot
{
    //消失动画的时长
    const float DyingTime = 0.3f;
    public int weaponId;

    public override void Init(GameObjectPool pool)
    {
        base.Init(pool);
        // Cancels a MyDestroy still pending from this object's previous use in the pool.
        CancelInvoke();
    }

    protected override void PickUp()
    {
        base.PickUp();
        WeaponControler.Instance.EquipWeqaponInBattle(weaponId);
        AudioManager.PlaySound(AudioManager.ChangeWeaponFilePath, 0.1f);
        Invoke("MyDestroy", DyingTime);
    }
}
