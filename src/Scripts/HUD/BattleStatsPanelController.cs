/*
 * Builds the end-of-battle stats panel: it decides between a gold level, a win or a loss, works
 * out the star flags or gold grade, and shows exactly one of three sub-panels. Show must run
 * first, because it sets isGoldLevel and result, which PanelDownFinish and PanelScoreIconsDown use
 * to forward to the visible sub-panel. Update counts down seven seconds, and OnClickContinue does
 * nothing until ShowOver is set by that countdown, by a zero time scale or by ShowTouch. A
 * continue tap then goes to a gift, the upgrade screen, the main menu or the level scene.
 */
using UnityEngine;

public class BattleStatsPanelController : BaseWin 
{
    public Character hero;

    public BattleStatsPanelWin _battleStatsPanelWin;
    public BattleStatsPanelLose _battleStatsPanelLose;
    public BattleStatsPanelGold _battleStatsPanelGold;
    
    public GameObject TouchText;
    /// <summary>
    /// Seconds left before a continue tap is accepted, even if no sub-panel has called ShowTouch.
    /// </summary>
    float ShowOverCoolDown;

    private bool ShowOver = false;
    private bool result;
    private bool isGoldLevel;
    private int score = 0;

    private LevelData _levelData;
    private QuestObjective_Survive _surviveQuest;
    private QuestObjective_Escape _escapeQuest;

    private QuestObjective _questObjective;

    /// <summary>
    /// Star flags for the win panel: [0] for finishing, [1] for the life target, [2] for the time
    /// target.
    /// </summary>
    private bool[] scores = new bool[3] { false, false, false };

    public void Show()
    {
        _questObjective = BattleScene.Instance.quest.objectives;
        isGoldLevel = _questObjective is QuestObjective_Gold;
        hero = BattleScene.Instance.GetHero();
        ShowOverCoolDown = 7f;
        ShowOver = false;
        gameObject.SetActive(true);
        TouchText.SetActive(false);
        _levelData = BattleScene.Instance.levelData;

        score = 0;
        scores = new bool[3];
        if (isGoldLevel)
        {
            QuestObjective_Gold qg = (QuestObjective_Gold)BattleScene.Instance.quest.objectives;
            // A gold level's grade is bossLifeStage - 1 and is used as an index into B, A, S; for
            // example stage 3 gives 2, shown as S.
            score = qg.bossLifeStage - 1;
        }
        else
        {
            // The first star is set for every non-gold battle, but only the win panel receives the
            // flags.
            scores[0] = true;

            if (_questObjective is QuestObjective_Survive)
            {
                _surviveQuest = _questObjective as QuestObjective_Survive;
                // Survive levels compare targetParam minus targetParamCount with ScoreLife; for
                // example 5 - 2 = 3 earns the star when ScoreLife is 3.
                if (_surviveQuest.targetParam - _surviveQuest.targetParamCount >= _levelData.ScoreLife)
                {
                    scores[1] = true;
                }
            }
            else
            {
                // Other levels compare the hero's life divided by lifeMax with ScoreLife.
                if (hero.life / hero.lifeMax >= _levelData.ScoreLife)
                {
                    scores[1] = true;
                }
            }

            if (_questObjective is QuestObjective_Escape)
            {
                _escapeQuest = _questObjective as QuestObjective_Escape;
                // Escape levels earn the time star when the time left, targetParam - questTime, is
                // at least ScoreCombo; for example 120 - 90 = 30 against ScoreCombo 30 passes.
                // Other levels need questTime at or below ScoreCombo.
                if (_escapeQuest.targetParam - _escapeQuest.questTime >= _levelData.ScoreCombo)
                {
                    scores[2] = true;
                }
            }
            else
            {
                if (_questObjective.questTime <= _levelData.ScoreCombo)
                {
                    scores[2] = true;
                }
            }
        }

        // Play time is added on every Show, whatever the outcome.
        GameRunningData.Instance.AchievementPlayTime += BattleScene.Instance.PlayTime;

        // A win needs a finished quest and a living hero; on a gold level the gold panel is chosen
        // whatever this result is.
        result = BattleScene.Instance.quest.isFinished && hero.life > 0;
        GameRunningData.Instance.LastResult = result;
        _battleStatsPanelWin.gameObject.SetActive(result && !isGoldLevel);
        _battleStatsPanelLose.gameObject.SetActive(!result && !isGoldLevel);
        _battleStatsPanelGold.gameObject.SetActive(isGoldLevel);

        if (isGoldLevel)
        {
            AudioManager.PlaySound(AudioManager.GameWinFilePath, 0.1f, 1f);
            _battleStatsPanelGold.Show(score);
        }
        else if (result)
        {
            AudioManager.PlaySound(AudioManager.GameWinFilePath, 0.1f, 1f);
            _battleStatsPanelWin.Show(scores);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.GameLoseFilePath, 0.1f, 1f);
            _battleStatsPanelLose.Show();
        }
        
    }

    /// <summary>
    /// The lose panel has nothing to animate here, so the continue prompt appears at once.
    /// </summary>
    public void PanelDownFinish()
    {
        if (isGoldLevel)
        {
            _battleStatsPanelGold.PanelDownFinish();
        }
        else if (result)
        {
            _battleStatsPanelWin.PanelDownFinish();
        }
        else
        {
            ShowTouch();
        }
    }

    /// <summary>
    /// A lost battle has no score icons, so nothing is forwarded.
    /// </summary>
    public void PanelScoreIconsDown()
    {
        if (isGoldLevel)
        {
            _battleStatsPanelGold.PanelScoreIconsDown();
        }
        else if (result)
        {
            _battleStatsPanelWin.PanelScoreIconsDown();
        }
    }

    void Update()
    {
         ShowOverCoolDown -= Time.deltaTime;

        // A zero time scale or a countdown below zero marks the panel as finished.
        if (TimeManager.GetTimeScale() == 0 || ShowOverCoolDown < 0)
        {
            ShowOver = true;
        }
    }

    /// <summary>
    /// Taps are ignored until ShowOver is set.
    /// </summary>
    public void OnClickContinue()
    {
        if (ShowOver)
        {
            HudBase bgui = HudManager.Instance.GetOpenHud(HudType.PanelGuide);
            if (bgui != null)
            {
                GuideUIControler guc = bgui.BaseWin as GuideUIControler;
                if (guc != null)
                {
                    if (guc.currZoneGuides != null && guc.currZoneGuides.Count > 0)
                    {
                        GuideData guideData = guc.currZoneGuides[0];
                        
                        // A pending guide for zone 106 sends the player to the first-purchase gift
                        // when it is active, otherwise straight to the level scene; the early
                        // return skips the normal routing.
                        if (guideData.ZoneId == 106)
                        {
                            bool isOpen = HXController.Instance.CheckFuncIsActive(HXController.HxFuncType.GiftFirst.GetDescription(), HXController.GiftFuncType.IsOpen);
                            if (isOpen)
                            {
                                var giftData = DataManager.GiftDatas.GetObject(1);

                                (HudManager.Instance.OpenHud(HudType.GiftFirst).BaseWin as Gift).Show(giftData, ShowGiftEnd, this.ShowGiftEnd);
                            }
                            else
                            {
                                ShowGiftEnd();
                            }
                            
                            return;
                        }
                    }
                }
            }
            // Level ids above 3 close this panel and open the upgrade screen; otherwise a negative
            // CurrLevel loads the main menu and anything else loads the level scene.
            if (GameRunningData.Instance.LevelId > 3) {
                CloseOwn();
                HudManager.Instance.OpenHud(HudType.BattleOverUpgrade);
            } else if (GameRunningData.Instance.CurrLevel < 0) {
                (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.MainMenu);
            } else {
                (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Level);
            }
        }
    }

    void ShowGiftEnd()
    {
        (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Level);
    }

    /// <summary>
    /// Freezes the game by setting the time scale to 0 and enables the continue tap.
    /// </summary>
    public void ShowTouch()
    {
        TouchText.SetActive(true);
        ShowOver = true;
        TimeManager.SetTimeScale(0);
    }
}
