/*
 * Runs the victory screen after a battle. Show books the win: it grants the base reward (doubled
 * for VIP), updates level progress and per-level star flags, rolls loot and saves. PanelDownFinish
 * then plays the results: gold and experience count up, a level-up dialog may appear, the earned
 * stars light, chest effects open, a gift popup may appear, and control passes to the battle stats
 * controller. OnEnable must run before Show, because it records the player's level and experience
 * before any reward is granted. Show must run before PanelDownFinish, because the display reads
 * the levelData, scores and loot results that Show stores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleStatsPanelWin : MonoBehaviour
{
    public UILabel coinLabel;
    public UILabel expLabel;
    public UILabel playerLevel;
    public UILabel playerExp;
    public UISlider playerExpBar;
    public UILabel scoreTarget1;
    public UILabel scoreTarget2;
    public UILabel scoreTarget3;
    public Transform scoreIcons;
    public Transform lootPos;
    public LootFragmentUI lootFragmentUI;
    public Transform baoXiangEffect;

    /// <summary>
    /// Reward gold before the VIP multiplier; the count-up runs to this value, then to twice it for
    /// VIP.
    /// </summary>
    protected int baseRewardGold = 0;
	private int baseRewardExperience = 0;

    /// <summary>
    /// Read from saved prefs in Show; it decides whether AnimResultUI runs a second count-up phase.
    /// </summary>
    private bool mIsVip = false;

    protected LevelData levelData;
    protected int score = 0;
    /// <summary>
    /// Objective flags from Show; entry i lights the score icon child named i+1 in AnimResultUI.
    /// </summary>
    protected bool[] scores;

    /// <summary>
    /// Snapshot taken in OnEnable before any reward is granted; SetExpUI always starts its level
    /// walk from these values.
    /// </summary>
    private int mPrePlayerLevel = 0;
    private int mCurPlayerLevel = 0;
    /// <summary>
    /// Read again in Show after the grants; AnimResultUI compares the level with mPrePlayerLevel to
    /// decide on the level-up dialog.
    /// </summary>
    private int mPrePlayerExp = 0;
    private int mCurPlayerExp = 0;
    /// <summary>
    /// Experience needed for the current level, taken from the PlayerUpgrades row for the level,
    /// using row 69 from level 70 up.
    /// </summary>
    private int mCurUpgradeExp = 0;
    private bool mLootFragment = false;

    /// <summary>
    /// Reward multiplier: 2 for VIP, otherwise 1.
    /// </summary>
    private int _VipRewardTime = 1;

    /// <summary>
    /// Set in RandomLoot only when the lottery roll succeeds; a positive value alone is enough to
    /// reveal the loot panel.
    /// </summary>
    private int mLootLotteryAmount;

    /// <summary>
    /// Set when this win raises the furthest cleared Main or Hard level; RandomLoot then guarantees
    /// a drop.
    /// </summary>
    private bool newHardLevelFlag = false;

    public virtual void OnEnable() {
        // These reads come before Show grants anything, so they hold the pre-reward values that
        // the count-up animates from.
        mPrePlayerExp = GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0);
        mPrePlayerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);

        // Clears the star icons so that AnimResultUI can light them one by one.
        scoreIcons.SetChildActive(string.Empty);

        coinLabel.text = "0";
        expLabel.text = "0";

        // Draws the experience bar at the pre-reward state.
        SetExpUI(0);
    }

    public void Show(bool[] _scores)
    {
        // The flag is recomputed on each win, because it drives RandomLoot.
        newHardLevelFlag = false;
        scores = _scores;
        foreach(bool b in _scores)
        {
            // Counts the true flags; for example {true,false,true} adds 2. The total is used only
            // in the missing-reward log.
            score += b ? 1 : 0;
        }
        levelData = BattleScene.Instance.levelData;
        if(levelData.Type == (int)LevelType.TJL)
        {
            // The hundreds digit of the Id within its thousand picks the type; for example Id 2314
            // gives 314, then 3. That type's count drops by one, and its cooldown start is stored
            // in seconds.
            int TJLType = (levelData.Id % 1000) / 100;
            GameRunningData.SaveTJLTypeCountData(TJLType, -1);
            GameRunningData.SaveData(Pref_Key.TJLCoolDownTime.ToString() + TJLType, DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime()) / 1000);
        }
        else if(levelData.Type == (int)LevelType.Hard)
        {
            // Uses up one of this hard level's allowed attempts.
            GameRunningData.SaveHardLevelCount(levelData.Id, -1);
        }


        //是否是vip
        mIsVip = GameRunningData.LoadData(Pref_Key.HasVIP.ToString(), false);
        _VipRewardTime = mIsVip ? 2 : 1;

        // Takes the first reward row whose LevelId matches; both branches search the same way.
        LevelRewardData reward = null;
        if(levelData.Type == (int)LevelType.TJL)
        {
            reward = null;
            foreach(LevelRewardData lrd in DataManager.LevelRewads.Objects)
            {
                if(lrd.LevelId == levelData.Id)
                {
                    reward = lrd;
                    break;
                }
            }
        }
        else
        {
            reward = null;
            foreach(LevelRewardData lrd in DataManager.LevelRewads.Objects)
            {
                if(lrd.LevelId == levelData.Id)
                {
                    reward = lrd;
                    break;
                }
            }
        }
        // With no matching row, Show returns before granting, recording progress, rolling loot or
        // saving.
        if(reward == null)
        {
            Debug.LogError(string.Format("Can't find reward data, level: {0}, score: {1}", levelData.Id, score));
            return;
        }
        
        baseRewardGold = reward.Gold;
		baseRewardExperience = reward.Experience;
        // Grants scale with the multiplier; for example Gold 100 gives 200 for VIP and 100
        // otherwise.
        Util.GetItem(Item_Type.Gold, 0, baseRewardGold * _VipRewardTime, false, HudType.None, false);
        Util.GetItem(Item_Type.Experience, 0, baseRewardExperience * _VipRewardTime, false, HudType.None, false);
		
        mCurPlayerExp = GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0);
		mCurPlayerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        
        PlayerUpgradesData puData = null;

        // Levels of 70 and above use row 69, the same cap that SetExpUI applies.
        if (mCurPlayerLevel >= 70)
        {
            puData = DataManager.PlayerUpgrades.GetObject(69);
        }
        else
        {
            puData = DataManager.PlayerUpgrades.GetObject(mCurPlayerLevel);
        }

        mCurUpgradeExp = puData.Experience;

        if (levelData.Type == (int)LevelType.Main)
        {
            // A first clear beyond the stored furthest level advances it and marks the win for the
            // guaranteed drop.
            if (levelData.Id > GameRunningData.Instance.CurrLevel)
            {
                GameRunningData.Instance.CurrLevel = levelData.Id;
                newHardLevelFlag = true;
            }
            bool[] curScore = new bool[3];
            if (GameRunningData.Instance.LevelScore.TryGetValue(levelData.Id, out curScore))
            {
                bool[] lastScore = new bool[3];
                // Merges with OR so that a star once earned stays; stored {T,F,F} plus {F,T,F}
                // gives {T,T,F}. Both arrays must hold at least three entries.
                for (int i = 0; i < 3; i++)
                {
                    lastScore[i] = curScore[i] || scores[i];
                }

                GameRunningData.Instance.LevelScore[levelData.Id] = lastScore;
            }
            else
            {
                // A first clear stores the caller's array itself.
                GameRunningData.Instance.LevelScore.Add(levelData.Id, scores);
            }

            //成就开始(第一关时重置成就统计)
            if (levelData.Id < 1)
            {
                GameRunningData.Instance.AchievementKill = 0;
                GameRunningData.Instance.AchievementBoss = 0;
                GameRunningData.Instance.AchievementPlayTime = 0;
                GameRunningData.Instance.AchievementWeaponUpgrades = 0;
                GameRunningData.Instance.AchievementHeroUpgrades = 0;
            }
        }
        else if (levelData.Type == (int)LevelType.Hard)
        {
            if (levelData.Id > GameRunningData.Instance.CurrLevel_Hard)
            {
                GameRunningData.Instance.CurrLevel_Hard = levelData.Id;
                newHardLevelFlag = true;
            }
            bool[] curScore = new bool[3];
            if (GameRunningData.Instance.LevelScore.TryGetValue(levelData.Id, out curScore))
            {
                bool[] lastScore = new bool[3];
                for (int i = 0; i < 3; i++)
                {
                    lastScore[i] = curScore[i] || scores[i];
                }
                GameRunningData.Instance.LevelScore[levelData.Id] = lastScore;
            }
            else
            {
                GameRunningData.Instance.LevelScore.Add(levelData.Id, scores);
            }
        }
        else if(levelData.Type == (int)LevelType.TJL)
        {
            // Records each cleared TJL id once.
            if (!GameRunningData.Instance.TJLScore.Contains(levelData.Id))
            {
                GameRunningData.Instance.TJLScore.Add(levelData.Id);
            }
        }

        MedalControler.RefreshLevelCountDailyTask(levelData);

        // Runs after the progress update because it reads newHardLevelFlag.
        RandomLoot(reward);

		// Persists the grants, progress and loot in a single save.
		GameRunningData.Save();

        CollectInfoManager.LevelComplete(new string[]{levelData.Id.ToString()});
    }

    protected void RandomLoot(LevelRewardData reward)
    {
        // The roll count comes from the quest stage; TJL levels whose GetTJLType is above 2 get
        // exactly one roll.
        int lootCount = BattleScene.Instance.quest.objectives_stage.lootCount;
        if(levelData.Type == (int)LevelType.TJL && Util.GetTJLType(levelData.Id) > 2)
        {
            lootCount = 1;
        }

        int heroFragmentNumber = 0;
        int weaponFragmentNumber = 0;
        List<int> golds = new List<int>();
        int goldNumber = 0;

        float lootWeaponFragmentProbability = reward.LootWeaponFragmentProbability;
        float lootHeroFragmentProbability = reward.LootHeroFragmentProbability;

        // When Util.GetLevel of the id from GetCurMaxStarID returns 1, the weapon fragment chance
        // is raised to 1.
        if (lootWeaponFragmentProbability > 0 && reward.LootWeaponFragment != 0)
        {
            int curStarId = Util.GetCurMaxStarID(true, reward.LootWeaponFragment);
            if (Util.GetLevel(curStarId) == 1)
            {
                lootWeaponFragmentProbability = 1;
            }
        }

        // A new furthest clear gets at least one roll, and its first positive fragment chance is
        // set to 1, weapon before hero.
        if (newHardLevelFlag)
        {
            if (lootCount == 0)
            {
                lootCount += 1;
            }

            if (lootWeaponFragmentProbability > 0)
            {
                lootWeaponFragmentProbability = 1;
            }
            else if (lootHeroFragmentProbability > 0)
            {
                lootHeroFragmentProbability = 1;
            }
        }
        // Each roll tries the hero fragment first, then the weapon fragment, using separate
        // Random.value draws; each fragment drops at most once, and any other roll adds a gold
        // pile. Example: 3 rolls, hero 0, weapon 1 gives the weapon fragment, then two gold piles.
        for (int i = 0; i < lootCount; i++)
        {
            if (Random.value < lootHeroFragmentProbability && heroFragmentNumber == 0)
            {
                heroFragmentNumber = reward.LootHeroFragmentAmount;
            }
            else if (Random.value < lootWeaponFragmentProbability && weaponFragmentNumber == 0)
            {
                weaponFragmentNumber = reward.LootWeaponFragmentAmount;
            }
            else
            {
                golds.Add(reward.LootGoldAmount);
                goldNumber += reward.LootGoldAmount;
            }
        }
        // The lottery roll is independent of the loot rolls.
        if (reward.LootLotteryAmount > 0 && Random.value < reward.LootLotteryProbability)
        {
            mLootLotteryAmount = reward.LootLotteryAmount;
        }

        // Only fragments or gold count here; a lottery-only result leaves this false.
        mLootFragment = heroFragmentNumber + weaponFragmentNumber + goldNumber > 0;


		Util.GetItem(Item_Type.CharacterFragment, reward.LootHeroFragment, heroFragmentNumber, false, HudType.None, false);
		Util.GetItem(Item_Type.WeaponFragment, reward.LootWeaponFragment, weaponFragmentNumber, false, HudType.None, false);
		Util.GetItem(Item_Type.Gold, reward.Gold, goldNumber, false, HudType.None, false);
        // The panel is filled while active and then hidden until AnimResultUI reveals it; its
        // count and baoxiangCount are read below.
        lootFragmentUI.gameObject.SetActive(true);
        lootFragmentUI.Show(reward.LootHeroFragment, heroFragmentNumber, reward.LootWeaponFragment, weaponFragmentNumber, mLootLotteryAmount, golds);

        lootFragmentUI.gameObject.SetActive(false);

        baoXiangEffect.SetChildActive(string.Empty);

        // Activates the chest effect children named "0" up to baoxiangCount-1, skipping any that
        // are absent.
        for (int i = 0; i < lootFragmentUI.baoxiangCount; i++)
        {
            Transform iTransform = baoXiangEffect.FindChild(i.ToString());
            if (iTransform != null)
            {
                iTransform.gameObject.SetActive(true);
            }
        }

        // Shifts the loot row left as items grow: count 1 gives x 0, 2 gives -40, any other gives
        // -80.
        if (lootFragmentUI.count == 1)
        {
            lootPos.localPosition = new Vector3(0, -76.5f, 0);
        }
        else if (lootFragmentUI.count == 2)
        {
            lootPos.localPosition = new Vector3(-40F, -76.5f, 0);
        }
        else
        {
            lootPos.localPosition = new Vector3(-80f, -76.5f, 0);
        }
    }

    public virtual void PanelDownFinish()
    {
        // The objective texts are filled before the animation coroutine starts.
        ShowAllUI();
        StartCoroutine(AnimResultUI());
    }

    public void PanelScoreIconsDown()
    {
        // Plays the sound for the score icons dropping in.
        AudioManager.PlaySound(AudioManager.PlayFilePath, 0.1f, 1f);
    }

    //=================================
    // 展示动画
    //=================================

    protected void ShowAllUI()
    {
        if(scoreTarget1 != null)
        {
            // Each target label is optional and is filled only when assigned.
            scoreTarget1.text = GlobalText.QuestScorePassLevel;
        }
		if(scoreTarget2 != null)
		{
	        if(levelData.QuestObjectiveType.Equals("Survive"))
	        {
				// Survive shows ScoreLife as it is; other objectives show it as a percentage.
				scoreTarget2.text = string.Format(GlobalText.QuestScoreSurvive, levelData.ScoreLife);
	        }
	        else
	        {
				scoreTarget2.text = string.Format(GlobalText.QuestScoreLife, Util.ToPercentage(levelData.ScoreLife));
	        }
		}

		if(scoreTarget3 != null)
		{
	        if(levelData.QuestObjectiveType.Equals("Escape"))
	        {
				// Escape and time objectives both format ScoreCombo, using different texts.
				scoreTarget3.text = string.Format(GlobalText.QuestScoreEscape, levelData.ScoreCombo);
	        }
	        else
	        {
				scoreTarget3.text = string.Format(GlobalText.QuestScoreTime, levelData.ScoreCombo);
	        }
		}

        string str = "{0}";
        GlobalText.QuestText.TryGetValue(levelData.QuestObjectiveType, out str);
        string type = levelData.QuestObjectiveType;
        string target = levelData.QuestObjectiveTarget.ToString();
        string[] lootIdStr = target.Split(new char[] { ',' });
        // Keeps the last comma-separated part; for example "3,7,12" gives "12".
        target = lootIdStr[lootIdStr.Length - 1];
        if(type.Equals("Escape"))
        {
            target = levelData.QuestObjectiveParam.ToString();
        }
        else if(type.Equals("Boss"))
        {
            // Boss objectives take a zombie id from the param and use that zombie's name, falling
            // back to "Boss".
            int bossId = (int)levelData.QuestObjectiveParam;
            ZombieData zombieData = DataManager.Zombies.GetObject(bossId);
            if(zombieData != null)
            {
                target = zombieData.Name;
            }
            else
            {
                target = "Boss";
            }
        }
    }

    private void SetExpUI(int mAddExp)
    {
        // Adds mAddExp to the experience held within the pre-reward level, then walks the
        // PlayerUpgrades rows to find the displayed level and progress.
        int lv = mPrePlayerLevel;
        int exp = mPrePlayerExp + mAddExp;
        float upgradeExp = 0;
        if (lv < 70)
        {
            PlayerUpgradesData data = null;
            int belowGradeExp = 0;
            // Example: level 5, exp 80, add 50 gives 130. Row 5 needs 100, so the running total is
            // 100 and 130 is not below it. Row 6 needs 120, so the total is 220 and 130 is below
            // it. The result is level 6 with 130-220+120=30 of 120.
            for (int j = lv; j < 70; j++)
            {
                data = DataManager.PlayerUpgrades.GetObject(j);
                belowGradeExp += data.Experience;
                if (exp < belowGradeExp)
                {
                    lv = j;
                    upgradeExp = data.Experience;
                    exp = exp - belowGradeExp + data.Experience;
                    break;
                }
            }
            // The walk passed row 69 without a break, so the display sits at the level 70 cap with
            // the leftover shown against the last row.
            if (upgradeExp == 0)//经验超过到 70 级的所有经验：满级
            {
                lv = 70;
                upgradeExp = data.Experience;
                exp -= belowGradeExp;
            }
        }
        else
        {
            // From level 70, the added experience is shown against row 69 without walking any
            // rows.
            upgradeExp = DataManager.PlayerUpgrades.GetObject(69).Experience;
            lv = 70;
        }

        playerExp.text = string.Format(GlobalText.LevelText, exp, upgradeExp);
        playerLevel.text = lv.ToString();
        playerExpBar.value = exp * 1.0F / upgradeExp;
    }

    //动态刷新金币和经验、武器亮起，星星增加
    protected virtual IEnumerator AnimResultUI()
    {
        // Thirty steps of 0.03 s each add a thirtieth of the reward; for example 90 gold goes up 3
        // per step. The final values are then set exactly, because float sums can fall short.
        int showNum = 30;
        float Show_BaseRewardGold = 0;
        float Show_BaseRewardExp = 0;

        float BaseRewardGoldRatio = (float)(baseRewardGold) / (float)showNum;
        float BaseRewardExpRatio = (float)(baseRewardExperience) / (float)showNum;
        while (showNum > 0)
        {
            Show_BaseRewardGold += BaseRewardGoldRatio;
            Show_BaseRewardExp += BaseRewardExpRatio;
            coinLabel.text = (int)Show_BaseRewardGold + string.Empty;
            expLabel.text = (int)Show_BaseRewardExp + string.Empty;
            SetExpUI((int)Show_BaseRewardExp);
            showNum--;
            AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0, 1f);
            yield return new WaitForSeconds(0.03f);
        }
        coinLabel.text = (baseRewardGold) + string.Empty;
        expLabel.text = (baseRewardExperience) + string.Empty;
        SetExpUI(baseRewardExperience);

        yield return new WaitForSeconds(0.6f);

        // VIP counts up a second time from the base to double the reward.
        if (mIsVip)
        {
            showNum = 30;
            float Show_extraGold = 0;
            float Show_extraExp = 0;

            float extraGoldRatio = (float)(baseRewardGold) / (float)showNum;
            float extraExpRatio = (float)(baseRewardExperience) / (float)showNum;
            while (showNum > 0)
            {
                Show_extraGold += extraGoldRatio;
                Show_extraExp += extraExpRatio;
                coinLabel.text = (int)((baseRewardGold) + Show_extraGold) + string.Empty;
                expLabel.text = (int)((baseRewardExperience) + Show_extraExp) + string.Empty;
                SetExpUI((int)(baseRewardExperience + Show_extraExp));
                showNum--;
                AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0, 1f);
                yield return new WaitForSeconds(0.03f);
            }

            coinLabel.text = (baseRewardGold * 2) + string.Empty;
            expLabel.text = (baseRewardExperience * 2) + string.Empty;
            SetExpUI(baseRewardExperience * 2);

            // Ends on the level and experience saved after the grants, replacing the values
            // SetExpUI computed from the snapshot.
            playerExp.text = string.Format(GlobalText.LevelText, mCurPlayerExp, mCurUpgradeExp);
            playerLevel.text = mCurPlayerLevel.ToString();
            playerExpBar.value = mCurPlayerExp * 1.0F / mCurUpgradeExp;
            yield return new WaitForSeconds(0.6f);
        }


        // The level-up dialog shows the old and new levels and holds the sequence for 2.5 s.
        if (mCurPlayerLevel > mPrePlayerLevel)
        {
            SimpleDialog dlg = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            dlg.ShowItem(Item_Type.Upgrade, mPrePlayerLevel, mCurPlayerLevel);
            AudioManager.PlaySound(AudioManager.LevelUpFilePath, 0.1f, 1f);
            yield return new WaitForSeconds(2.5F);
        }
        // Lights the icons "1" to "3" for the earned stars, pausing after each one.
        for (int i = 0;i<3;i++)
        {
            if (scores[i])
            {
                scoreIcons.FindChild((i + 1).ToString()).gameObject.SetActive(true);
                AudioManager.PlaySound(AudioManager.StarFilePath, 0.1f, 1f);
                yield return new WaitForSeconds(0.4f);
            }
        }

        if (mLootFragment)
        {
            yield return new WaitForSeconds(0.2f);
            AudioManager.PlaySound(AudioManager.OpenFilePath, 0.1f, 1f);

            // Sets "show" on each chest effect's Animator to play its opening.
            for (int i = 0; i < lootFragmentUI.baoxiangCount; i++)
            {
                Transform iTransform = baoXiangEffect.FindChild(i.ToString());
                if (iTransform != null)
                {
                    iTransform.GetComponentInChildren<Animator>().SetBool("show", true);
                }
            }
        }

        // Fragment or gold loot reveals the panel after the chest opens; a lottery-only result
        // reveals it at once.
        if (mLootFragment)
        {
            yield return new WaitForSeconds(0.5f);
            lootFragmentUI.gameObject.SetActive(true);
        }
        else if (mLootLotteryAmount > 0)
        {
            lootFragmentUI.gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(.8f);
        // The gift popup runs only when ShowOpenGift equals 1.
        if (PGIAPManager.sharedInstance.ShowOpenGift == 1)
        {
			// Below LevelId 5, gift 28 always opens. On a 45% roll its second argument is a
			// callback that opens gd and logs it.
			if( GameRunningData.Instance.LevelId < 5 )
			{//如果关卡小于5  必然弹出一次假礼盒    45%触发真礼盒
				if ( UnityEngine.Random.value < 0.45f )
				{//如果是45%触发真礼盒
					// gd is gift 12, or gift 10 when Util.IsHaveHero reports the hero in gift 12's
					// Gift1ExtraData.
					GiftData gd = DataManager.GiftDatas.GetObject(12);
					if(Util.IsHaveHero(gd.Gift1ExtraData))
					{
						gd = DataManager.GiftDatas.GetObject(10);  
					}

					GiftControler.Instance.ShowGiftDialog(
						DataManager.GiftDatas.GetObject(28),
						()=>{
							GiftControler.Instance.ShowGiftDialog(gd, null, null);
							CollectInfoManager.PopupGift(gd.TalkingDataID);
						},
						null);
				}
				else
				{//如果不是45%触发真礼盒  只显示假礼盒
					GiftControler.Instance.ShowGiftDialog(DataManager.GiftDatas.GetObject(28), null, null);
				}
			}
			else
			{//关卡大于等于5  就45%显示一个真礼盒
				// From LevelId 5 up, a 45% roll opens gd directly and logs it.
				if ( UnityEngine.Random.value < 0.45f)
				{
					GiftData gd = DataManager.GiftDatas.GetObject(12);
					if(Util.IsHaveHero(gd.Gift1ExtraData))
					{
						gd = DataManager.GiftDatas.GetObject(10);  
					}
						GiftControler.Instance.ShowGiftDialog(gd, null, null);
						CollectInfoManager.PopupGift(gd.TalkingDataID);
				}
			}
        }
        // Runs right after any gift dialog is opened, without waiting for it to close.
        ShowTouch();
    }


    protected void ShowGift()
    {
        // ShowTouch is passed as both callbacks, so either outcome hands control back.
        GiftControler.Instance.ShowWUQIGift(ShowTouch, ShowTouch);
    }

    protected void ShowTouch()
    {
    	// Forwards to the open battle stats HUD's controller.
    	BattleStatsPanelController controller = HudManager.Instance.GetOpenHud (HudType.PanelBattleStats).BaseWin as BattleStatsPanelController;
        controller.ShowTouch();
    }
}
