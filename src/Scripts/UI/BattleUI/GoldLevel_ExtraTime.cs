/*
 * Every frame, shows the gold objective's remaining time and the bonus seconds earned so far; it
 * does nothing unless the scene's main objective is a gold one.
 */
using UnityEngine;

/// <summary>
/// 金币关：剩余时间和打掉一段血后加的时间
/// </summary>
public class GoldLevel_ExtraTime : MonoBehaviour
{
    public UILabel timeLeft;
    public UILabel extraTime;

    void Update()
    {
        BattleScene scene = BattleScene.Instance;
        QuestObjective_Gold gold = scene != null && scene.quest != null ? scene.quest.objectives as QuestObjective_Gold : null;
        if (gold == null)
            return;
        timeLeft.text = Mathf.Max(0, (int)gold.TimeLeft).ToString();
        // Blank until the first bonus; for example, extraTime 20 shows +20.
        extraTime.text = gold.extraTime > 0 ? "+" + (int)gold.extraTime : string.Empty;
    }
}
