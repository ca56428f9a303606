/*
 * Each frame, drains the slider as play time nears the level's ScoreCombo target; for example, 30
 * s of 60 gives 0.5. A target of zero is skipped, which avoids dividing by it.
 */
using UnityEngine;

/// <summary>
/// 评分条：三星的用时目标还剩多少
/// </summary>
public class ScoreCount : MonoBehaviour
{
    public UISlider slider;

    void Update()
    {
        BattleScene scene = BattleScene.Instance;
        if (scene == null || scene.levelData == null || scene.levelData.ScoreCombo <= 0)
            return;
        slider.value = 1 - scene.PlayTime / scene.levelData.ScoreCombo;
    }
}
