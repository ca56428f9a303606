/*
 * A pooled gem pickup. The gem is credited once, through Collect, either when the hero picks it up
 * or when it is pulled toward a point at the end of the level. A pickup also plays a sound and
 * schedules MyDestroy after the fade time.
 */
using UnityEngine;

/// <summary>
/// 钻石：捡到即得到
/// </summary>
public class Loot_Gem : Loot
{
    //消失动画的时长
    const float DyingTime = 0.3f;
    bool _collected;

    public override void Init(GameObjectPool pool)
    {
        base.Init(pool);
        // Cancels any MyDestroy still pending from this object's previous use in the pool.
        CancelInvoke();
        _collected = false;
    }

    protected override void PickUp()
    {
        base.PickUp();
        Collect();
        AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
        Invoke("MyDestroy", DyingTime);
    }

    void Collect()
    {
        // This guard makes a gem pulled by GemInScreen and then picked up count only once.
        if (_collected)
            return;
        _collected = true;
        Util.GetItem(Item_Type.Gem, 0, (int)value, false);
    }

    /// <summary>关卡结束时屏幕上的钻石都飞向 pos</summary>
    public void GemInScreen(Vector3 pos, float speed)
    {
        if (_dying)
            return;
        Collect();
        HeroIsTarget = false;
        targetPos = pos;
        // An infinite attach distance makes the gem head to targetPos from anywhere on screen.
        attachDistance = float.MaxValue;
        attachSpeed = speed;
    }
}
