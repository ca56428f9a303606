/*
 * Splits the level into stages, each with a right-hand x limit. Check runs each frame, and once no
 * enabled spawner of the current or an earlier stage remains and no live Zombie is left, NextStage
 * advances currHeroStage, restarts the spawn countdown and broadcasts ON_STAGE_COMPLETE and
 * SHOW_GO. After the last stage, OnAllStagesCleared finishes the objective. The range properties
 * derive how far the hero and the camera may go, with margins of half a screen.
 */
using UnityEngine;

/// <summary>
/// 阶段目标：每个阶段有右边界，本阶段的刷怪点刷完且怪都死了才进入下一阶段（出现 GO），
/// 下一阶段的怪在倒计时后才开始刷
/// </summary>
public class QuestObjective_Stage : QuestObjective
{
    //镜头半宽（正交镜头 3.2 高，16:9）
    public const float HalfScreen = 5.6f;

    public int[] stageTargets;
    public int[] cameraRange;
    public float countDown;
    public bool spawnDelayTimeOut;
    //本关拿到的奖励包（BattleBaoXiang）
    public int lootCount;

    float _delayLeft;

    public float rangeXMin
    {
        // Example: cameraRange[0] of 0 gives 0 - 5.6 + 0.5 = -5.1.
        get { return cameraRange[0] - HalfScreen + 0.5f; }
    }

    /// <summary>整关的右边界</summary>
    public float levelXMax
    {
        // Example: a last camera value of 100 gives 105.1.
        get { return cameraRange[cameraRange.Length - 1] + HalfScreen - 0.5f; }
    }

    /// <summary>英雄能到的右边界：当前阶段的边界</summary>
    public float rangeXMax
    {
        get
        {
            int stage = BattleScene.Instance.currHeroStage;
            // Past the last stage, or when a stage limit lies beyond the level edge, the level
            // edge applies.
            return stage < stageTargets.Length ? Mathf.Min(stageTargets[stage], levelXMax) : levelXMax;
        }
    }

    /// <summary>镜头中心能到的最右处</summary>
    public float cameraXMax
    {
        // Example: rangeXMax 40 gives 34.9. The result never falls left of cameraRange[0], so a
        // short stage can't pull the camera back.
        get { return Mathf.Max(cameraRange[0], rangeXMax - HalfScreen + 0.5f); }
    }

    public void Init(int[] targets, int[] cameraRangeX, float countDown)
    {
        base.Init(string.Empty, 0);
        stageTargets = targets;
        // An empty camera range becomes {0, 0}, so index 0 and the last index stay valid.
        cameraRange = cameraRangeX.Length > 0 ? cameraRangeX : new int[] { 0, 0 };
        this.countDown = countDown;
        spawnDelayTimeOut = false;
        lootCount = 0;
        BattleScene.Instance.currHeroStage = 0;
    }

    protected override void Update()
    {
        // _delayLeft is only set by NextStage, so on the first stage it is 0 and the flag flips on
        // the first frame.
        if (!spawnDelayTimeOut)
        {
            _delayLeft -= Time.deltaTime;
            if (_delayLeft <= 0)
                spawnDelayTimeOut = true;
        }
        base.Update();
    }

    protected override void Check()
    {
        BattleScene scene = BattleScene.Instance;
        // Nothing is left to clear once every stage is done.
        if (scene.currHeroStage >= stageTargets.Length || !StageCleared(scene.currHeroStage))
            return;
        NextStage();
    }

    /// <summary>本阶段的刷怪点都刷完了，场上没有活着的怪</summary>
    protected virtual bool StageCleared(int stage)
    {
        BattleScene scene = BattleScene.Instance;
        foreach (CharacterSpawner spawner in scene.GetComponents<CharacterSpawner>())
        {
            // Spawners of later stages don't block; an enabled one of this or an earlier stage
            // does.
            if (spawner.enabled && spawner.data.StageLevel <= stage)
                return false;
        }
        foreach (Character enemy in scene.GetEnemies())
        {
            if (enemy is Zombie && !enemy.Dying)
                return false;
        }
        return true;
    }

    protected void NextStage()
    {
        BattleScene scene = BattleScene.Instance;
        scene.currHeroStage++;
        spawnDelayTimeOut = false;
        _delayLeft = countDown;
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ON_STAGE_COMPLETE.ToString(), scene.currHeroStage);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.SHOW_GO.ToString());
        // Checked after the increment; for example, with 3 stage limits, clearing stage index 2
        // makes it 3 and ends the stages.
        if (scene.currHeroStage >= stageTargets.Length)
            OnAllStagesCleared();
    }

    protected virtual void OnAllStagesCleared()
    {
        isFinished = true;
    }
}
