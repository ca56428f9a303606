/*
 * Counts hits reported through the ADD_COMBO broadcast, records the highest count on the battle
 * scene and shows it on a label. Update clears the count once ComboTime seconds pass without a
 * hit. The counter is static and is reset on both enable and disable.
 */
using UnityEngine;

/// <summary>
/// 连击：英雄每次打中加一，3 秒没打中清零；连击越高伤害越高（BattleScene.comboDamageScale）
/// </summary>
public class Combo : MonoBehaviour
{
    public const float ComboTime = 3f;
    public static int ComboCounter;

    public UILabel comboLabel;
    float _lastHitTime;

    void OnEnable()
    {
        ComboCounter = 0;
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ADD_COMBO.ToString(), AddCombo);
    }

    void OnDisable()
    {
        ComboCounter = 0;
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ADD_COMBO.ToString(), AddCombo);
    }

    void AddCombo(int count)
    {
        ComboCounter += count;
        _lastHitTime = Time.time;
        if (BattleScene.Instance != null && ComboCounter > BattleScene.Instance.maxCombo)
            BattleScene.Instance.maxCombo = ComboCounter;
        comboLabel.gameObject.SetActive(true);
        comboLabel.text = ComboCounter + " Combo";
    }

    void Update()
    {
        // Example: a last hit at 10.0 s clears on the first frame after 13.0 s.
        if (ComboCounter > 0 && Time.time - _lastHitTime > ComboTime)
        {
            ComboCounter = 0;
            comboLabel.gameObject.SetActive(false);
        }
    }
}
