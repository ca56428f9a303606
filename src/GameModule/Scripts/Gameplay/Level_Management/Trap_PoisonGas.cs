/*
 * Hurts the hero once per second of play time while the gas is active. IsActive depends on the
 * escape or endless objective and on a clear window set by IntervalDisappear.
 */
using UnityEngine;

/// <summary>
/// 毒气：逃脱关超时（无尽关一层超时）后涌上来，每秒掉英雄两成血；复活后散开 disappearTime 秒
/// </summary>
public class Trap_PoisonGas : MonoBehaviour
{
    public static float disappearTime = 10f;
    //每秒伤害占最大血量的比例
    const float DamageScale = 0.2f;

    float _clearUntil;
    float _nextHit;

    /// <summary>毒气散开一段时间</summary>
    public void IntervalDisappear()
    {
        // disappearTime is static, so changing it affects every gas instance.
        _clearUntil = BattleScene.Instance.PlayTime + disappearTime;
    }

    public bool IsActive
    {
        get
        {
            BattleScene scene = BattleScene.Instance;
            // _clearUntil starts at 0, so the gas is not held back until IntervalDisappear has
            // been called.
            if (scene == null || scene.quest == null || scene.isComplete || scene.PlayTime < _clearUntil)
                return false;
            QuestObjective_Escape escape = scene.quest.objectives as QuestObjective_Escape;
            if (escape != null)
                return !escape.isFinished && scene.PlayTime >= escape.targetParam;
            QuestObjective_EndLess endless = scene.quest.objectives as QuestObjective_EndLess;
            return endless != null && !endless.isFinished && endless.TimeLeft <= 0;
        }
    }

    void Update()
    {
        BattleScene scene = BattleScene.Instance;
        if (!IsActive || scene.hero == null || scene.hero.Dying || scene.PlayTime < _nextHit)
            return;
        _nextHit = scene.PlayTime + 1;
        // With lifeMax 1000, each hit passes 200 to TakeDamage, once per second of play time.
        scene.hero.TakeDamage(scene.hero.lifeMax * DamageScale);
    }
}
