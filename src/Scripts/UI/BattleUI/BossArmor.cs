/*
 * Shows a boss's armor as a stack of coloured segments and animates it towards each new value.
 * ShowBossBlood picks a sprite index list for the segment count and draws the full bar.
 * UpdateLifeBar then sets a target fraction and starts AnimlifeUI, which moves the displayed
 * fraction every 0.05 s and redraws it through SetBloodUI. Each update also marks one of
 * BattleUIController's first two attack buttons as the weapon to use against the armor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossArmor : MonoBehaviour {

    /// <summary>
    /// Indexed by the values in the segment lists, which range from 0 to 8 here.
    /// </summary>
    public Sprite[] blood = new Sprite[10];

    private int _splitNum = 1;
    public UI2DSprite nextBlood;
    public UI2DSprite curBlood;
    public UILabel lifeSplitCount;
    public UILabel bossName;
    public UISlider uislider;
    /// <summary>
    /// Sprite indices per segment count. Entry [n - 1] colours the top segment when n segments
    /// remain, so the last entry is shown first.
    /// </summary>
    private List<int> threeBlood = new List<int> { 8, 6, 5};
    private List<int> sixBlood = new List<int> { 8, 7, 6, 5, 3, 2 };
    private List<int> nineBlood = new List<int> { 8, 7, 6, 5, 4, 3, 2, 1, 0 };
    private List<int> currBloodList = new List<int>();
    /// <summary>
    /// Counts the whole segments below the one currently draining. _lifeScaleTemp is the fraction
    /// on screen and _lifeScale is the target.
    /// </summary>
    private int _remainSplitNum;
    private float _lifeScale;
    private float _lifeScaleTemp;
    private float _delta;
    private bool isChanging;
    /// <summary>
    /// Set to 1 while the bar shrinks and -1 while it grows, so a single comparison in AnimlifeUI
    /// handles both directions.
    /// </summary>
    private int changeFlag;

    public void ShowBossBlood(int splitNum = 1)
    {
        _splitNum = splitNum;
        _remainSplitNum = _splitNum - 1;
        _lifeScale = 1;
        _lifeScaleTemp = _lifeScale;
        _delta = 0.003f;
        switch (_splitNum)
        {
            case 3:
                currBloodList = threeBlood;
                break;
            case 6:
                currBloodList = sixBlood;
                break;
            // Other counts cycle through nineBlood; for example, 2 segments use [8, 7], and 10 use
            // all nine entries and then 8 again. A count of 0 or less leaves the list empty, and
            // SetBloodUI then draws nothing.
            default:
                currBloodList = new List<int>();
                for (int i = 0; i < _splitNum; i++)
                {
                    int index = i % 9;
                    currBloodList.Add(nineBlood[index]);
                }
                break;
        }
        SetBloodUI(_splitNum, _lifeScaleTemp);

        isChanging = false;
    }

    public void UpdateLifeBar(float lifeScale, Character character = null)
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        // Activating itself is not enough when a parent is inactive. Unity cannot start a
        // coroutine on an object that is inactive in the hierarchy, so the update is dropped.
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }
        WeaponAttackTip(lifeScale > 0, character);
        _lifeScale = lifeScale;
        // Large changes take about 50 steps, and small ones move at least 0.003 per step. For
        // example, 1.0 to 0.4 gives 0.012 per step (50 steps), while 1.0 to 0.9 gives 0.002, which
        // is raised to 0.003 (about 34 steps).
        _delta = Mathf.Abs(_lifeScaleTemp - _lifeScale) / 50;
        if (_delta <= 0.003)
        {
            _delta = 0.003f;
        }
        isChanging = true;
        changeFlag = _lifeScaleTemp >= _lifeScale ? 1 : -1;
        StartCoroutine(AnimlifeUI());
    }

    private IEnumerator AnimlifeUI()
    {
        float singLifeScale = 1f / _splitNum;
        float currSplitAllScale = 0;
        float currSpliteScale = 0;
        while (isChanging)
        {
            _lifeScaleTemp -= _delta * changeFlag;
            // Multiplying by changeFlag turns the test into temp <= target when shrinking and temp
            // >= target when growing. Any overshoot is snapped to the target, and the loop ends
            // after this step.
            if (_lifeScaleTemp*changeFlag <= _lifeScale*changeFlag)
            {
                _lifeScaleTemp = _lifeScale;
                isChanging = false;
            }
            // This is the part of the displayed fraction lying in the top segment. For example,
            // with 3 segments and 2 below, 0.5 gives 0.5 - 0.667 = -0.167, so one segment is
            // dropped and the new top one is drawn full for this step.
            currSplitAllScale = _lifeScaleTemp - singLifeScale * _remainSplitNum;
            if (changeFlag == 1)
            {
                if (currSplitAllScale <= 0 && _remainSplitNum > 0)
                {
                    currSplitAllScale = singLifeScale;
                    --_remainSplitNum;
                }
            }
            else
            {
                // When growing past a whole segment, one more segment is counted below and the
                // remainder stays in the top one, one segment per step.
                if (currSplitAllScale > singLifeScale)
                {
                    currSplitAllScale -= singLifeScale;
                    ++_remainSplitNum;
                }
            }
            currSpliteScale = currSplitAllScale / singLifeScale;
            SetBloodUI(_remainSplitNum + 1, currSpliteScale);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// curNum is the number of segments showing. The top sprite comes from entry curNum - 1 and the
    /// one underneath from curNum - 2, with none on the last segment. The xN counter appears only
    /// for bars with at least 2 segments.
    /// </summary>
    private void SetBloodUI(int curNum, float curLifeScale)
    {
        if (curNum <= 0)
        {
            return;
        }
        int index = currBloodList[curNum - 1];
        curBlood.sprite2D = blood[index];
        if (curNum > 1)
        {
            int nextIndex = currBloodList[curNum - 2];
            nextBlood.sprite2D = blood[nextIndex];
        }
        else
        {
            nextBlood.sprite2D = null;
        }
        if (_splitNum >= 2)
        {
            lifeSplitCount.gameObject.SetActive(true);
            lifeSplitCount.text = "x" + curNum;
        }
        else
        {
            lifeSplitCount.gameObject.SetActive(false);
        }
        uislider.value = curLifeScale;
    }

    /// <summary>
    /// Runs only in boss quests. It picks one of the first two attack buttons as the recommended
    /// weapon, sets that button's boss armor tip, and lights child 3 of its canBreakLight while
    /// armor remains.
    /// </summary>
    void WeaponAttackTip(bool hasArmor, Character character)
    {
        if (!(BattleScene.Instance.quest.objectives is QuestObjective_Boss)){
            return;
        }

        WeaponButton recommendWeapon = null;
        WeaponButton[] weaponButtons = BattleUIController.Instance.attackButtons;
        // An empty slot (wd null) makes the other slot the recommendation, with no restraint
        // check.
        if (weaponButtons[0].wd == null)
        {
            recommendWeapon = weaponButtons[1];
        }
        else if (weaponButtons[1].wd == null)
        {
            recommendWeapon = weaponButtons[0];
        }
        else
        {
            // Otherwise the higher Fighting wins, slot 0 on a tie, and attribute restraint below
            // can override that choice.
            recommendWeapon = weaponButtons[0].Fighting >= weaponButtons[1].Fighting ? weaponButtons[0] : weaponButtons[1];

            //先判断是否是克制属性
            List<WeaponButton> adventageButtons = new List<WeaponButton>();
            List<WeaponButton> disAdventageButtons = new List<WeaponButton>();

            if (character == null)
            {
                Debug.LogError("the character of bossArmor is null");
                return;
            }

            // A weapon is an advantage when its attack type restrains the boss's defence type, and
            // a disadvantage when the boss's defence type restrains it.
            foreach (WeaponButton button in BattleUIController.Instance.attackButtons)
            {
                if (button.wd != null && Util.IsAttributeRestraint(button.wd.AttackType, (character as Zombie).defenceType))
                {
                    adventageButtons.Add(button);
                }
                if (button.wd != null && Util.IsAttributeRestraint((character as Zombie).defenceType, button.wd.AttackType))
                {
                    disAdventageButtons.Add(button);
                }
            }

            // With no advantage, a recommendation that is the only disadvantaged weapon is swapped
            // for the other slot. With exactly one advantage, that weapon wins; with more, the
            // Fighting choice stays.
            if (adventageButtons.Count == 0)
            {
                //非克制
                if (disAdventageButtons.Count == 1 && disAdventageButtons.Contains(recommendWeapon))
                {
                    if (BattleUIController.Instance.attackButtons[0].wd.Id == recommendWeapon.wd.Id)
                    {
                        recommendWeapon = BattleUIController.Instance.attackButtons[1];
                    }
                    else
                    {
                        recommendWeapon = BattleUIController.Instance.attackButtons[0];
                    }
                }
            }
            else if (adventageButtons.Count == 1)
            {
                recommendWeapon = adventageButtons[0];
            }
        }

        recommendWeapon.bossArmorTip = hasArmor;

        // A button with canBreak set keeps its light untouched, though its bossArmorTip is still
        // updated above.
        if (recommendWeapon.canBreak)
        {
            return;
        }

        if (hasArmor)
        {
            TransformExtension.SetChildActive(recommendWeapon.canBreakLight, 3.ToString());
        }
        else
        {
            TransformExtension.SetChildActive(recommendWeapon.canBreakLight, string.Empty);
        }
    }
}
