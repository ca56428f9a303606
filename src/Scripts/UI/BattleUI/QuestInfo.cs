/*
 * Each frame, copies the main objective's Info text into the label, skipping frames that lack a
 * scene, quest or objective.
 */
using UnityEngine;

/// <summary>
/// 战斗界面上的任务进度（逃脱距离和剩余时间、生存波数和护盾、Boss 击杀、金币、无尽层数）
/// </summary>
public class QuestInfo : MonoBehaviour
{
    public UILabel info;

    void Update()
    {
        BattleScene scene = BattleScene.Instance;
        if (scene == null || scene.quest == null || scene.quest.objectives == null)
            return;
        info.text = scene.quest.objectives.Info();
    }
}
