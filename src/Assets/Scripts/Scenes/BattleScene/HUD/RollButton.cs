/*
 * Tracks a countdown that Update lowers every frame. The mask fill shows the remaining share of
 * the total cooldown, and the label shows whole seconds rounded up. IsCanRoll reports whether the
 * countdown has run out.
 */
using UnityEngine;

/// <summary>
/// 冷却按钮（翻滚、技能、大招、换人）：冷却中不能用，遮罩显示剩余比例；翻滚按钮拿刀时变为冲刺斩
/// </summary>
public class RollButton : MonoBehaviour
{
    public UI2DSprite mask;
    public UILabel cdLabel;
    [HideInInspector] public bool isSprint;

    float _cd;
    float _cdTotal;

    public bool IsCanRoll()
    {
        // The button is usable once the remaining time is zero or below, including before any
        // cooldown has started.
        return _cd <= 0;
    }

    public void StartRoll(float cd)
    {
        // Starts a full cooldown, so the remaining time equals the total.
        StartRoll(cd, cd);
    }

    /// <summary>剩余 cd 秒，总冷却 total 秒</summary>
    public void StartRoll(float cd, float total)
    {
        _cd = cd;
        _cdTotal = total;
        UpdateUI();
    }

    public void ChangeToSprintButton(bool sprint)
    {
        isSprint = sprint;
    }

    void Update()
    {
        // The last frame that crosses zero still calls UpdateUI, which empties the mask and the
        // label.
        if (_cd <= 0)
            return;
        _cd -= Time.deltaTime;
        UpdateUI();
    }

    void UpdateUI()
    {
        // Example: 1.5 of 3 seconds left gives a fill of 0.5 and the label "2". A total of 0 hides
        // the mask.
        mask.fillAmount = _cdTotal > 0 ? Mathf.Max(0, _cd) / _cdTotal : 0;
        cdLabel.text = _cd > 0 ? Mathf.CeilToInt(_cd).ToString() : string.Empty;
    }
}
