/*
 * A pooled gold pickup. Its value goes to the battle's running tally through Collect, at most
 * once, either on pickup or when it is pulled toward a point at level end. A pickup also plays a
 * sound and schedules MyDestroy.
 */
using UnityEngine;

/// <summary>
/// 金币：捡到的金币先记在本关，过关时一起得到
/// </summary>
public class Loot_Gold : Loot
{
    //消失动画的时长
    const float DyingTime = 0.3f;
    bool _collected;

    public override void Init(GameObjectPool pool)
    {
        base.Init(pool);
        CancelInvoke();
        // Resets the once-only flag so a reused coin can be collected again.
        _collected = false;
    }

    protected override void PickUp()
    {
        base.PickUp();
        Collect();
        AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0.1f);
        Invoke("MyDestroy", DyingTime);
    }

    void Collect()
    {
        if (_collected)
            return;
        _collected = true;
        // Gold is recorded in the battle's temporary totals rather than granted immediately.
        BattleScene.Instance.GetLootGoldGemSLBTemp((int)value, 0, 0);
    }

    /// <summary>关卡结束时屏幕上的金币都飞向 pos</summary>
    public void GoldInScreen(Vector3 pos, float speed)
    {
        if (_dying)
            return;
        // Collecting before the flight credits the coin even if it is never touched.
        Collect();
        HeroIsTarget = false;
        targetPos = pos;
        attachDistance = float.MaxValue;
        attachSpeed = speed;
    }
}
