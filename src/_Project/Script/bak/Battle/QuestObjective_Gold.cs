/*
 * Each frame, scans the enemies for Zombies with the boss id, keeps the largest life lost as the
 * score, and grants StageExtraTime for each third of life crossed. It finishes when a matching
 * boss is dying or time runs out. Gold is half the score, rounded down.
 */
using UnityEngine;

/// <summary>
/// 金币关：在限定时间内打金币 Boss（ID 为 param），打掉的血为得分；每打掉三分之一血进一个阶段并加时
/// </summary>
public class QuestObjective_Gold : QuestObjective
{
    //每阶段加的时间
    public const float StageExtraTime = 10f;
    //每点得分换的金币
    public const float GoldRate = 0.5f;

    public float scoreCount;
    //1~3 为血量阶段（结算的 B/A/S）
    public int bossLifeStage = 1;
    public bool bossKilled;
    public float timeLimit;
    public float extraTime;
    public int bossId;

    public override void Init(string target, float param)
    {
        base.Init(target, param);
        int[] targets = Util.GetIntArrayFromString(target, ',');
        // The time limit is the last number of the target text; param is the boss id.
        timeLimit = targets[targets.Length - 1];
        bossId = (int)param;
        scoreCount = 0;
        bossLifeStage = 1;
        bossKilled = false;
        extraTime = 0;
    }

    public int GoldByScore()
    {
        // Example: 245 damage gives 122 gold.
        return (int)(scoreCount * GoldRate);
    }

    public float TimeLeft
    {
        get { return timeLimit + extraTime - questTime; }
    }

    protected override void Check()
    {
        foreach (Character enemy in BattleScene.Instance.GetEnemies())
        {
            if (!(enemy is Zombie) || enemy.id != bossId)
                continue;
            scoreCount = Mathf.Max(scoreCount, enemy.lifeMax - enemy.life);
            // Example: with lifeMax 900, life above 600 is stage 1, above 300 is stage 2, anything
            // else is stage 3.
            int stage = enemy.life > enemy.lifeMax * 2 / 3 ? 1 : (enemy.life > enemy.lifeMax / 3 ? 2 : 3);
            // Once any matching boss is dying, bossKilled stays true.
            bossKilled |= enemy.Dying;
            if (stage > bossLifeStage)
            {
                // Skipped stages are each paid for; for example, one hit from stage 1 to 3 adds 20
                // s.
                extraTime += StageExtraTime * (stage - bossLifeStage);
                bossLifeStage = stage;
            }
        }
        // Also finishes on timeout; bossKilled tells the two outcomes apart.
        if (bossKilled || TimeLeft <= 0)
            isFinished = true;
    }

    public override string Info()
    {
        return string.Format("{0} {1}s", GoldByScore(), Mathf.Max(0, (int)TimeLeft));
    }
}
