/*
 * Finishes when the living hero's local x reaches the extraction point taken from the target text,
 * then shows the plane and calls the scene's Complete with a 2 s delay. Info shows the distance
 * covered and the time left.
 */
using UnityEngine;

/// <summary>
/// 逃脱：在 targetParam 秒内跑到 target 处的撤离点，飞机接走；超时毒气追上来
/// </summary>
public class QuestObjective_Escape : QuestObjective
{
    //撤离点
    public float target;
    //毒气追上来的时间（复活后推迟）
    public float targetParam;
    //剩余时间闪烁的次数
    public int numChangeFlag;

    public override void Init(string target, float param)
    {
        base.Init(target, param);
        int[] targets = Util.GetIntArrayFromString(target, ',');
        this.target = targets[targets.Length - 1];
        targetParam = param;
        numChangeFlag = 0;
    }

    protected override void Check()
    {
        BattleScene scene = BattleScene.Instance;
        // A dying hero can't finish, even past the point.
        if (scene.hero.Dying || scene.hero.transform.localPosition.x < target)
            return;
        isFinished = true;
        //飞机接走
        scene.ShowPlane(target);
        scene.Complete(true, 2f);
    }

    public override string Info()
    {
        // The time shown is targetParam minus questTime, clamped at 0; for example, 90 - 75.4
        // shows 14.
        return string.Format("{0}/{1}m {2}s", Mathf.Max(0, (int)BattleScene.Instance.hero.transform.position.x), (int)target, Mathf.Max(0, (int)(targetParam - questTime)));
    }
}
