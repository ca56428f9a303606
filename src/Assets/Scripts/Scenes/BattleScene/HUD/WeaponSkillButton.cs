/*
 * Triggers the hero's weapon skill from a HUD button and starts its cooldown sweep on a RollButton
 * on the same object. The cooldown length is read once in Start from the hero data field matching
 * SkillType. A press is ignored while the hero is missing, dying, in a skill or break state, or
 * while the RollButton is not ready.
 */
using UnityEngine;

class WeaponSkillButton : InputAxisButton
{

    private int _weaponSkillCD = 0;
    public Transform OtherWeaponSkill;
    public HeroSkillType SkillType = HeroSkillType.Weapon1Skill;

    public override void OnEnable()
    {
       base.OnEnable();
    }

    /// <summary>
    /// Skill types other than Weapon1Skill and Weapon2Skill leave the cooldown at 0.
    /// </summary>
    protected void Start()
    {
        if (SkillType == HeroSkillType.Weapon1Skill)
        {
            _weaponSkillCD = BattleScene.Instance.GetHero().heroData.Weapon1CD;
        }
        else if (SkillType == HeroSkillType.Weapon2Skill)
        {
            _weaponSkillCD = BattleScene.Instance.GetHero().heroData.Weapon2CD;
        }
    }

    public void AttackWeaponSkill()
    {
        if (BattleScene.Instance.hero == null || BattleScene.Instance.hero.Dying || BattleScene.Instance.hero.currState is HeroSkillState
            || BattleScene.Instance.hero.currState is HeroBreakState)
        {
            return;
        }
        RollButton rollButton = this.GetComponent<RollButton>();
        if (!rollButton.IsCanRoll())
        {
            return;
        }

        Hero mSceneHero = BattleScene.Instance.GetHero();
        if (mSceneHero.autoBattle)
        {
            mSceneHero.ChangeStateToAuto(0);
        }
        if (mSceneHero)
        {
            mSceneHero.HandleFireButton(base.value, Vector3.zero);
        }
        // If the hero is already in WeaponSkill, the fire input is still sent, but the cooldown is
        // not restarted.
        if (mSceneHero.currState != null && mSceneHero.currState.stateID == (int)HeroState.WeaponSkill)
        {
            return;
        }
        mSceneHero.ChangeState((int)HeroState.WeaponSkill);
        mSceneHero.StartSkillCd(SkillType);
        rollButton.StartRoll(_weaponSkillCD);
    }
}
