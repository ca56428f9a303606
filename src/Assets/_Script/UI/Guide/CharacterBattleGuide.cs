/*
 * Enabling saves the character's ignoreUpdate flag, sets it to true and switches to the battle
 * animation. Disabling restores the saved flag and removes this component, so each guide use needs
 * a fresh component.
 */
using UnityEngine;

/// <summary>
/// 新手指引时角色的待命状态：停在原地播待机动画，不受操作、不会受伤；退出时回到战斗
/// </summary>
public class CharacterBattleGuide : MonoBehaviour
{
    private Character mCharacter;
    private bool mIgnoreUpdate;

    public void GuideMode_Enable(Character character)
    {
        mCharacter = character;
        // The previous value is kept so that disabling restores it instead of forcing false.
        mIgnoreUpdate = character.ignoreUpdate;
        character.ignoreUpdate = true;
        character.SetBattleAnim();
    }

    public void GuideMode_Diable()
    {
        if (mCharacter != null)
        {
            mCharacter.ignoreUpdate = mIgnoreUpdate;
        }
        // Destroys only this component, not the character's object.
        Destroy(this);
    }
}
