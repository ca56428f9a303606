using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
    /// <summary>The player at MainMenu with a save that has passed main levels up to currLevel.</summary>
    static void Start(int currLevel)
    {
        Player.Boot(null);
        PlayerPrefs.DeleteAll();
        GameRunningData.Instance = null;
        // A new server instance, so accounts and ranks from earlier tests are gone.
        ServerLogic.Instance = new ServerLogic();
        GameRunningData.Instance.CurrLevel = currLevel;
        GameRunningData.Save();
    }

    static Transform Open(HudType type)
    {
        Transform hud = HudManager.Instance.OpenHud(type).transform;
        // Lets the opening panel finish its setup before the test reads it.
        Engine.Run(Player.Settle);
        return hud;
    }

    static Transform Hud(HudType type)
    {
        HudBase hud = HudManager.Instance.GetOpenHud(type);
        return hud == null ? null : hud.transform;
    }

    static void Click(Transform t, string path = null)
    {
        Assert.Equal("", Player.Run("click " + Engine.PathOf(path == null ? t : t.Find(path))));
    }

    /// <summary>A click whose answer is a tip that shows for a second: read it at once.</summary>
    static string TipOf(Transform t)
    {
        // Notifies directly and reads the tip in the same frame, because it disappears after about
        // a second.
        UICamera.Notify(t.gameObject, "OnClick", null);
        return Tip();
    }

    static string Tip()
    {
        HudBase dialog = HudManager.Instance.GetOpenHud(HudType.PanelSimpleDialog);
        // All labels joined with "|", so the whole dialog can be compared as one string.
        return dialog == null ? null : string.Join("|", dialog.GetComponentsInChildren<UILabel>().Select(l => l.text));
    }

    static string Label(Transform t, string path)
    {
        return t.Find(path).GetComponent<UILabel>().text;
    }

    static bool Shown(Transform t, string path)
    {
        return t.Find(path).gameObject.activeInHierarchy;
    }

    /// <summary>A registered player with an endless score in the server's current season.</summary>
    static void EndlessPlayer(int score, int floor)
    {
        Start(12);
        ServerLogic.Instance.Regist("阿明", "", s => UserAccount.Instance.RegistSuccess(LitJson.JsonMapper.ToObject(s.Substring(2))), null);
        // The season end time is stored in seconds.
        ServerLogic.Instance.GetRankSeasonInfo(UserAccount.Instance.UID, s => GameRunningData.SaveData(Pref_Key.SeasonEndTime.ToString(),
            JsonUtil.getSeasonInfo(s, VipType.EndlessType.ToString()).EndTime.currenttimemillis() / 1000), null);
        GameRunningData.SaveData(Pref_Key.EndlessScore.ToString(), score);
        GameRunningData.SaveData(Pref_Key.EndlessLevel.ToString(), floor);
    }

    [Fact]
    public void TheMapShowsOpenLevelsWithTheirStarsAndALockedLevelRefuses()
    {
        Start(12);
        // Stars 1 and 3 of level 2 earned, so 2 of its 3 stars show.
        GameRunningData.Instance.LevelScore[2] = new bool[] { true, false, true };
        // Both outputs concatenated must be empty: loading and waiting alike must print nothing.
        Assert.Equal("", Player.Run("call MainmenuUIControler MainmenuUIControler.Invoke_StartGame") + Player.Run("wait 5"));
        Click(Hud(HudType.Level_PanelMain), "BtnMap");
        Transform zone = Hud(HudType.PanelMap).Find("Normal/Grid/1");

        Assert.Equal("第一章 市区", Label(Hud(HudType.PanelMap), "Title/1"));
        // With CurrLevel 12, level 2 is passed, 13 is current and 14 is locked.
        Assert.True(Shown(zone, "2/Type/Pass") && Shown(zone, "13/Type/Cur") && Shown(zone, "14/Type/Lock"));
        Assert.Equal(2, Enumerable.Range(0, 3).Count(i => Shown(zone, "2/Stars/" + i)));
        // Only level 2's 2 stars count toward the 15 that reward 0 needs; the zone reward test
        // fills exactly 15.
        Assert.Equal("2/15", Label(Hud(HudType.PanelMap), "Rewards/0/StarsSize"));

        Assert.Equal(GlobalText.MainLineLockTips, TipOf(zone.Find("14")));
        Assert.Null(Hud(HudType.PanelQuest));
    }

    [Fact]
    public void ALevelsQuestPanelShowsItsTargetsAndRewardsAndStartsTheBattleThroughLoading()
    {
        Start(12);
        Click(Open(HudType.PanelMap), "Normal/Grid/1/13");
        Transform quest = Hud(HudType.PanelQuest);

        Assert.Equal("市区·中山路13", Label(quest, "_questUI/m_Title"));
        Assert.Equal("360", Label(quest, "_questUI/m_GoldText"));
        Assert.Equal("980", Label(quest, "_questUI/m_Fighting"));
        Assert.Equal("用时不超过60秒", Label(quest, "_questUI/scoreTarget3"));
        Assert.False(Shown(quest, "shiyongWFZ"));

        Assert.Equal("", Player.Run("call " + Engine.PathOf(quest) + " QuestUIControler.Invoke_AcceptTask"));
        Assert.NotNull(Hud(HudType.PanelLoading));
        Assert.Equal(13, GameRunningData.Instance.LevelId);
    }

    [Fact]
    public void TJLLevelsShowTheirDailyTriesAndRestCountdownAndRefuseWithoutTries()
    {
        Start(12);
        GameRunningData.SaveTJLTypeCountData(1, -1);
        // The cooldown starts now, so the countdown shows 10:00, or a few seconds under it if time
        // passes.
        GameRunningData.SaveData(Pref_Key.TJLCoolDownTime.ToString() + 1, ServerTime.Instance.GetTime().currenttimemillis() / 1000);
        // All 3 tries spent, and no cooldown was saved, so there is no timer.
        GameRunningData.SaveTJLTypeCountData(2, -3);
        Transform streets = Open(HudType.PanelTJL).Find("StreetRoot");

        Assert.Equal("今日2/3", Label(streets, "10001/Type/1/Count"));
        Assert.Matches("^(10:00|09:5[0-9])$", Label(streets, "10001/Type/1/Unlock/Time/showTime"));
        Assert.Equal("重置副本", Label(streets, "10002/Type/2/Count"));
        Assert.False(Shown(streets, "10002/Type/2/Unlock/Time"));

        Assert.Equal(GlobalText.NotEnoughTimes, TipOf(streets.Find("10002/Type/2/Unlock")));
        Assert.Null(Hud(HudType.PanelTJLQuest));

        Click(streets, "10001/Type/1/Unlock");
        Transform quest = Hud(HudType.PanelTJLQuest);
        Assert.Equal("2", Label(quest, "TJLCount"));
        Assert.Equal("9000", Label(quest, "goldQuestUI/goldLevel_maxReward"));
    }

    [Fact]
    public void EndlessModeOffersFloorsByTheBestFloorAndItsShopSellsForEndlessGoldOnlyWhenThereIsEnough()
    {
        EndlessPlayer(6000, 23);
        GameRunningData.SaveData(Pref_Key.EndlessGold.ToString(), 12000);
        Click(Open(HudType.PanelEndLess), "mStreetItem");
        Transform floors = Hud(HudType.PanelEndlessQuest).Find("cengRoot");

        // With a best floor of 23, the list offers 11 and then 1, and the first is preselected.
        Assert.Equal(new[] { "11", "1" }, Enumerable.Range(0, floors.childCount).Select(i => Label(floors.GetChild(i), "cengUILable")));
        Assert.True(Shown(floors.GetChild(0), "selectShow"));
        Click(floors.GetChild(1));
        Assert.Equal(1, EndlessQuestUIControler.currSelectCeng);
        Assert.True(Shown(floors.GetChild(1), "selectShow") && !Shown(floors.GetChild(0), "selectShow"));

        Click(Hud(HudType.PanelEndLess), "BtnShop");
        Transform shop = Hud(HudType.PanelEndlessShop);
        Assert.Equal("12000", Label(shop, "mEndlessGold"));
        Transform item = shop.Find("Shop/Grid").GetChild(0);
        Assert.Equal(2, shop.Find("Shop/Grid").childCount);
        Assert.Equal("", Player.Run("call " + Engine.PathOf(item) + " ShopBoxItem_Weapon.Click"));
        // 12000 - 3000 = 9000; each purchase gives 5 fragments.
        Assert.Equal(9000, GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0));
        Assert.Equal(5, GameRunningData.Instance.WeaponFragments[2201]);
        // Exactly the 3000 price, so this purchase still goes through and leaves 0.
        GameRunningData.SaveData(Pref_Key.EndlessGold.ToString(), 3000);
        Assert.Equal("", Player.Run("call " + Engine.PathOf(item) + " ShopBoxItem_Weapon.Click"));
        Assert.Equal(10, GameRunningData.Instance.WeaponFragments[2201]);
        // Called directly so the short-lived tip can be read at once.
        item.GetComponent<ShopBoxItem_Weapon>().Click();
        Assert.Equal(GlobalText.Not_Enough_SLB, Tip());
        Assert.Equal(0, GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0));
    }

    [Fact]
    public void TheRankPanelShowsMyRankScoreAndTheSeasonsEnd()
    {
        EndlessPlayer(6000, 23);
        Transform endless = Open(HudType.PanelEndLess);

        Assert.Equal("1", Label(endless, "m_MyRank"));
        Assert.Equal("6000", Label(endless, "m_MyFighting"));
        Assert.Equal("23", Label(endless, "m_MyCeng"));
        // The rank list shows 13 rows.
        Assert.Equal(13, endless.Find("Rank/Grid").childCount);
        Assert.Contains("天结束", Label(endless, "seasonTime/showTime"));
        Assert.True(Shown(endless, "gloryPrompt"));
    }

    [Fact]
    public void AnEndlessRunsScoreAndFloorReachTheRankWhenItEndsAndSpendTheDaysTry()
    {
        EndlessPlayer(0, 0);
        GameRunningData.Instance.ShowDailyAwards = Util.GetCurrentTime();
        Open(HudType.PanelEndLess);
        // 3000001 is the endless level, started at floor 1.
        GameRunningData.Instance.LevelId = 3000001;
        EndlessQuestUIControler.currSelectCeng = 1;
        Player.Run("scene Battle");
        BattleScene scene = BattleScene.Instance;
        for (int floor = 1; floor <= 2; floor++)
        {
            BattleTests.Spawn(scene, 101, 3f).Die();
            // Removing the spawners stops new enemies, so killing the spawned one clears the
            // floor.
            foreach (CharacterSpawner spawner in scene.GetComponents<CharacterSpawner>())
                Object.Destroy(spawner);
            Engine.Run(2f);
        }
        // The hero's death opens the revive gift; closing it ends the run.
        scene.GetHero().Die();
        Engine.Run(3f);
        Assert.Equal("", Player.Run("call HudManager/ShowHudRoot/GiftFuHuoEndless Gift.CloseOwn"));

        Player.Run("scene Level");
        Transform endless = Hud(HudType.PanelEndLess);
        // Two floors cleared give score 20 and floor 2.
        Assert.Equal("20", Label(endless, "m_MyFighting"));
        Assert.Equal("2", Label(endless, "m_MyCeng"));
        // The rank is 1-based, while the child index is 0-based.
        Assert.Equal("20", Label(endless.Find("Rank/Grid").GetChild(int.Parse(Label(endless, "m_MyRank")) - 1), "m_Score"));
        Assert.True(Shown(endless, "levelCountIsZero"));
        endless.GetComponent<EndlessUIControler>().ResetTimes();
        // Resetting gives back one try for the day.
        Assert.Equal(1, GameRunningData.GetTJLTypeCount((int)TJLType.ENDLESS));
    }

    [Fact]
    public void SeasonRewardsCanBeClaimedOnceASeasonAndANewSeasonClearsScoreAndClaims()
    {
        EndlessPlayer(6000, 23);
        GloryData first = DataManager.Glorys.GetObject(1001);
        // Glory 1003 cannot be reached (-1), 1001 can be claimed (1), and once received it returns
        // 0.
        Assert.Equal(-1, RankControler.RewardCanGet(DataManager.Glorys.GetObject(1003)));
        Assert.Equal(1, RankControler.RewardCanGet(first));
        GameRunningData.Instance.ReceivedAchievement.AddRange(new[] { 1001, 1002, 11 });
        Assert.Equal(0, RankControler.RewardCanGet(first));
        Assert.Empty(RankControler.GetAllAchievementDataShouldShow(null));

        // An end time of 1 second is long past, so opening the panel starts a new season.
        GameRunningData.SaveData(Pref_Key.SeasonEndTime.ToString(), 1L);
        Open(HudType.PanelEndLess);
        Assert.Equal(0, GameRunningData.LoadData(Pref_Key.EndlessScore.ToString(), -1));
        // Only the season glories are cleared; 11 stays.
        Assert.Equal(new[] { 11 }, GameRunningData.Instance.ReceivedAchievement);
        Assert.Equal("0", Label(Hud(HudType.PanelEndLess), "m_MyRank"));
    }

    [Fact]
    public void ZoneStarRewardsAreGivenOnceWhenEnoughStars()
    {
        Start(12);
        for (int id = 1; id <= 5; id++) GameRunningData.Instance.LevelScore[id] = new bool[] { true, true, true };
        Transform map = Open(HudType.PanelMap);

        Click(map, "Rewards/1");
        // Reward 1 needs more stars than the 15 given, so it pays nothing.
        Assert.Equal(0, GameRunningData.Instance.GemSize);
        Click(map, "Rewards/0");
        // The second click pays nothing, so gems stay at 20.
        Click(map, "Rewards/0");
        Assert.Equal(20, GameRunningData.Instance.GemSize);
        Assert.True(Shown(map, "Rewards/0/R1") && !Shown(map, "Rewards/0/R0"));
    }

    [Fact]
    public void EndlessNeedsHalfAnHourOfSeasonAndATryAndHardLevelsNeedTries()
    {
        EndlessPlayer(0, 0);
        // The season ends in 1000 seconds, less than half an hour, so a warning must be confirmed
        // first.
        GameRunningData.SaveData(Pref_Key.SeasonEndTime.ToString(), ServerTime.Instance.GetTime().currenttimemillis() / 1000 + 1000);
        Click(Open(HudType.PanelEndLess), "mStreetItem");
        Assert.NotNull(Hud(HudType.PanelDialog));
        Assert.Null(Hud(HudType.PanelEndlessQuest));
        Click(Hud(HudType.PanelDialog), "OtherTransform/ShowTips/root/Ok");
        Assert.NotNull(Hud(HudType.PanelEndlessQuest));

        // Spends the day's only endless try.
        GameRunningData.SaveTJLTypeCountData((int)TJLType.ENDLESS, -1);
        QuestUIControler endless = HudManager.Instance.OpenHud(HudType.PanelEndlessQuest).BaseWin as QuestUIControler;
        endless.InitData(DataManager.Levels.GetObject(3000001));
        endless.Invoke_AcceptTask();
        Assert.Equal(GlobalText.NotEnoughTimes, Tip());
        Assert.Null(Hud(HudType.PanelLoading));

        // All 3 tries of the hard level are spent.
        GameRunningData.SaveHardLevelCount(2000101, -3);
        Click(Open(HudType.PanelMap).Find("Tabs/3"));
        Assert.Equal(GlobalText.NotEnoughTimes, TipOf(Hud(HudType.PanelMap).Find("Hard/Grid/1/2000101")));
        Assert.Null(Hud(HudType.PanelQuest));
    }
}
