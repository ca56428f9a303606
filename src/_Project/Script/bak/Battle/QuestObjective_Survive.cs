/*
 * Finishes once the stage count reaches the wave count from the target text. When the shield
 * energy lost reaches the param amount, it marks the run failed and kills the hero. The failure
 * check comes first, so a broken shield fails even on the frame the last wave clears, and a param
 * of 0 fails at the first check.
 */
using UnityEngine;

/// <summary>
/// 生存：挡住 target 波敌人（阶段），僵尸撞上光幕会消耗护盾能量，能量 targetParam 用完即失败
/// </summary>
public class QuestObjective_Survive : QuestObjective
{
    //护盾能量
    public int targetParam;
    //被撞掉的能量
    public int targetParamCount;
    public int waves;

    public override void Init(string target, float param)
    {
        base.Init(target, param);
        int[] targets = Util.GetIntArrayFromString(target, ',');
        waves = targets[targets.Length - 1];
        targetParam = (int)param;
        targetParamCount = 0;
    }

    protected override void Check()
    {
        BattleScene scene = BattleScene.Instance;
        if (targetParamCount >= targetParam)
        {
            //护盾被打破，不能复活
            isFailed = true;
            if (!scene.hero.Dying)
                scene.hero.Die();
            return;
        }
        if (scene.currHeroStage >= waves)
            isFinished = true;
    }

    public override string Info()
    {
        // Example: wave 2 of 5 with 30 of 100 energy lost shows "2/5 70/100".
        return string.Format("{0}/{1} {2}/{3}", Mathf.Min(BattleScene.Instance.currHeroStage, waves), waves, targetParam - targetParamCount, targetParam);
    }
}
