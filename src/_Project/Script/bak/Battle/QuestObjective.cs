/*
 * Base for objectives. Init resets the shared fields, and Update copies the scene's play time into
 * questTime and calls the subclass's Check every frame, until the battle completes or the
 * objective finishes. Setting isFinished to true broadcasts QUEST_FINISH, but only when this
 * object is the quest's main objective.
 */
using UnityEngine;

/// <summary>
/// 任务目标的基类：数据表的 QuestObjectiveTarget/QuestObjectiveParam；主目标完成时广播 QUEST_FINISH
/// </summary>
public class QuestObjective : MonoBehaviour
{
    //用时（战斗时间）
    public float questTime;
    //失败后不能复活
    public bool isFailed;
    protected string questTarget;
    protected float questParam;
    bool _finished;

    public bool isFinished
    {
        get { return _finished; }
        set
        {
            // Clearing the flag, or setting it again once finished, only stores the value, so the
            // broadcast fires only on a change from false to true.
            if (_finished || !value)
            {
                _finished = value;
                return;
            }
            _finished = true;
            if (IsMainObjective)
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.QUEST_FINISH.ToString());
        }
    }

    protected bool IsMainObjective
    {
        get { return BattleScene.Instance != null && BattleScene.Instance.quest != null && BattleScene.Instance.quest.objectives == this; }
    }

    public virtual void Init(string target, float param)
    {
        questTarget = target;
        questParam = param;
        questTime = 0;
        isFailed = false;
        _finished = false;
    }

    protected virtual void Update()
    {
        BattleScene scene = BattleScene.Instance;
        if (scene == null || scene.isComplete || _finished || scene.hero == null)
            return;
        questTime = scene.PlayTime;
        Check();
    }

    /// <summary>每帧检查目标是否达成</summary>
    protected virtual void Check()
    {
    }

    /// <summary>战斗界面上显示的任务进度</summary>
    public virtual string Info()
    {
        return string.Empty;
    }
}
