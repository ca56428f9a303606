using UnityEngine;

/// <summary>
/// 无尽：一层层往下打（每层是一个基础关），每层限时 oneLevelTime 秒，超时毒气涌上来；打完 target 层结束。杀怪得分
/// </summary>
public class QuestObjective_EndLess : QuestObjective
{
    //每层杀一只普通怪、精英、Boss 的得分
    public const int ScoreZombie = 10;
    public const int ScoreElite = 50;
    public const int ScoreBoss = 200;

    public int currStage;
    public int score;
    public float oneLevelTime;
    public int numChangeFlag;
    public int maxStage;
    //本层开始的时间
    public float stageStartTime;

    public override void Init(string target, float param)
    {
        base.Init(target, param);
        int[] targets = Util.GetIntArrayFromString(target, ',');
        maxStage = targets[targets.Length - 1];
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
        score += character.type == (int)CharacterType.BossZombie ? ScoreBoss : (character.type == (int)CharacterType.EliteZombie ? ScoreElite : ScoreZombie);
    }

    /// <summary>进入下一层，重新计时</summary>
    public void NextStage()
    {
        currStage++;
        oneLevelTime = questParam;
        stageStartTime = BattleScene.Instance.PlayTime;
        if (currStage >= maxStage)
            isFinished = true;
    }

    /// <summary>本层剩余时间</summary>
    public float TimeLeft
    {
        get { return stageStartTime + oneLevelTime - questTime; }
    }

    public override string Info()
    {
        return string.Format("{0} {1} {2}s", currStage, score, Mathf.Max(0, (int)TimeLeft));
    }
}
