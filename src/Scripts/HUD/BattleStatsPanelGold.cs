/*
 * Result panel for gold levels, built on the win panel. Show works out the payout once: score gold
 * times the grade multiplier plus base loot, clamped to the level's reward cap. It keeps the best
 * payout per level in a saved dictionary, grants the gold, saves and logs the result. AnimResultUI
 * then counts the numbers up in three timed stages and ends by calling ShowTouch on the stats
 * controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleStatsPanelGold : BattleStatsPanelWin
{
	public UISlider _uislider;
    private int goldscore;
    private int gold;
    private int finalGold;
    private int maxGold;

    /// <summary>
    /// Grade names indexed by score: 0 is B, 1 is A, 2 is S.
    /// </summary>
    private static string[] SCORE_NAMES = new string[3] { "B", "A", "S" };

    /// <summary>
    /// Left empty so the inherited enable behaviour does not run for this panel.
    /// </summary>
    public override void OnEnable()
    {

    }

    public void Show(int _score)
    {
        score = _score;

        scoreIcons.SetChildActive(string.Empty);
        _uislider.gameObject.SetActive(false);

        levelData = BattleScene.Instance.levelData;
        if (levelData.Type == (int)LevelType.SceneType.抢同剑令)
        {
            // The index is the hundreds digit of the level id; for example id 2315 gives 315 and
            // then 3. That type's count drops by one and the current server time in seconds is
            // stored as its cooldown start.
            int index = (levelData.Id % 1000) / 100;
            GameRunningData.SaveTJLTypeCountData(index, -1);
            GameRunningData.SaveData(Pref_Key.TJLCoolDownTime.ToString() + index, DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime()) / 1000);
        }

        LevelRewardData levelRewardData = null;

        // The first reward row whose LevelId matches is used; with no match an error is logged and
        // no gold is granted.
        foreach (var item in DataManager.LevelRewads.Objects)
        {
            if (item.LevelId == levelData.Id)
            {
                levelRewardData = item;
                break;
            }
        }
        if (levelRewardData == null)
        {
            Debug.LogError(string.Format("Can't find reward data, level: {0}, score: {1}", levelData.Id, score));
            return;
        }

        if (!(BattleScene.Instance.quest.objectives is QuestObjective_Gold))
        {
            Debug.LogError("This level is not gold level,get the wrong BattlestatsPanel!!");
            return;
        }
        maxGold = levelRewardData.Gold;

        baseRewardGold = levelRewardData.LootGoldAmount;

        var questObjective = (QuestObjective_Gold)BattleScene.Instance.quest.objectives;
        goldscore = (int)questObjective.scoreCount;
		gold = questObjective.GoldByScore();

        // Grade multipliers are B ×1, A ×1.5 (truncated) and S or higher ×2, with base loot added
        // after; gold 300 with base 100 at grade A gives 450 + 100 = 550.
        switch (score)
        {
            case 0:
                finalGold = (gold * 1 + baseRewardGold);
                break;
            case 1:
                finalGold = (int)(gold * 1.5f+ baseRewardGold);
                break;
            case 2:
                finalGold = (gold * 2 + baseRewardGold);
                break;
            default:
                finalGold = (gold * 2 + baseRewardGold);
                break;
        }

        // The payout is clamped to between 0 and the level's Gold cap; 550 with a cap of 500
        // becomes 500.
        finalGold = Mathf.Clamp(finalGold,0,levelRewardData.Gold);

        Dictionary<int, int> goldLevelRecord = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.GoldLevel_Record.ToString());
        
        int lastRecord;
        
        if (goldLevelRecord == null)
        {
            goldLevelRecord = new Dictionary<int, int>();
        }

        // The stored record keeps the larger of the old and new payouts; the key is removed before
        // the Add below because Dictionary.Add throws on a key that already exists.
        if (goldLevelRecord.TryGetValue(levelData.Id, out lastRecord))
        {
            if (lastRecord <= finalGold)
            {
                lastRecord = finalGold;
            }
            goldLevelRecord.Remove(levelData.Id);
        }
        else
        {
            lastRecord = finalGold;
        }

        goldLevelRecord.Add(levelData.Id,lastRecord);

        GameRunningData.Save(Pref_Key.GoldLevel_Record.ToString(), goldLevelRecord);

		// The gold granted is this run's payout, not the stored best.
		Util.GetItem(Item_Type.Gold, 0, finalGold, false);
        GameRunningData.Save();

        MedalControler.RefreshLevelCountDailyTask(levelData);
        CollectInfoManager.LevelComplete(new string[1] { levelData.Id.ToString() });
        CollectInfoManager.WorldBossGetGold(levelData.Id.ToString(), questObjective.bossLifeStage);
        // The target label shows the reward cap, which is also the slider's full value.
        scoreTarget2.text = maxGold.ToString();
    }

    public override void PanelDownFinish()
    {
       StartCoroutine(AnimResultUI());
    }

    /// <summary>
    /// Stage one spends 30 ticks of 0.03 s counting the score down to 0 and the gold up to the
    /// score gold. Stage two reveals the grade and adds any multiplier bonus, and stage three adds
    /// the base reward. Labels snap to exact totals between stages to remove rounding from the
    /// float steps. With gold 300, base 100 and payout 550, the shown gold goes 0→300→450→550.
    /// </summary>
    protected override IEnumerator AnimResultUI()
    {
        scoreTarget1.text = goldscore.ToString();
        coinLabel.text = "0";
        scoreTarget3.text = "0";

        yield return new WaitForSeconds(0.8f);

        _uislider.gameObject.SetActive(true);

        int showNum = 30;
            var Show_GoldScore = (float)goldscore;
            float Show_Gold = 0;
            var GoldScoreRatio = -goldscore / (float)showNum;
            var FinalGoldRatio = gold / (float)showNum;
            while (showNum > 0)
            {
                Show_GoldScore += GoldScoreRatio;
                Show_Gold += FinalGoldRatio;
                scoreTarget1.text = (int)Show_GoldScore + string.Empty;
                coinLabel.text = (int)Show_Gold + string.Empty;
                scoreTarget3.text = (int)Show_Gold + string.Empty;
                _uislider.value = Show_Gold / maxGold;
                showNum--;
                AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0f, 1f);
                yield return new WaitForSeconds(0.03f);
            }

            scoreTarget1.text = "0";
            
            yield return new WaitForSeconds(0.8f);
            scoreIcons.SetChildActive(SCORE_NAMES[score]);
            
            yield return new WaitForSeconds(1f);

            // Without a bonus, for example at grade B or when clamped, showNum is still 0 from the
            // first loop, so the second loop is skipped.
            if (finalGold > gold+baseRewardGold)
            {
            showNum = 30;
            FinalGoldRatio = (finalGold-gold - baseRewardGold) / (float)showNum;
            }

            while (showNum > 0)
            {
                Show_GoldScore += GoldScoreRatio;
                Show_Gold += FinalGoldRatio;
                coinLabel.text = (int)Show_Gold + string.Empty;
                scoreTarget3.text = (int)Show_Gold + string.Empty;
                _uislider.value = Show_Gold / maxGold;
                showNum--;
                AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0f, 1f);
                yield return new WaitForSeconds(0.03f);
            }

            // Snaps to the payout without base loot; if the clamp cut the payout, this can drop
            // below the score gold already shown.
            coinLabel.text = (finalGold-baseRewardGold).ToString();
            scoreTarget3.text = (finalGold - baseRewardGold).ToString();
            _uislider.value = (finalGold-baseRewardGold)/ (float)maxGold;

            yield return new WaitForSeconds(1f);

            // Stage three adds the base reward in 30 equal steps.
            showNum = 30;
            FinalGoldRatio = baseRewardGold / (float)showNum;
            while (showNum > 0)
            {
                Show_Gold += FinalGoldRatio;
                coinLabel.text = (int)Show_Gold + string.Empty;
                scoreTarget3.text = (int)Show_Gold + string.Empty;
                _uislider.value = Show_Gold / maxGold;
                showNum--;
                AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0f, 1f);
                yield return new WaitForSeconds(0.03f);
            }

            coinLabel.text = finalGold.ToString();
            scoreTarget3.text = finalGold.ToString();
            _uislider.value = (finalGold) / (float)maxGold ;

            // After the last pause, control returns to the stats controller, which freezes time
            // and enables the continue tap.
            yield return new WaitForSeconds(1f);

            (HudManager.Instance.GetOpenHud(HudType.PanelBattleStats).BaseWin as BattleStatsPanelController).ShowTouch();
      
    }
}
