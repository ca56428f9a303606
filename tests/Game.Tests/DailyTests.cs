/*
 * Exercises the hub's daily systems from the Level scene: sign-in awards, VIP panel and billing,
 * mail, slot machine, wheel with its daily task, achievements and analytics events. Start resets
 * boot, prefs, running data, platform and server time to a fixed morning before loading Level,
 * then seeds Unity's RNG. Open opens a HUD by type and runs 2s; Click requires the script click to
 * return an empty string; Register signs up through ServerLogic and passes the reply's JSON to
 * UserAccount, which the mail tests need.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class DailyTests
{
    /// <summary>
    /// Fixed server time so daily resets, countdowns and free spins are the same every run; tests
    /// move it by days or hours.
    /// </summary>
    static readonly DateTime Morning = new DateTime(2024, 5, 1, 10, 0, 0);

    static void Start()
    {
        Player.Boot(null);
        PlayerPrefs.DeleteAll();
        GameRunningData.Instance = null;
        // Non-mobile platform; the analytics test expects no events here.
        Application.platform = RuntimePlatform.LinuxPlayer;
        ServerTime.Instance.SetTime(Morning);
        Player.Run("scene Level");
        // Seeded after the scene load, so it governs the spins and rolls the tests trigger.
        UnityEngine.Random.InitState(7);
    }

    static T Open<T>(HudType type) where T : BaseWin
    {
        // Casts the opened HUD's BaseWin to T, so a wrong type throws; 2s then run before
        // returning.
        T win = (T)HudManager.Instance.OpenHud(type).BaseWin;
        Engine.Run(2);
        return win;
    }

    static string Text(Component under, string path)
    {
        return under.transform.Find(path).GetComponent<UILabel>().text;
    }

    static void Click(Transform t)
    {
        // Player.Run must return an empty string for the click, as this assertion demands.
        Assert.Equal("", Player.Run("click " + Engine.PathOf(t)));
    }

    static void Register()
    {
        // Second part of the reply after '|' is parsed as JSON for RegistSuccess; no failure
        // callback is given.
        ServerLogic.Instance.Regist("测试员", string.Empty, s => UserAccount.Instance.RegistSuccess(JsonMapper.ToObject(s.Split('|')[1])), null);
    }

    [Fact]
    public void TheDaysAwardIsShownClaimedOnceRefusedTheSecondTimeAndTheNextOneComesTheNextDay()
    {
        Start();
        Click(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain).transform.Find("BtnDaily"));
        DailyAwardsUIControler panel = (DailyAwardsUIControler)HudManager.Instance.GetOpenHud(HudType.PanelDailyAwards).BaseWin;
        Engine.Run(0.5f);
        Transform day1 = panel.dailyAwardBoxUIGrid.GetChild(0);
        // Thirty days with day 1 current.
        Assert.Equal(30, panel.dailyAwardBoxUIGrid.childCount);
        Assert.Equal("金币", Text(day1, "Name"));
        Assert.True(day1.Find("CurrDay").gameObject.activeSelf);
        Assert.Equal("签到领取", panel.ReceiveButton.text);

        // First claim pays 1000 gold, marks day 1 taken and day 2 current.
        panel.OnDailyReceiveClick();
        Engine.Run(2);
        Assert.Equal(1000, GameRunningData.Instance.GoldSize);
        Assert.Equal("明日领取", panel.ReceiveButton.text);
        Assert.True(panel.dailyAwardBoxUIGrid.GetChild(0).Find("Get").gameObject.activeSelf);
        Assert.True(panel.dailyAwardBoxUIGrid.GetChild(1).Find("CurrDay").gameObject.activeSelf);

        // Same-day second claim pays nothing and closes the panel; CanReceive(0) turns false.
        panel.OnDailyReceiveClick();
        Engine.Run(1);
        Assert.Equal(1000, GameRunningData.Instance.GoldSize);
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelDailyAwards));
        Assert.False(DailyAwardsUIControler.CanReceive(0));

        // Next day and a Level reload: day 2 pays 20 gems, gold stays 1000.
        ServerTime.Instance.SetTime(Morning.AddDays(1));
        Player.Run("scene Level");
        panel = Open<DailyAwardsUIControler>(HudType.PanelDailyAwards);
        Assert.Equal("签到领取", panel.ReceiveButton.text);
        panel.OnDailyReceiveClick();
        Assert.Equal(20, GameRunningData.Instance.GemSize);
        Assert.Equal(1000, GameRunningData.Instance.GoldSize);
    }

    [Fact]
    public void TheAwardDaysGoRoundAfterThirty()
    {
        Start();
        // Last slot 30 saved for key 0: getLastSlotData gives Id 29 and the 30th child is current.
        GameRunningData.Save(Pref_Key.DailyAward_LastWitch.ToString(), new System.Collections.Generic.Dictionary<int, int> { { 0, 30 } });
        Assert.Equal(29, DailyAwardsControler.Instance.getLastSlotData(0).Id);
        DailyAwardsUIControler panel = Open<DailyAwardsUIControler>(HudType.PanelDailyAwards);
        Assert.True(panel.dailyAwardBoxUIGrid.GetChild(29).Find("CurrDay").gameObject.activeSelf);
        // Claiming pays 20 gems and wraps to day 1, slot Id 1.
        panel.OnDailyReceiveClick();
        Assert.Equal(20, GameRunningData.Instance.GemSize);
        Assert.Equal(1, DailyAwardsControler.Instance.CurrDay(0));
        Assert.Equal(1, DailyAwardsControler.Instance.getCurrSlotData(0).Id);
    }

    [Fact]
    public void TheVipPanelOpensFromTheHubShowsEachLevelAndItsBuyingGoesToBilling()
    {
        Start();
        Click(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain).transform.Find("BtnVip"));
        PanelVipControler panel = (PanelVipControler)HudManager.Instance.GetOpenHud(HudType.GiftVipBox).BaseWin;
        Assert.Equal("青铜至尊", Text(panel, "Text1"));
        Assert.Equal("12元购买", panel.buttonText.text);
        Assert.Equal("x1000", panel.dailyget[0].count.text);
        // Countdown at the fixed morning reads 14:00:00 or seconds less.
        Assert.Matches("^钻石领取倒计时:(14:00:00|13:59:..)$", Text(panel, "VipRewardCountdown/showTime"));

        // VIP3 changes title, price and third daily count, and shows its own reward node.
        Click(panel.transform.Find("VIP3"));
        Assert.Equal("黄金至尊", Text(panel, "Text1"));
        Assert.Equal("68元购买", panel.buttonText.text);
        Assert.Equal("x300", panel.dailyget[2].count.text);
        Assert.True(panel.transform.Find("aloneRoot/3").gameObject.activeSelf);

        // Without payment the buy fails: no VIP3 days and Buy_Fail shown.
        Click(panel.transform.Find("Btn_Buy"));
        Assert.Equal(0, VipControler.Instance.GetVIPLeft(VIPFLAG.VIP3));
        Assert.True(HudManager.Instance.GetOpenHud(HudType.PanelDialog).transform.Find("OtherTransform/Buy_Fail").gameObject.activeSelf);

        // After SetPaidForTest(33) the buy grants VIP3 only (VIP1 stays 0) and XQ shows a second
        // later.
        PGIAPManager.sharedInstance.SetPaidForTest(33);
        Click(panel.transform.Find("Btn_Buy"));
        Assert.Equal(1, VipControler.Instance.GetVIPLeft(VIPFLAG.VIP3));
        Assert.Equal(0, VipControler.Instance.GetVIPLeft(VIPFLAG.VIP1));
        Engine.Run(1);
        Assert.True(panel.transform.Find("XQ").gameObject.activeSelf);
    }

    [Fact]
    public void MailIsListedReadAcceptedOnceAndDeleted()
    {
        Start();
        Register();
        MailUIControler panel = Open<MailUIControler>(HudType.PanelMail);
        // Three mails after registering; the second is the opening award.
        Assert.Equal(3, panel.mailRoot.childCount);
        Assert.Equal("开服奖励", Text(panel.mailRoot.GetChild(1), "_Title"));

        // Clicking it pays 5000 gold and removes it; a server refresh neither returns it nor pays
        // again.
        Click(panel.mailRoot.GetChild(1));
        Assert.Equal(5000, GameRunningData.Instance.GoldSize);
        Assert.Equal(2, panel.mailRoot.childCount);
        panel.RefreshService();
        Engine.Run(1);
        Assert.Equal(2, panel.mailRoot.childCount);
        Assert.Equal(5000, GameRunningData.Instance.GoldSize);

        // Opening the first mail records it as checked in prefs and offers delete, leaving one
        // mail after.
        Click(panel.mailRoot.GetChild(0));
        MailInfoUIControler info = (MailInfoUIControler)HudManager.Instance.GetOpenHud(HudType.PanelMailInfo).BaseWin;
        Assert.Equal("欢迎来到游戏", info.title.text);
        Assert.Equal("删除", info.buttonText.text);
        Assert.True(GameRunningData.LoadData(Pref_Key.MailIsCheck.ToString() + panel.mails[0].EmailID, false));
        info.DeletMail();
        Engine.Run(1);
        Assert.Equal(1, panel.mailRoot.childCount);

        Click(panel.mailRoot.GetChild(0));
        info = (MailInfoUIControler)HudManager.Instance.GetOpenHud(HudType.PanelMailInfo).BaseWin;
        // The last mail offers accept; DeletMail pays 2000 gold and 50 gems and empties the list.
        Assert.Equal("领取", info.buttonText.text);
        info.DeletMail();
        Engine.Run(1);
        Assert.Equal(7000, GameRunningData.Instance.GoldSize);
        Assert.Equal(50, GameRunningData.Instance.GemSize);
        Assert.Equal(0, panel.mailRoot.childCount);
    }

    [Fact]
    public void DeletingCheckedMailKeepsUnreadAndAwardMail()
    {
        Start();
        Register();
        MailUIControler panel = Open<MailUIControler>(HudType.PanelMail);
        foreach (MailBean mail in panel.mails)
            mail.IsChecked = true;
        // Checking every mail and deleting the checked ones leaves 2 rows, the award mail first.
        panel.DeleteAllCheckedMail();
        Engine.Run(1);
        Assert.Equal(2, panel.mailRoot.childCount);
        Assert.Equal("开服奖励", Text(panel.mailRoot.GetChild(0), "_Title"));
    }

    [Fact]
    public void TheSlotMachineGivesTheRolledPrizeFreeFirstThenForGemsUntilTheCountdownEnds()
    {
        Start();
        SlotUIControler panel = Open<SlotUIControler>(HudType.PanelSlot);
        Assert.Equal("免费", panel.oneSlotPrice.text);

        // First spin is free; its prize is found from the result index and, for type 0, paid as
        // gold.
        panel.OnOneSlotClick();
        Engine.Run(1);
        SlotData prize = DataManager.SlotDatas.GetObject(panel.slot.m_SlotData[panel.slot.Result].id);
        Assert.Equal(prize.Text + "x" + prize.Amount, panel.resultText.text);
        Assert.Equal(prize.Type == 0 ? prize.Amount : 0, GameRunningData.Instance.GoldSize);
        // Then the price is 25 gems and a 10h free countdown starts.
        Assert.Equal("25", panel.oneSlotPrice.text);
        Assert.Matches("^(10:00:00|09:59:5.) 后免费$", Text(panel, "FreeTime/showTime"));

        // No gems, so the spin is refused and the old result text stays.
        panel.OnOneSlotClick();
        Assert.Equal(prize.Text + "x" + prize.Amount, panel.resultText.text);
        Util.GetGoldAndGem(0, 30);
        int gold = GameRunningData.Instance.GoldSize, gem = GameRunningData.Instance.GemSize;
        // With 30 gems a spin costs 25 and pays its prize by type: 0 gold, 1 gems.
        panel.OnOneSlotClick();
        prize = DataManager.SlotDatas.GetObject(panel.slot.m_SlotData[panel.slot.Result].id);
        Assert.Equal(gold + (prize.Type == 0 ? prize.Amount : 0), GameRunningData.Instance.GoldSize);
        Assert.Equal(gem - 25 + (prize.Type == 1 ? prize.Amount : 0), GameRunningData.Instance.GemSize);

        // Ten hours later the single spin is free again.
        ServerTime.Instance.SetTime(Morning.AddHours(10));
        Assert.Equal(0, SlotControler.OneSlotGem);
    }

    [Fact]
    public void TenSpinsCostTheirGemsAndAreRefusedWithoutThem()
    {
        Start();
        SlotUIControler panel = Open<SlotUIControler>(HudType.PanelSlot);
        // One gem short: the ten-spin is refused, gems untouched, result empty.
        Util.GetGoldAndGem(0, SlotControler.TenSlotGem - 1);
        panel.OnTenSlotClick();
        Assert.Equal(SlotControler.TenSlotGem - 1, GameRunningData.Instance.GemSize);
        Assert.Equal("", panel.resultText.text);

        Util.GetGoldAndGem(0, 1);
        panel.OnTenSlotClick();
        // With exactly TenSlotGem the result lists ten comma-separated prizes; each is matched to
        // the first data row with that text and amount.
        string[] prizes = panel.resultText.text.Split(',');
        Assert.Equal(10, prizes.Length);
        SlotData[] won = prizes.Select(p => DataManager.SlotDatas.Objects.First(d => d.Text + "x" + d.Amount == p)).ToArray();
        // Gold and gems equal the summed prizes, so the whole cost was spent.
        Assert.Equal(won.Where(d => d.Type == 0).Sum(d => d.Amount), GameRunningData.Instance.GoldSize);
        Assert.Equal(won.Where(d => d.Type == 1).Sum(d => d.Amount), GameRunningData.Instance.GemSize);
    }

    [Fact]
    public void TheWheelSpendsATicketAndADrawAndCountsTheDailyTaskThatIsClaimedOnce()
    {
        Start();
        GameRunningData.Instance.CurrLevel = 4;
        // Level 4 and a daily refresh set up the daily tasks, wheel included.
        MedalControler.RefreshDailyData();
        BigWheelUIControler wheel = Open<BigWheelUIControler>(HudType.PanelBig_Wheel);
        // Without a ticket the saved draw count reads 5 and the ticket dialog opens.
        wheel.OnSpinClick();
        Assert.Equal(5, GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0));
        Assert.True(HudManager.Instance.GetOpenHud(HudType.PanelDialog).transform.Find("OtherTransform/GetLottery").gameObject.activeSelf);

        Util.GetItem(Item_Type.Lottery, 0, 1);
        // With one ticket the spin uses it and drops the draws to 4; the prize dialog shows its
        // amount.
        wheel.OnSpinClick();
        Assert.Equal(4, GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0));
        Assert.Equal(0, GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 0));
        SlotData prize = DataManager.SlotDatas.GetObject(wheel.wheel.m_SlotData[wheel.wheel.Result].id);
        Transform got = HudManager.Instance.GetOpenHud(HudType.PanelDialog).transform.Find("OtherTransform/WheelGet");
        Assert.Equal("x" + prize.Amount, got.GetComponent<DialogWheelGet>().countText.text);
        int gold = GameRunningData.Instance.GoldSize;

        MedalUIControler medal = Open<MedalUIControler>(HudType.PanelMedal);
        // The wheel task is first of three; claiming pays 500 gold once and removes it, a second
        // claim pays nothing.
        AchievementItem task = medal.dailyRoot.GetChild(0).GetComponent<AchievementItem>();
        Assert.Equal("转盘", task.nameText.text);
        Assert.True(task.receiveButton.activeSelf);
        Assert.Equal(3, medal.dailyRoot.childCount);
        task.OnReceiveClick();
        Assert.Equal(gold + 500, GameRunningData.Instance.GoldSize);
        Assert.Equal(2, medal.dailyRoot.childCount);
        task.OnReceiveClick();
        Assert.Equal(gold + 500, GameRunningData.Instance.GoldSize);
    }

    [Fact]
    public void MailOpenedByTheWheelsPrizeClosesBackToTheWheelAndTheWheelBackToTheHub()
    {
        Start();
        GameRunningData.Instance.CurrLevel = 4;
        Util.GetItem(Item_Type.Lottery, 0, 1);
        Click(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain).transform.Find("BtnReward"));
        ((BigWheelUIControler)HudManager.Instance.GetOpenHud(HudType.PanelBig_Wheel).BaseWin).OnSpinClick();
        // Accepting the prize closes the wheel and opens mail.
        HudManager.Instance.GetOpenHud(HudType.PanelDialog).transform.Find("OtherTransform/WheelGet").GetComponent<DialogWheelGet>().OnOkClick();
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelBig_Wheel));

        // Closing mail brings the wheel back, and closing that leaves the main panel open.
        HudManager.Instance.GetOpenHud(HudType.PanelMail).BaseWin.CloseOwn();
        HudManager.Instance.GetOpenHud(HudType.PanelBig_Wheel).BaseWin.CloseOwn();
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain));
    }

    [Fact]
    public void AnAchievementIsClaimableOnlyWhenReachedAndOnlyOnce()
    {
        Start();
        MedalUIControler medal = Open<MedalUIControler>(HudType.PanelMedal);
        // Fifth achievement at 1/3 pays nothing when claimed.
        AchievementItem owned = medal.achievementRoot.GetChild(4).GetComponent<AchievementItem>();
        Assert.Equal("1/3", owned.progressText.text);
        owned.OnReceiveClick();
        Assert.Equal(0, GameRunningData.Instance.GoldSize);

        // Weapons 24 and 29 complete an achievement, first after refresh; two claims pay once 1000
        // gold and 20 gems and record id 51.
        Util.GetItem(Item_Type.Weapon, 24);
        Util.GetItem(Item_Type.Weapon, 29);
        medal.Refresh();
        AchievementItem done = medal.achievementRoot.GetChild(0).GetComponent<AchievementItem>();
        Assert.Equal("收藏家", done.nameText.text);
        done.OnReceiveClick();
        done.OnReceiveClick();
        Assert.Equal(1000, GameRunningData.Instance.GoldSize);
        Assert.Equal(20, GameRunningData.Instance.GemSize);
        Assert.Contains(51, GameRunningData.Instance.ReceivedAchievement);
    }

    [Fact]
    public void AnalyticsEventsReachTalkingDataOnAndroidOnly()
    {
        Start();
        Register();
        SlotUIControler slot = Open<SlotUIControler>(HudType.PanelSlot);
        // On Linux a spin records no analytics calls.
        slot.OnOneSlotClick();
        Assert.Empty(TalkingDataGA.Calls);

        // On Android, spin, daily claim and mail award each log an event with device type, model
        // and id appended.
        Application.platform = RuntimePlatform.Android;
        try
        {
            Util.GetGoldAndGem(0, SlotControler.OneSlotGem);
            slot.OnOneSlotClick();
            Open<DailyAwardsUIControler>(HudType.PanelDailyAwards).OnDailyReceiveClick();
            MailUIControler mail = Open<MailUIControler>(HudType.PanelMail);
            Click(mail.mailRoot.GetChild(1));
            string device = ", DeviceType=" + SystemInfo.deviceType + ", DeviceModel=" + SystemInfo.deviceModel + ", DeviceID=" + SystemInfo.deviceUniqueIdentifier + ")";
            Assert.Contains("TalkingDataGA.OnEvent(SlotComplete, SlotCount=1" + device, TalkingDataGA.Calls);
            Assert.Contains("TalkingDataGA.OnEvent(GetDailyAward, DailyAwardId=1" + device, TalkingDataGA.Calls);
            Assert.Contains("TalkingDataGA.OnEvent(GetkMail, Id=Gold,0,5000" + device, TalkingDataGA.Calls);
        }
        finally
        {
            // Restored in finally so later tests stay on Linux even if an assertion fails.
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }
}
