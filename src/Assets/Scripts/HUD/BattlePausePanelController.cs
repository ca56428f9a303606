/*
 * Freezes a battle while this panel is shown. Enabling it pauses music, saves the current time
 * scale and sets it to zero, then picks the quest display for the level type. CloseOwn restores
 * music and the saved time scale, so it relies on OnEnable having run first. Jump closes the panel
 * and completes the current objective at once.
 */
using UnityEngine;

public class BattlePausePanelController : BaseWin
{
    public QuestUI _questUI;
    public QuestUI _endlessQuestUI;//无尽关：层数、分数、属性
    public GameObject JumpButton;

    /// <summary>
    /// Holds the speed saved in UpdateUI so CloseOwn can restore it. It is zero until the panel has
    /// been enabled once.
    /// </summary>
    private float _timeScale;

    void UpdateUI()
    {

        AudioManager.Instance.PauseMusic(true);
        // This must be read before the scale is set to zero. Otherwise CloseOwn would restore zero
        // and leave the game frozen.
        _timeScale = TimeManager.GetTimeScale();
        TimeManager.SetTimeScale(0);

        // On positive level numbers with the gift flag at 1, this clicks the gift button of the
        // empty partner slot, checking the first slot before the second.
        if (GameRunningData.Instance.CurrLevel > 0 && PGIAPManager.sharedInstance.ShowOpenGift == 1)
        {
            PartnerGiftButton pgb = null;
            if (BattleUIController.Instance.partnerLifeBar_empty.activeInHierarchy)
            {
                pgb = BattleUIController.Instance.partnerLifeBar_empty.GetComponent<PartnerGiftButton>();
            }
            else
            {
                if (BattleUIController.Instance.partner2LifeBar_empty.activeInHierarchy)
                {
                    pgb = BattleUIController.Instance.partner2LifeBar_empty.GetComponent<PartnerGiftButton>();
                }
            }
            if (pgb != null)
            {
                pgb.OnClick();
            }
        }

        //showbaidu
        CallJavaManager.Instance.ShowBaiduPause();


        bool endless = BattleScene.Instance.levelData.Type == LevelData.TYPE_ENDLESS;
        _endlessQuestUI.gameObject.SetActive(endless);
        // Endless levels show only the endless display. Collection levels show neither display,
        // and other levels show the normal one.
        if (endless)
        {
            _questUI.gameObject.SetActive(false);
            _endlessQuestUI.InitData(BattleScene.Instance.levelData);
        }
        else if (BattleScene.Instance.levelData.Type == (int)LevelType.SceneType.收集)
        {
            _questUI.gameObject.SetActive(false);
        }
        else
        {
            _questUI.gameObject.SetActive(true);
            _questUI.InitData(BattleScene.Instance.levelData);
        }

        JumpButton.SetActive(GameRunningData.Instance.CurrLevel < 0);
    }

    public void OnBackClick()
    {
        BattleScene.Instance.Back();
    }

    public void GameOver()
    {
        CloseOwn();
        BattleScene.Instance.Complete(true, 1f);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        UpdateUI();
    }

    public void Jump()
    {
        CloseOwn();

        // An escape objective is completed by moving its target to the hero's current x. Any other
        // objective is marked finished directly.
        if (BattleScene.Instance.quest.objectives is QuestObjective_Escape)
        {
            (BattleScene.Instance.quest.objectives as QuestObjective_Escape).target = BattleScene.Instance.GetHero().transform.localPosition.x;
        }
        else
        {
            BattleScene.Instance.quest.objectives.isFinished = true;
        }
    }

    public override void CloseOwn()
    {
        AudioManager.Instance.PauseMusic(false);
        TimeManager.SetTimeScale(_timeScale);
        base.CloseOwn();
    }
}
