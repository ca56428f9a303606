/*
 * In survive quests, each zombie that comes within TouchDistance on x is killed and adds one to
 * the objective's targetParamCount. In other quest types it does nothing.
 */
using UnityEngine;

/// <summary>
/// 生存关的光幕：僵尸撞上来就消耗一点护盾能量（僵尸随之炸掉）
/// </summary>
public class Trap_LightScreen : MonoBehaviour
{
    const float TouchDistance = 0.5f;

    void Update()
    {
        BattleScene scene = BattleScene.Instance;
        QuestObjective_Survive survive = scene != null && scene.quest != null ? scene.quest.objectives as QuestObjective_Survive : null;
        if (survive == null || scene.isComplete)
            return;
        foreach (Character enemy in scene.GetEnemies())
        {
            // The Dying check keeps a zombie from being counted again on the frames before it is
            // removed.
            if (enemy is Zombie && !enemy.Dying && Mathf.Abs(enemy.transform.position.x - transform.position.x) <= TouchDistance)
            {
                survive.targetParamCount++;
                enemy.Die();
            }
        }
    }
}
