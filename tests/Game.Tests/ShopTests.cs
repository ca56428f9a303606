/*
 * Tests the shop tabs, gold, gem and real-money purchases, and the rules that open each gift
 * window. Start boots a save with the given gold, gems and level plus a fresh billing manager.
 * Open opens a window and returns its path, and Show dumps a subtree as text that is searched for
 * labels and object names. Saved rereads the save from preferences, so assertions see only what
 * was persisted. Real-money purchases through PGIAPManager are answered unpaid until
 * SetPaidForTest is called, so each flow is checked first unpaid and then paid.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ShopTests
{
    static void Start(int gold = 0, int gems = 0, int level = -1)
    {
        Player.Boot(null);
        PlayerPrefs.DeleteAll();
        // A new billing manager drops any paid state left by an earlier test.
        PGIAPManager.sharedInstance = new PGIAPManager();
        GameRunningData.Instance = null;
        GameRunningData.Instance.GoldSize = gold;
        GameRunningData.Instance.GemSize = gems;
        GameRunningData.Instance.CurrLevel = level;
        GameRunningData.Save();
    }

    /// <summary>The saved state, read back from the preferences.</summary>
    static GameRunningData Saved()
    {
        // A null instance forces a reload from preferences, so each call returns the persisted
        // state, not the in-memory object.
        GameRunningData.Instance = null;
        return GameRunningData.Instance;
    }

    static string Open(HudType type)
    {
        HudBase hud = HudManager.Instance.OpenHud(type, false, HudType.None, true);
        // One second of engine time lets the window build its items before its path is used.
        Engine.Run(1f);
        return Engine.PathOf(hud.transform);
    }

    static string Show(string path) { return Player.Show(Engine.FindPath(path)); }

    /// <summary>
    /// Escaping makes what a literal, so brackets in names such as (ShopBoxItem) are not read as
    /// regex groups.
    /// </summary>
    static int Count(string text, string what) { return Regex.Matches(text, Regex.Escape(what)).Count; }

    /// <summary>
    /// Reads the gift id from the open window; if the window is not open this throws, which fails
    /// the test.
    /// </summary>
    static int OpenGift(HudType type) { return ((Gift)HudManager.Instance.GetOpenHud(type).BaseWin)._giftData.Id; }

    [Fact]
    public void ShopTabsListTheirItemsAndPricesFromTheData()
    {
        Start();
        string shop = Open(HudType.PanelShop);
        string gems = Show(shop + "/boxesRoot");
        // The gem tab is shown by default, with six gem packs.
        Assert.Equal(6, Count(gems, "(ShopBoxItemGem)"));
        Assert.Contains("label: \"钻石 60\"", gems);
        Assert.Contains("label: \"648元\"", gems);

        Player.Run("click " + shop + "/mainTabBtn/Gold");
        string golds = Show(shop + "/boxesRoot");
        Assert.Equal(5, Count(golds, "(ShopBoxItem)"));
        // Switching to the gold tab removes the gem box rather than hiding it under the gold one.
        Assert.Equal(0, Count(golds, "gemBox"));
        Assert.Contains("label: \"140000金币\"", golds);
        Assert.Contains("label: \"1000\"", golds);

        Player.Run("click " + shop + "/mainTabBtn/Gift");
        string gifts = Show(shop + "/boxesRoot/GiftBox");
        Assert.Equal(5, Count(gifts, "(ShopGiftItem)"));
        Assert.Contains("label: \"98元\"", gifts);
        Assert.Contains("label: \"金币x20000\"", gifts);

        // The fragment and weapon pages fill their grids only when RefreshUIGrid is called.
        Player.Run("call " + shop + "/FragmentPage ShopFragmentControler.RefreshUIGrid");
        string fragments = Show(shop + "/FragmentPage");
        Assert.Contains("label: \"丁婷碎片\"", fragments);
        Assert.Contains("label: \"小唐碎片\"", fragments);
        Assert.Contains("label: \"50\"", fragments);

        Player.Run("call " + shop + "/WeaponPage ShopWeaponControler.RefreshUIGrid");
        string weapons = Show(shop + "/WeaponPage");
        Assert.Contains("label: \"加特林 碎片x5\"", weapons);
        Assert.Contains("label: \"5000\"", weapons);
    }

    [Fact]
    public void BuyingWithGoldOrGemsTakesThePriceAndGivesTheItem()
    {
        Start(gold: 6000, gems: 100);
        string shop = Open(HudType.PanelShop);
        Player.Run("click " + shop + "/mainTabBtn/Gold");
        Player.Run("call " + shop + "/boxesRoot/goldBox/BuyBox_Gold(Clone) ShopBoxItem.Click");
        // The first gold pack costs 20 gems for 2000 gold: gems go from 100 to 80 and gold from
        // 6000 to 8000.
        Assert.Equal(80, Saved().GemSize);
        Assert.Equal(8000, Saved().GoldSize);

        Player.Run("call " + shop + "/WeaponPage ShopWeaponControler.RefreshUIGrid");
        Player.Run("call " + shop + "/WeaponPage/boxTrans/BuyBox_Weapon(Clone) ShopBoxItem.Click");
        // The weapon item costs 5000 gold (8000 to 3000) and gives 5 fragments of weapon 2201.
        Assert.Equal(3000, Saved().GoldSize);
        Assert.Equal(5, Saved().WeaponFragments[2201]);
    }

    [Fact]
    public void NotEnoughTakesNothingAndTurnsToTheTabThatSellsWhatIsMissing()
    {
        Start(gems: 10);
        string shop = Open(HudType.PanelShop);
        Player.Run("click " + shop + "/mainTabBtn/Gold");
        Player.Run("call " + shop + "/boxesRoot/goldBox/BuyBox_Gold(Clone) ShopBoxItem.Click");
        // 10 gems do not cover the 20-gem gold pack, so nothing is spent and the shop turns to the
        // gem tab.
        Assert.Equal(10, Saved().GemSize);
        Assert.Equal(0, Saved().GoldSize);
        string boxes = Show(shop + "/boxesRoot");
        Assert.Contains("gemBox/BuyBox_Gem(Clone)", boxes);
        Assert.DoesNotContain("goldBox", boxes);

        Player.Run("call " + shop + "/WeaponPage ShopWeaponControler.RefreshUIGrid");
        Player.Run("call " + shop + "/WeaponPage/boxTrans/BuyBox_Weapon(Clone) ShopBoxItem.Click");
        Assert.Empty(Saved().WeaponFragments);
        // With 0 gold the weapon purchase fails, and the shop turns to the gold tab instead.
        Assert.Contains("goldBox/BuyBox_Gold(Clone)", Show(shop + "/boxesRoot"));
    }

    [Fact]
    public void RealMoneyPurchaseIsAnsweredUnpaidAndGivesNothing()
    {
        Start();
        string shop = Open(HudType.PanelShop);
        Player.Run("click " + shop + "/boxesRoot/gemBox/BuyBox_Gem(Clone)");
        Assert.Equal(0, Saved().GemSize);
        string dialog = Show(Engine.PathOf(HudManager.Instance.GetOpenHud(HudType.PanelDialog).transform));
        // An unpaid reply opens the failure dialog and grants nothing.
        Assert.Contains("Buy_Fail/root/Title (UILabel) label: \"购买失败\"", dialog);

        PGIAPManager.sharedInstance.SetPaidForTest(1);
        Player.Run("click " + shop + "/boxesRoot/gemBox/BuyBox_Gem(Clone)");
        // Once paid, the first gem pack grants its 60 gems.
        Assert.Equal(60, Saved().GemSize);
    }

    [Fact]
    public void BuyGemsDialogOffersThePackThatCoversTheShortageThroughBilling()
    {
        Start(gems: 20);
        bool bought = false;
        // The dialog asks for 300 gems with 20 in hand, and it offers the 300-gem pack.
        DialogUIControl.ShowBuyGemsDialog(true, 0, 300, delegate() { bought = true; });
        string dialog = Engine.PathOf(HudManager.Instance.GetOpenHud(HudType.PanelDialog).transform) + "/OtherTransform/BuyGem/root";
        Assert.Contains("label: \"当前水晶不足，是否花费30元购买300水晶?\"", Show(dialog));
        Player.Run("click " + dialog + "/Ok");
        Assert.Equal(20, Saved().GemSize);
        // Without payment the callback is not run and the gems are unchanged.
        Assert.False(bought);

        PGIAPManager.sharedInstance.SetPaidForTest(2);
        Player.Run("click " + dialog + "/Ok");
        // Once paid, the 300 gems are added to the 20 already held and the callback runs.
        Assert.Equal(320, Saved().GemSize);
        Assert.True(bought);
    }

    [Fact]
    public void GiftWindowBuysThroughBillingAndGivesItsContentsOnlyWhenPaid()
    {
        Start();
        // Asking for 5000 gold the player lacks opens the beginner gift while it is unbought.
        GiftControler.Instance.GetGiftTip(5000);
        Assert.Equal(1, OpenGift(HudType.GiftFirst));
        string first = Engine.PathOf(HudManager.Instance.GetOpenHud(HudType.GiftFirst).transform);
        Player.Run("click " + first + "/Ok_B");
        Assert.False(Saved().LuckyGiftIsBuy);
        Assert.Equal(0, Saved().GoldSize);
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelDialog));

        PGIAPManager.sharedInstance.SetPaidForTest(12);
        Player.Run("click " + first + "/Ok_B");
        GameRunningData data = Saved();
        Assert.True(data.LuckyGiftIsBuy);
        // The paid gift grants 5000 gold, 100 gems and weapon 21 in one go, then closes itself.
        Assert.Equal(5000, data.GoldSize);
        Assert.Equal(100, data.GemSize);
        Assert.Contains(21, data.WeaponsBuyFlag);
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.GiftFirst));

        // 新手礼包买过后，金币不足推荐首充礼包
        GiftControler.Instance.GetGiftTip(5000);
        // Once the beginner gift is bought, the same shortage recommends gift 5 instead.
        Assert.Equal(5, OpenGift(HudType.GiftShouChong));
    }

    [Fact]
    public void EachGiftWindowOpensWithItsGiftWhenItsRuleSays()
    {
        Start();
        // 新手指引走完（最后一组 503）后才弹礼包
        GameRunningData.Instance.FinishedGuideZoneID.Add(503);
        // With the guides finished, opening the shop pops the gift with id 32.
        Open(HudType.PanelShop);
        Assert.Equal(32, OpenGift(HudType.GiftBanJia));
        GiftControler.Instance.ShowHeroGift(100);
        Assert.Equal(11, OpenGift(HudType.GiftJueSe));
        GiftControler.Instance.ShowGiftDialogByID(29);
        Assert.IsType<WuQiBuyGift>(HudManager.Instance.GetOpenHud(HudType.GiftWeapon).BaseWin);
        GiftControler.Instance.ShowExpGift();
        Assert.Equal(19, OpenGift(HudType.GiftExp));
        GiftControler.Instance.GetGiftTip(7000);
        Assert.Equal(5, OpenGift(HudType.GiftShouChong));
        // Once these three gifts are marked bought, the gold tip falls through to gift 31.
        GameRunningData.Instance.LuckyGiftIsBuy = GameRunningData.Instance.ShouChongGiftIsBuy = GameRunningData.Instance.BanjiaGiftIsBuy = true;
        GiftControler.Instance.GetGiftTip(5000);
        Assert.Equal(31, OpenGift(HudType.GiftZunXiang));
        GameRunningData.Instance.BanjiaGiftIsBuy = false;
        ((PanelShopControler)HudManager.Instance.GetOpenHud(HudType.PanelShop).BaseWin).InvokeOpenVip();
        Assert.Equal(30, OpenGift(HudType.GiftVip));

        // 搬家礼包买过后，打开商城弹经验礼包
        GameRunningData.Instance.BanjiaGiftIsBuy = true;
        // The experience gift is closed first so the one opened by the shop is a new window.
        HudManager.Instance.CloseHud(HudType.GiftExp);
        Open(HudType.PanelShop);
        Assert.Equal(19, OpenGift(HudType.GiftExp));
    }

    [Fact]
    public void PaidVipGiftMakesTheVipWhoTakesTwentyGemsOnceADay()
    {
        Start();
        string shop = Open(HudType.PanelShop);
        PGIAPManager.sharedInstance.SetPaidForTest(21);
        Player.Run("call " + shop + " PanelShopControler.InvokeOpenVip");
        string vip = Engine.PathOf(HudManager.Instance.GetOpenHud(HudType.GiftVip).transform);
        Player.Run("click " + vip + "/Ok_B");
        // The paid VIP gift stores the VIP flag and closes its window.
        Assert.True(GameRunningData.LoadData(Pref_Key.HasVIP.ToString(), false));
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.GiftVip));

        Player.Run("call " + shop + " PanelShopControler.InvokeOpenVip");
        vip = Engine.PathOf(HudManager.Instance.GetOpenHud(HudType.GiftVip).transform);
        Assert.Contains("btnVipDailyReward", Show(vip));
        Player.Run("call " + vip + " VIPGift.GetVipDailyReward");
        Assert.Equal(20, Saved().GemSize);
        // The trailing newline tells the daily-reward button apart from btnVipDailyRewardFinish,
        // which shares its prefix. So the old button is gone once the reward is taken.
        Assert.DoesNotContain("btnVipDailyReward\n", Show(vip));
        Assert.Contains("btnVipDailyRewardFinish", Show(vip));
    }

    [Fact]
    public void ReviveGiftOpensWhenTheHeroFallsAndRevivesOnlyWhenPaid()
    {
        Start();
        Player.Run("scene Battle");
        // A game over in the battle scene opens the first-revive gift.
        Player.Run("call BattleScene BattleScene.GameOver");
        Assert.Equal(2, OpenGift(HudType.GiftFuHuoFirst));
        string revive = Engine.PathOf(HudManager.Instance.GetOpenHud(HudType.GiftFuHuoFirst).transform);
        Assert.Contains("label: \"仅需2元。\"", Show(revive));
        Player.Run("click " + revive + "/Ok_B");
        Assert.False(Saved().FuHuoGiftIsBuy);
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelDialog));

        PGIAPManager.sharedInstance.SetPaidForTest(10);
        Player.Run("click " + revive + "/Ok_B");
        Assert.True(Saved().FuHuoGiftIsBuy);
        // The paid revive grants 1000 gold and resumes the battle, which is why isComplete stays
        // false.
        Assert.Equal(1000, Saved().GoldSize);
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.GiftFuHuoFirst));
        Assert.False(BattleScene.Instance.isComplete);

        // 买过首次复活后，再倒下弹普通复活礼包
        Player.Run("call BattleScene BattleScene.GameOver");
        // With the first revive bought, the next fall opens gift 4 instead.
        Assert.Equal(4, OpenGift(HudType.GiftFuHuo));
    }

    [Fact]
    public void BeginnerGiftOpensFromTheHubAndSellsItsGiftOnceForItsGemPrice()
    {
        Start(gems: 29);
        Player.Run("scene Level");
        Player.Run("click HudManager/ShowHudRoot/Level_PanelMain/BtnGiftXinBing");
        Assert.Equal(8, OpenGift(HudType.GiftXinBing));
        string path = Engine.PathOf(HudManager.Instance.GetOpenHud(HudType.GiftXinBing).transform);
        // 29 gems are refused and 30 are accepted, so the price is 30 gems.
        Player.Run("click " + path + "/Ok");
        Assert.Equal(0, Saved().GoldSize);
        Assert.Equal(29, Saved().GemSize);
        // Adding one gem brings the total to the 30 the gift costs.
        Util.GetGoldAndGem(0, 1);
        Player.Run("click " + path + "/Ok");
        Assert.Equal(3000, Saved().GoldSize);
        // Gems run 30 − 30 + 50 = 50, so the gift holds 50 gems along with its 3000 gold, and its
        // window closes once bought.
        Assert.Equal(50, Saved().GemSize);
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.GiftXinBing));
    }

    [Fact]
    public void GiftListShowsTheGiftOfEachTabAndBuysThroughBilling()
    {
        Start();
        string list = Open(HudType.PanelGift);
        // The gift list opens on the hero tab, whose gift has id 11.
        Assert.Equal(11, ((Gift)Engine.FindPath(list + "/giftRoot/GiftHero").GetComponent<Gift>())._giftData.Id);
        Player.Run("click " + list + "/tabs/Weapon");
        string shown = Show(list + "/giftRoot");
        Assert.Contains("GiftWeapon", shown);
        // Switching tabs replaces the hero gift with the weapon gift instead of showing both.
        Assert.DoesNotContain("GiftHero", shown);
        Assert.Equal(7, Engine.FindPath(list + "/giftRoot/GiftWeapon").GetComponent<Gift>()._giftData.Id);

        Player.Run("click " + list + "/tabs/Free");
        Assert.Equal(1, Engine.FindPath(list + "/giftRoot/GiftDailyFree").GetComponent<Gift>()._giftData.Id);
        Player.Run("click " + list + "/giftRoot/GiftDailyFree/Ok_B");
        // The free tab's gift still goes through billing, so an unpaid reply marks nothing bought
        // and opens a dialog.
        Assert.False(Saved().LuckyGiftIsBuy);
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelDialog));
    }

    [Fact]
    public void FragmentPriceRisesWithEachPurchase()
    {
        Start(gems: 200);
        string shop = Open(HudType.PanelShop);
        Player.Run("call " + shop + "/FragmentPage ShopFragmentControler.RefreshUIGrid");
        string item = shop + "/FragmentPage/boxTrans/BuyBox_Fragment(Clone)";
        Player.Run("call " + item + " ShopBoxItem.Click");
        // The first fragment costs 50 gems (200 to 150), and the price then shows 57.
        Assert.Equal(150, Saved().GemSize);
        Assert.Contains("label: \"57\"", Show(item + "/Price"));
        Player.Run("call " + item + " ShopBoxItem.Click");
        // The second purchase takes the raised 57 (150 to 93), and the two purchases together give
        // 10 fragments.
        Assert.Equal(93, Saved().GemSize);
        Assert.Equal(10, Saved().HeroFragments[301]);
    }

    [Fact]
    public void BiggestGoldPackDoublesOnlyTheFirstTime()
    {
        Start(gems: 2000);
        string shop = Open(HudType.PanelShop);
        Player.Run("click " + shop + "/mainTabBtn/Gold");
        string golds5 = shop + "/boxesRoot/goldBox/BuyBox_Gold(Clone)#5";
        Player.Run("call " + golds5 + " ShopBoxItem.Click");
        // The first purchase gives double the listed 140000 gold, 280000; the second gives the
        // plain 140000, reaching 420000.
        Assert.Equal(280000, Saved().GoldSize);
        Player.Run("call " + golds5 + " ShopBoxItem.Click");
        Assert.Equal(420000, Saved().GoldSize);
        // The two purchases cost 1000 gems each, using up all 2000.
        Assert.Equal(0, Saved().GemSize);
    }

    [Fact]
    public void ShopGiftTabHidesTheOneTimeGiftsAlreadyBought()
    {
        Start();
        GameRunningData.Instance.LuckyGiftIsBuy = true;
        GameRunningData.Instance.BanjiaGiftIsBuy = true;
        string shop = Open(HudType.PanelShop);
        Player.Run("click " + shop + "/mainTabBtn/Gift");
        string gifts = Show(shop + "/boxesRoot/GiftBox");
        // Marking the lucky and moving gifts bought leaves 3 of the 5 gift items, and ShopGift1
        // and ShopGift5 are the ones gone.
        Assert.Equal(3, Count(gifts, "(ShopGiftItem)"));
        Assert.DoesNotContain("ShopGift1", gifts);
        Assert.DoesNotContain("ShopGift5", gifts);
    }

    [Fact]
    public void MainHubGiftShowRecommendsByLevelAndOpensTheGift()
    {
        Start(level: 2);
        Player.Run("call MainmenuUIControler MainmenuUIControler.Invoke_StartGame");
        Player.Run("wait 2");
        string giftShow = Engine.PathOf(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain).transform) + "/GiftShow";
        string shown = Show(giftShow);
        // At level 2 the hub recommends a weapon gift, and no hero gift appears.
        Assert.Contains("weaponName (UILabel) label: \"屠尸者\"", shown);
        Assert.DoesNotContain("/Hero", shown);

        // 第一关前推荐首充礼包，点击打开
        GameRunningData.Instance.CurrLevel = 0;
        // Disabling and re-enabling the object makes it rebuild its recommendation for the new
        // level.
        Engine.FindPath(giftShow).gameObject.SetActive(false);
        Engine.FindPath(giftShow).gameObject.SetActive(true);
        Player.Run("wait 1");
        Player.Run("call " + giftShow + " LevelMainGiftShow.Invoke_OpenShowGift");
        // Before the first level the recommendation is gift 5, and invoking it opens that gift's
        // window.
        Assert.Equal(5, OpenGift(HudType.GiftShouChong));
    }
}
