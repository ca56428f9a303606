/*
 * Applies a guide-given state and trigger to a spawned character by calling its InitState.
 */
using UnityEngine;

/// <summary>
/// 指引里生成的角色：按指引数据（GuideCharacterData）的状态和触发器行动，代替角色表里的
/// </summary>
public class CharacterAnimGuide : MonoBehaviour
{
    public void Init(Character character, string state, string stateTrigger)
    {
        character.InitState(state, stateTrigger);
    }
}
