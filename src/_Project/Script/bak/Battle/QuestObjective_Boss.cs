/*
 * Listens for CHARACTER_DIE and counts deaths of Zombie characters whose id matches the boss id.
 * It finishes once the count reaches the number taken from the target text.
 */
using UnityEngine;

/// <summary>
/// Boss：击杀 target 个 ID 为 param 的 Boss
/// </summary>
public class QuestObjective_Boss : QuestObjective
{
    public int bossId;
    public int bossCount;
    public int killed;

    public override void Init(string target, float param)
    {
        base.Init(target, param);
        int[] targets = Util.GetIntArrayFromString(target, ',');
        // Only the last comma-separated number counts; for example, "5,3" needs 3 kills.
        bossCount = targets[targets.Length - 1];
        bossId = (int)param;
        killed = 0;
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
        // Deaths after finishing are ignored, so the kill count stops at the target.
        if (isFinished || !(character is Zombie) || character.id != bossId)
            return;
        killed++;
        if (killed >= bossCount)
            isFinished = true;
    }

    public override string Info()
    {
        return string.Format("{0}/{1}", killed, bossCount);
    }
}
