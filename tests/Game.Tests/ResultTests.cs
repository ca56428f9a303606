/*
 * Plays whole battles end to end through Player.Run script commands and checks the results panel,
 * the rewards saved in GameRunningData and the screens that follow. Start builds a save at a
 * chosen level, EnterFromMap walks from the main menu through the hub and map into a main level,
 * and PlayToTheEnd holds the stick right until the stats panel opens. Gift windows that pop up
 * along the way are closed unbought. Object paths are assembled from the constants below into the
 * HudManager window root.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests
{
    /// <summary>
    /// Windows are parented under this root, so every HUD path starts here.
    /// </summary>
    const string Huds = "HudManager/ShowHudRoot/";
    const string Stats = Huds + "PanelBattleStats";
    const string Win = Stats + "/_battleStatsPanelWin/";
    const string Upgrade = Huds + "BattleOverUpgrade/";

    /// <summary>The player at MainMenu with a save that has passed main levels up to currLevel; a strong hero
    /// (level 20 with a level 20 knife) wins the boss and gold levels.</summary>
    static void Start(int currLevel, bool strongHero = false)
    {
        Player.Boot(null);
        PlayerPrefs.DeleteAll();
        // A null instance is rebuilt on the next read from the preferences that were just cleared,
        // giving a fresh save.
        GameRunningData.Instance = null;
        ServerLogic.Instance = new ServerLogic();
        // A fixed seed makes enemies and drops repeat from run to run, so rewards and stars can be
        // asserted exactly.
        Random.InitState(7);
        GameRunningData.Instance.CurrLevel = currLevel;
        if (strongHero)
        {
            // Per the summary these values make a level 20 hero and a level 20 knife. The upgrade
            // page later shows the weapon value 120 as level 20 and 121 as 21.
            GameRunningData.Instance.HerosUpgradesFlag[2] = 220;
            GameRunningData.Instance.WeaponsUpgradesFlag[1] = 120;
        }
        // The save is persisted so that scenes loaded by the script read the prepared level and
        // upgrades.
        GameRunningData.Save();
    }

    /// <summary>
    /// Player.Run replies with an empty string on success, so any other reply fails the test and
    /// shows that reply.
    /// </summary>
    static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Assert.Equal("", Player.Run(line));
    }

    static HudBase Hud(HudType type)
    {
        // Returns null when the window is closed or hidden.
        return HudManager.Instance.GetOpenHud(type);
    }

    static string Label(string path)
    {
        return Engine.FindPath(path).GetComponent<UILabel>().text;
    }

    static bool Shown(string path)
    {
        // A missing path counts as not shown rather than throwing.
        Transform t = Engine.FindPath(path);
        return t != null && t.gameObject.activeInHierarchy;
    }

    /// <summary>From MainMenu through the hub and the map into a main level.</summary>
    static void EnterFromMap(int level)
    {
        // The map button is addressed as Normal/Grid/1/ followed by the level number, so the level
        // argument chooses which button is clicked.
        Run("call MainmenuUIControler MainmenuUIControler.Invoke_StartGame", "wait 5",
            "click " + Huds + "Level_PanelMain/BtnMap", "click " + Huds + "PanelMap/Normal/Grid/1/" + level,
            "call " + Huds + "PanelQuest QuestUIControler.Invoke_AcceptTask", "wait 3");
        CloseGifts();
    }

    // 开场的尊享礼包、死后的复活礼包：不买，关掉
    static void CloseGifts()
    {
        // Each gift that is open is closed through its own Gift.CloseOwn.
        foreach (HudType gift in new[] { HudType.GiftZunXiang, HudType.GiftFuHuoFirst, HudType.GiftFuHuo })
            if (Hud(gift) != null)
                Run("call " + Huds + gift + " Gift.CloseOwn");
    }

    /// <summary>Runs right (slashing or not) until the level ends and its stats panel opens.</summary>
    static void PlayToTheEnd(bool slash)
    {
        Run("axis Horizontal 1", "axis Fire " + (slash ? 1 : 0));
        // The loop is capped at 60 rounds of 5 s, so a level that never ends fails the assertion
        // below instead of hanging. Gifts are closed each round because a revive gift can open
        // after a death.
        for (int i = 0; i < 60 && Hud(HudType.PanelBattleStats) == null; i++)
        {
            Run("wait 5");
            CloseGifts();
        }
        // The axes are released so input does not carry into the menus that follow.
        Run("axis Horizontal 0", "axis Fire 0");
        Assert.NotNull(Hud(HudType.PanelBattleStats));
    }

    [Fact]
    public void ANewPlayerWinsTheTutorialBattleAndGoesOnToTheHubAtLevelZero()
    {
        const string Guide = Huds + "PanelGuide";
        // Booting with an empty save starts the tutorial battle directly from the main menu.
        Player.Boot(null);
        PlayerPrefs.DeleteAll();
        GameRunningData.Instance = null;
        Run("call " + Huds + "PanelDialog/OtherTransform/Copyright DialogBean.OnOkClick",
            "call MainmenuUIControler MainmenuUIControler.Invoke_StartGame", "wait 3");
        // A new save begins with the tutorial, whose level id is 0.
        Assert.Equal(0, BattleScene.Instance.levelData.Id);
        // 指引：点屏幕、摇杆、开火；到撤离街道的指引时跳过它，跑到撤离点，关卡结束的指引点过去才结算
        Run("click " + Guide, "click " + Guide, "axis Horizontal 1", "wait 5", "axis Fire 1");
        // Holding the stick and fire for 60 s brings up the escape street guide, which is skipped.
        Run("axis Horizontal 1", "axis Fire 1", "wait 60", "click Street_Escape(Clone)", "click Street_Escape(Clone)/Skip");
        Run("axis Horizontal 1", "wait 5");
        // Reaching the end does not settle the level: CurrLevel is still -1 and no stats panel
        // opens until the last guide is clicked.
        Assert.Equal(-1, GameRunningData.Instance.CurrLevel);
        Assert.Null(Hud(HudType.PanelBattleStats));
        Run("click " + Guide);
        Assert.True(Shown(Win + "coinLabel"));
        // The settlement itself moves CurrLevel to 0 and grants the reward, so the gold read next
        // already includes it.
        Assert.Equal(0, GameRunningData.Instance.CurrLevel);
        int gold = GameRunningData.Instance.GoldSize;

        // 面板落下的动画结束：金币经验滚动、星星亮起，然后点屏幕继续
        Run("call " + Stats + " BattleStatsPanelController.PanelDownFinish", "wait 4");
        Assert.Equal("100", Label(Win + "coinLabel"));
        // 50 experience out of 100 shows that level 1 needs 100 experience.
        Assert.Equal("50/100", Label(Win + "playerExp"));
        Assert.True(Shown(Stats + "/TouchText"));
        Run("call " + Stats + " BattleStatsPanelController.OnClickContinue");
        // 新手指引结束后的新手礼包：不买，关掉，进基地；奖励只给了一次
        Run("call " + Huds + "GiftFirst Gift.CloseOwn", "wait 3");

        Assert.Equal("Level", Engine.CurrentScene);
        // Continuing and closing the beginner gift gives no second reward.
        Assert.Equal(gold, GameRunningData.Instance.GoldSize);
        Assert.NotNull(Hud(HudType.Level_PanelMain));
        // Dropping the instance reloads it from the preferences, showing the level was persisted
        // and not only held in memory.
        GameRunningData.Instance = null;
        Assert.Equal(0, GameRunningData.Instance.CurrLevel);
        Assert.Equal(50, GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0));
    }

    [Fact]
    public void AFourWaveSurviveLevelIsWonWhenItsFourthWaveIsCleared()
    {
        // Starting with CurrLevel 2 unlocks map level 3.
        Start(2, true);
        EnterFromMap(3);
        PlayToTheEnd(true);
        // The stage counter reaches 4 only when the fourth wave is cleared, which ends the level.
        Assert.Equal(4, BattleScene.Instance.currHeroStage);
        Assert.True(Shown(Win + "coinLabel"));
        Assert.Equal(3, GameRunningData.Instance.CurrLevel);
    }

    [Fact]
    public void AnEscapeLevelIsWonWhenTheHeroReachesItsEndInTime()
    {
        Start(1, true);
        EnterFromMap(2);
        PlayToTheEnd(true);
        // A live hero at the end shows that the escape was won by reaching the exit and not by
        // running out of time.
        Assert.True(BattleScene.Instance.GetHero().life > 0);
        Assert.True(Shown(Win + "coinLabel"));
        Assert.Equal(2, GameRunningData.Instance.CurrLevel);
    }

    [Fact]
    public void AWonLevelGivesItsRewardsAndAFirstFragmentOnceOpensTheNextLevelAndShowsTheLevelUp()
    {
        Start(3, true);
        // Starting at 50 experience makes the 80 earned here overflow into a level-up.
        GameRunningData.SaveData(Pref_Key.Player_Experience.ToString(), 50);
        EnterFromMap(4);
        int gold = GameRunningData.Instance.GoldSize;
        PlayToTheEnd(true);

        // 第一次通关：180 金币、80 经验（升到 2 级）、必得一个碎片，下一关开启
        Assert.Equal(gold + 180, GameRunningData.Instance.GoldSize);
        Assert.Equal(2, GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1));
        // Experience runs 50 + 80 = 130; level 1 needs 100, so the player reaches level 2 with 30
        // left over.
        Assert.Equal(30, GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0));
        Assert.Equal(1, GameRunningData.Instance.HeroFragments[301]);
        Assert.Equal(4, GameRunningData.Instance.CurrLevel);
        // The stars saved for level 4 are compared below against the score icons the panel lights.
        bool[] stars = GameRunningData.Instance.LevelScore[4];

        Run("call " + Stats + " BattleStatsPanelController.PanelDownFinish", "wait 1.5");
        // The level-up dialog shows the new level once the panel has dropped.
        Assert.Equal("2", Label(Huds + "PanelSimpleDialog/OtherTransform/Upgrade"));
        Run("wait 5");
        // The lit icons 1 to 3 must match the saved stars one for one.
        Assert.Equal(stars, Enumerable.Range(1, 3).Select(i => Shown(Win + "scoreIcons/" + i)).ToArray());
        Assert.Equal("x1", Label(Win + "lootFragmentUI/HeroLoot/Text"));

        // 继续：结算后的升级页；奖励不再重复给
        Run("call " + Stats + " BattleStatsPanelController.OnClickContinue");
        Assert.True(Shown(Upgrade + "btn_NextLevel"));
        // Gold and fragments are unchanged after continuing, because the reward was given once at
        // settlement.
        Assert.Equal(gold + 180, GameRunningData.Instance.GoldSize);
        Assert.Equal(1, GameRunningData.Instance.HeroFragments[301]);
        Run("call " + Huds + "BattleOverUpgrade BattleOverUpgrade.NextLevel", "wait 3");
        // Next level loads the level after the one just won.
        Assert.Equal(5, BattleScene.Instance.levelData.Id);
    }

    [Fact]
    public void ALostLevelShowsTheLosePanelRetriesFromTheUpgradePageAndGoesBackToTheMap()
    {
        // No strong hero is set, and PlayToTheEnd(false) does not slash, so the level is lost.
        Start(4);
        EnterFromMap(5);
        PlayToTheEnd(false);
        Assert.True(Shown(Stats + "/_battleStatsPanelLose"));
        Assert.False(Shown(Stats + "/_battleStatsPanelLose/recommend1"));
        Assert.True(Shown(Stats + "/_battleStatsPanelLose/recommend2"));
        // A loss saves no stars for the level.
        Assert.False(GameRunningData.Instance.LevelScore.ContainsKey(5));

        Run("call " + Stats + " BattleStatsPanelController.PanelDownFinish",
            "call " + Stats + " BattleStatsPanelController.OnClickContinue");
        // The upgrade page after a loss has no next-level button.
        Assert.False(Shown(Upgrade + "btn_NextLevel"));
        // Again reloads the same level.
        Run("call " + Huds + "BattleOverUpgrade BattleOverUpgrade.Again", "wait 3");
        Assert.Equal(5, BattleScene.Instance.levelData.Id);
        CloseGifts();

        PlayToTheEnd(false);
        Run("call " + Stats + "/_battleStatsPanelLose BattleStatsPanelLose.ReturnLevel", "wait 3");
        Assert.NotNull(Hud(HudType.PanelMap));
        // Returning to the map after a loss keeps CurrLevel where it was.
        Assert.Equal(4, GameRunningData.Instance.CurrLevel);
    }

    [Fact]
    public void TheGoldLevelPaysForTheBossDamageWithItsExtraTimeUpToItsMaximumAndOffersNoNextLevel()
    {
        Start(12, true);
        // The gold level is entered from the hub's gold-level button, and Degree/1 picks the first
        // difficulty before the task is accepted.
        Run("call MainmenuUIControler MainmenuUIControler.Invoke_StartGame", "wait 5",
            "click " + Huds + "Level_PanelMain/BtnTJL", "click " + Huds + "PanelTJL/StreetRoot/10001/Type/1/Unlock", "click " + Huds + "PanelTJLQuest/Degree/1",
            "call " + Huds + "PanelTJLQuest QuestTJLUIControler.Invoke_AcceptTask", "wait 3");
        CloseGifts();
        int gold = GameRunningData.Instance.GoldSize;
        PlayToTheEnd(true);

        // 60 秒加上打到第二、三段血时各加的 10 秒；打掉的血一半换金币，S 级翻倍加底金 500，封顶 3000
        Assert.Equal("+20", Label("BattleUIController/goldLevel_ExtraTime/extraTime"));
        Assert.True(Shown(Stats + "/_battleStatsPanelGold"));
        // The reward is capped, so the gold rises by exactly 3000 whatever the damage.
        Assert.Equal(gold + 3000, GameRunningData.Instance.GoldSize);
        Assert.Equal(2, GameRunningData.GetTJLTypeCount(1));
        // The best result is saved in a dictionary keyed per gold level, holding the capped 3000.
        Assert.Equal(3000, GameRunningData.Load<Dictionary<int, int>>(Pref_Key.GoldLevel_Record.ToString())[1000101]);
        // Eight seconds let the coin label count up to its final value and the grade icon appear.
        Run("call " + Stats + " BattleStatsPanelController.PanelDownFinish", "wait 8");
        Assert.Equal("3000", Label(Stats + "/_battleStatsPanelGold/coinLabel"));
        Assert.True(Shown(Stats + "/_battleStatsPanelGold/scoreIcons/S"));
        Assert.True(Shown(Stats + "/TouchText"));

        // 继续：黄金本的升级页没有“下一关”
        Run("call " + Stats + " BattleStatsPanelController.OnClickContinue");
        Assert.NotNull(Hud(HudType.BattleOverUpgrade));
        // The gold level offers no next level on its upgrade page.
        Assert.False(Shown(Upgrade + "btn_NextLevel"));
    }

    [Fact]
    public void TheUpgradePageAfterABattleSpendsWhatItsOffersSay()
    {
        Start(4, true);
        // Player level 30 is high enough for the weapon upgrade offered below.
        GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), 30);
        GameRunningData.Instance.GoldSize = 1000;
        EnterFromMap(5);
        PlayToTheEnd(true);
        // The wait lets the stats panel finish before Continue opens the upgrade page.
        Run("wait 8", "call " + Stats + " BattleStatsPanelController.OnClickContinue");
        int gold = GameRunningData.Instance.GoldSize;
        // The page shows the player's current gold, and that value is checked again after
        // spending.
        Assert.Equal(gold.ToString(), Label(Upgrade + "m_Price/Gold"));

        string weapon = Upgrade + "heroWeaponRoot/0/BattleOverUpgradeItem(Clone)";
        Assert.Equal("20", Label(weapon + "/currLevel"));
        // Upgrading the weapon from 20 to 21 costs 840, and the click spends exactly that amount.
        Assert.Equal("840", Label(weapon + "/m_Price/price"));
        Run("call " + weapon + " BattleOverUpgradeItem.OnUpgradeClick");
        Assert.Equal(gold - 840, GameRunningData.Instance.GoldSize);
        Assert.Equal(121, GameRunningData.Instance.WeaponsUpgradesFlag[1]);
        Assert.Equal("21", Label(weapon + "/currLevel"));
        Assert.Equal((gold - 840).ToString(), Label(Upgrade + "m_Price/Gold"));
    }

    [Fact]
    public void AReplayedLevelKeepsTheBestStarsAndTheFurthestLevelAndGivesNoFragment()
    {
        Start(5, true);
        // One star is saved for level 4 beforehand, so the replay must raise it to three and never
        // lower it.
        GameRunningData.Instance.LevelScore[4] = new bool[] { true, false, false };
        GameRunningData.Save();
        // VIP doubles both gold and experience.
        GameRunningData.SaveData(Pref_Key.HasVIP.ToString(), true);
        EnterFromMap(4);
        int gold = GameRunningData.Instance.GoldSize;
        int fragments = GameRunningData.Instance.HeroFragments[301];
        PlayToTheEnd(true);

        Assert.Equal(new[] { true, true, true }, GameRunningData.Instance.LevelScore[4]);
        // Replaying an earlier level does not move CurrLevel back from 5.
        Assert.Equal(5, GameRunningData.Instance.CurrLevel);
        // The fragment is given only on a first clear.
        Assert.Equal(fragments, GameRunningData.Instance.HeroFragments[301]);
        // VIP：金币和经验翻倍
        Assert.Equal(gold + 2 * 180, GameRunningData.Instance.GoldSize);
        // Doubled experience is 2 × 80 = 160 from 0. Level 1 needs 100, so 60 remains at level 2.
        Assert.Equal(2 * 80 - 100, GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0));
    }

    [Fact]
    public void AnUpgradeOfferIsRefusedAboveThePlayersLevelAndWithoutEnoughGoldAndSpendsNothing()
    {
        Start(4, true);
        // At player level 20 the level 20 weapon cannot be raised, so the upgrade is refused with
        // a level-limit message and the experience gift opens.
        GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), 20);
        GameRunningData.Instance.GoldSize = 1000;
        EnterFromMap(5);
        PlayToTheEnd(true);
        Run("wait 8", "call " + Stats + " BattleStatsPanelController.OnClickContinue");
        int gold = GameRunningData.Instance.GoldSize;
        string weapon = Upgrade + "heroWeaponRoot/0/BattleOverUpgradeItem(Clone)";

        Run("call " + weapon + " BattleOverUpgradeItem.OnUpgradeClick");
        Assert.Equal(GlobalText.SimpleText_PlayLevelLimit, Label(Huds + "PanelSimpleDialog/OtherTransform/Text"));
        Assert.NotNull(Hud(HudType.GiftExp));

        GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), 30);
        // 839 is one short of the 840 price, so the second attempt fails on gold alone. It opens
        // the beginner gift and leaves gold and the upgrade unchanged.
        GameRunningData.Instance.GoldSize = 839;
        Run("call " + weapon + " BattleOverUpgradeItem.OnUpgradeClick");
        Assert.NotNull(Hud(HudType.GiftFirst)); // 缺金币：弹出礼包
        Assert.Equal(839, GameRunningData.Instance.GoldSize);
        Assert.Equal(120, GameRunningData.Instance.WeaponsUpgradesFlag[1]);
    }
}
