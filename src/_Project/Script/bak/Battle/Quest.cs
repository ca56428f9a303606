/*
 * Holds the level's main objective and its stage objective; isFinished reports only the main one,
 * and is false when none is set.
 */
using UnityEngine;

/// <summary>
/// 本关的任务：主目标（逃脱、生存、Boss、金币、无尽）和阶段目标（清完一个阶段的怪才能前进）
/// </summary>
public class Quest : MonoBehaviour
{
    [System.NonSerialized] public QuestObjective objectives;
    [System.NonSerialized] public QuestObjective_Stage objectives_stage;

    public bool isFinished
    {
        get { return objectives != null && objectives.isFinished; }
    }
}
