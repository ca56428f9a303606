/*
 * Tracks an endless run. Init sets the last floor from the selected floor and the target text, and
 * kill broadcasts add score by enemy type. NextStage and StageCleared, called by the endless stage
 * objective, advance the floor, restart its timer and save per-floor and best records. When the
 * battle completes, Update saves the run once: it spends an attempt and, on a new best score,
 * stores the score with the hero and weapon ids and clears ServerLogic's serviceUpdateRankData.
 */
using UnityEngine;

/// <summary>
/// 无尽：从选的层起一层层往下打（每层是一个基础关），每层限时 oneLevelTime 秒，超时毒气涌上来；打完 target 层结束。杀怪得分
/// </summary>
public class QuestObjective_EndLess : QuestObjective
{
    //每层杀一只普通怪、精英、Boss 的得分
    public const int ScoreZombie = 10;
    public const int ScoreElite = 50;
    public const int ScoreBoss = 200;

    //当前在打的层（开打前为选的层 - 1）
    public int currStage;
    public int score;
    public float oneLevelTime;
    public int numChangeFlag;
    //本次打完这一层结束
    public int maxStage;
    //本层开始的时间
    public float stageStartTime;
    bool recorded;

    public override void Init(string target, float param)
    {
        base.Init(target, param);
        int[] targets = Util.GetIntArrayFromString(target, ',');
        // Example: starting from floor 5 with a last target number of 10 gives maxStage 5 - 1 + 10
        // = 14.
        maxStage = EndlessQuestUIControler.currSelectCeng - 1 + targets[targets.Length - 1];
        oneLevelTime = param;
        currStage = 0;
        score = 0;
        numChangeFlag = 0;
    }

    void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnCharacterDie);
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnCharacterDie);
    }

    void OnCharacterDie(Character character)
    {
        if (!(character is Zombie))
            return;
        // Boss deaths give 200, elites 50 and any other Zombie 10; deaths of non-Zombies add
        // nothing.
        score += character.type == (int)CharacterType.BossZombie ? ScoreBoss : (character.type == (int)CharacterType.EliteZombie ? ScoreElite : ScoreZombie);
    }

    /// <summary>进入下一层，重新计时</summary>
    public void NextStage()
    {
        currStage++;
        // Restores the full per-floor time from the parameter stored by Init.
        oneLevelTime = questParam;
        // TimeLeft counts from this moment; for example, a floor started at 120 s with 60 s
        // allowed runs out at 180 s.
        stageStartTime = BattleScene.Instance.PlayTime;
    }

    /// <summary>打完本层：记下到本层的分数（从下一层开打时用）和最高层数；打完 maxStage 层结束</summary>
    public void StageCleared()
    {
        // The key is the EndlessScore name with the floor number appended; only a higher score
        // replaces the stored one.
        string key = Pref_Key.EndlessScore.ToString() + currStage;
        GameRunningData.SaveData(key, Mathf.Max(score, GameRunningData.LoadData(key, 0)));
        if (currStage > GameRunningData.LoadData(Pref_Key.EndlessLevel.ToString(), 0))
            GameRunningData.SaveData(Pref_Key.EndlessLevel.ToString(), currStage);
        // Reaching maxStage finishes the main objective, which broadcasts QUEST_FINISH.
        if (currStage >= maxStage)
            isFinished = true;
    }

    protected override void Update()
    {
        base.Update();
        // recorded limits SaveRecord to one call, even though isComplete stays true on later
        // frames.
        if (!recorded && BattleScene.Instance.isComplete)
            SaveRecord();
    }

    /// <summary>一次无尽结束：用掉今天的次数；最高分和出战的英雄、武器记下，下次打开排行榜时上传</summary>
    void SaveRecord()
    {
        recorded = true;
        // Runs before the best-score check, so the attempt is used up even when no record is
        // saved.
        GameRunningData.SaveTJLTypeCountData((int)FreeType.EndlessRestart, -1);
        if (score <= GameRunningData.LoadData(Pref_Key.EndlessScore.ToString(), 0))
            return;
        GameRunningData.SaveData(Pref_Key.EndlessScore.ToString(), score);
        BattleHeroData hero = GameRunningData.Instance.BattleHero;
        // Example: hero 3 with weapons 11 and 12 stores "3,11,12"; empty weapon slots are skipped.
        string other = hero.HeroId.ToString();
        foreach (BattleWeapon weapon in hero.Weapons)
            if (weapon != null)
                other += "," + weapon.WeaponId;
        GameRunningData.SaveData(Pref_Key.EndlessOther.ToString(), other);
        ServerLogic.Instance.serviceUpdateRankData = null;
    }

    /// <summary>本层剩余时间</summary>
    public float TimeLeft
    {
        // Can go negative; Info clamps the shown value at 0.
        get { return stageStartTime + oneLevelTime - questTime; }
    }

    public override string Info()
    {
        return string.Format("{0} {1} {2}s", currStage, score, Mathf.Max(0, (int)TimeLeft));
    }
}
