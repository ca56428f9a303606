/*
 * Runs the stage logic floor by floor. StartFloor runs on the first Check with no floor loaded,
 * and again after each floor's stages are cleared, as long as the endless objective is not
 * finished. It advances the endless floor, replaces every spawner with those of the matching base
 * level, resets the stage index and moves the hero to the start.
 */
using UnityEngine;

/// <summary>
/// 无尽的阶段目标：每层用无尽表的一个基础关刷怪，伤害按该层的系数；一层的阶段都清完后进入下一层
/// </summary>
public class QuestObjective_StageForEndless : QuestObjective_Stage
{
    public int baselevel;
    public EndlessLevelData levelData;

    protected override void Check()
    {
        if (levelData == null)
            StartFloor();
        base.Check();
    }

    protected override void OnAllStagesCleared()
    {
        QuestObjective_EndLess endless = BattleScene.Instance.quest.objectives as QuestObjective_EndLess;
        endless.StageCleared();
        if (!endless.isFinished)
            StartFloor();
    }

    /// <summary>下一层：基础关的刷怪点，英雄回到起点，显示层数</summary>
    void StartFloor()
    {
        BattleScene scene = BattleScene.Instance;
        QuestObjective_EndLess endless = scene.quest.objectives as QuestObjective_EndLess;
        int floors = DataManager.EndlessLevels.Objects.Count;
        endless.NextStage();
        // Floors cycle through the table; for example, with 10 base levels, floor 13 uses base
        // level 3.
        baselevel = (endless.currStage - 1) % floors + 1;
        levelData = DataManager.EndlessLevels.GetObject(baselevel);
        scene.currHeroStage = 0;
        spawnDelayTimeOut = false;
        foreach (CharacterSpawner old in scene.GetComponents<CharacterSpawner>())
            Destroy(old);
        foreach (LevelSpawnerData data in DataManager.GetLevelSpawners(baselevel).Objects)
        {
            // Spawner rows with NormalOrHard 2 are skipped.
            if (data.NormalOrHard == 2)
                continue;
            CharacterSpawner spawner = scene.gameObject.AddComponent<CharacterSpawner>();
            spawner.parent = scene.enemiesRoot;
            spawner.data = data;
        }
        // Uses the scene's level start x, not the base level's.
        scene.hero.transform.position = new Vector3(scene.levelData.StartX, -.5f, 0);
        Ceng.ShowCeng(false);
    }

    public override string Info()
    {
        return levelData != null ? levelData.BaseLevelName : string.Empty;
    }
}
