/*
 * Shows and drives a toggle for the hero's automatic battle mode. GetAutoButtonFlag turns the
 * current level, the level data and a saved VIP value into a flag. That flag either hides the
 * button, lets a click switch the hero to auto, or makes a click open a gift panel. While enabled,
 * the component listens for character deaths, auto-battle updates and VIP refreshes. A hero death
 * turns auto off, and UpdateUI keeps the auto and unAuto objects as opposites that follow the
 * hero's autoBattle field.
 */
using UnityEngine;
using Broadcast;

public class AutoButton : MonoBehaviour
{

    public GameObject auto;
    public GameObject unAuto;

    /// <summary>
    /// Set in Start and again on each VIP refresh message; OnClick branches on it.
    /// </summary>
    public AutoButton_Flag flag;

    void Start()
    {
        flag = GetAutoButtonFlag();

        // HIDE deactivates the whole button, which also runs OnDisable and releases the listeners.
        // Any other flag shows unAuto. Unity runs Start after OnEnable, so this overrides the
        // first UpdateUI until the next refresh.
        switch (flag)
        {
            case AutoButton_Flag.HIDE:
                gameObject.SetActive(false);
                break;
            default:
                auto.SetActive(false);
                unAuto.SetActive(true);
                break;
        }
    }

    void OnEnable()
    {
        // CHARACTER_DIE carries the dying Character; the other two messages carry nothing.
        // OnDisable releases exactly these three.
        BroadcastMsg.Instance.AddListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnKillZombie);
        BroadcastMsg.Instance.AddListener(MSG_HUD.UPDATE_AUTO_BETTLE.ToString(), UpdateUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), UpdateData);
        // Syncs the pair right away in case autoBattle changed while the button was disabled.
        UpdateUI();
    }

    void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnKillZombie);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDATE_AUTO_BETTLE.ToString(), UpdateUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), UpdateData);
    }

    void UpdateData()
    {
        // Only the flag changes here; the visuals wait for the next UpdateUI.
        flag = GetAutoButtonFlag();
    }

    void OnKillZombie(Character param)
    {
        // Only the hero's own death matters; other characters dying are ignored.
        if(param != null && param.Equals(BattleScene.Instance.GetHero()))
        {
            BattleScene.Instance.GetHero().autoBattle = false;
            UpdateUI();
        }
    }

    void UpdateUI()
    {
        // With no hero, both objects keep their current state.
        if (BattleScene.Instance.GetHero() != null)
        {
            auto.SetActive(BattleScene.Instance.GetHero().autoBattle);
            unAuto.SetActive(!(BattleScene.Instance.GetHero().autoBattle));
        }
    }

    void OnClick()
    {        
        // The click is ignored, with no sound, while the hero is missing, dying or in
        // HeroBreakState.
        if(BattleScene.Instance.GetHero() != null && BattleScene.Instance.GetHero().currState is HeroBreakState)
            return;

        if (BattleScene.Instance.GetHero() == null || BattleScene.Instance.GetHero().Dying)
            return;

        AudioManager.PlaySound(AudioManager.Switch1FilePath, 0.1f, 1);

        switch (flag)
        {
            case AutoButton_Flag.BUY:

                if (GameUIControler.m_pIns != null)
                {
                    // Debounce on real time, which ignores time scale: a press at 10.3 after one
                    // stored at 10.0 returns without opening anything. The stamp is only updated
                    // when the press passes.
                    if (Time.realtimeSinceStartup - GameUIControler.m_pIns.hudButtonTime < 0.7f)
                        return;
                    GameUIControler.m_pIns.hudButtonTime = Time.realtimeSinceStartup;
                }

                // Gift row 30 is shown in the GiftVip panel opened by OpenHud.
                GiftData pShopData = DataManager.GiftDatas.GetObject(30);
                Gift Panel_GiftVip = HudManager.Instance.OpenHud(HudType.GiftVip, true).BaseWin as Gift;
                Panel_GiftVip.Show(pShopData);
                break;

            case AutoButton_Flag.CAN_USE:
                BattleScene.Instance.GetHero().ChangeStateToAuto(0);
                break;

            default:
                break;
        }
    }


    public AutoButton_Flag GetAutoButtonFlag()
    {
        // A current level below 1 hides the button. A type-2 level whose Util.GetTJLType is 1 or 2
        // also hides it. Otherwise, the saved HasVIP decides, and it defaults to false, which
        // gives BUY.
        if (GameRunningData.Instance.CurrLevel < 1)
            return AutoButton_Flag.HIDE;

        if (BattleScene.Instance.levelData.Type == 2)
        {
            if (Util.GetTJLType(BattleScene.Instance.levelData.Id) == 1	|| Util.GetTJLType(BattleScene.Instance.levelData.Id) == 2)
            {
                return AutoButton_Flag.HIDE;
            }
        }

        bool hasVip = GameRunningData.LoadData(Pref_Key.HasVIP.ToString(), false);
        if (hasVip)
            return AutoButton_Flag.CAN_USE;
        else
            return AutoButton_Flag.BUY;
    }
}
