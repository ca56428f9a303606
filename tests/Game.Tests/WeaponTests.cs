/*
 * Tests the weapon screens in the hub: the list, upgrading, starring up, inheriting, equipping,
 * the get-weapon panel and timed enchanting. Start wipes saved data, sets the server clock and
 * builds a player with a chosen team level, gold and weapons, then loads the Level scene. Each
 * test drives panels through Run, which also fails on any output containing "error". Weapon levels
 * sit in WeaponsUpgradesFlag as ids such as 2207 (weapon 22, level 7), so tests set levels by
 * writing such ids. Reload reads back saved data, so a check after it shows a change was saved.
 */
using DateTime = System.DateTime;
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
    const string Huds = "HudManager/ShowHudRoot/";

    /// <summary>A player past level 3 with this team level and gold, owning these weapons, in the main hub.</summary>
    static void Start(int playerLevel, int gold, params int[] weapons)
    {
        // Instance is cleared before boot and again after DeleteAll, so the data built below
        // starts from empty prefs rather than anything boot wrote.
        GameRunningData.Instance = null;
        Player.Boot(null);
        PlayerPrefs.DeleteAll();
        // The server clock starts at now; the enchanting test moves it forward later.
        ServerTime.Instance.SetTime(DateTime.Now);
        GameRunningData.Instance = null;
        GameRunningData.Instance.CurrLevel = 5;
        // The team level is saved under Player_Level, which the upgrade and inherit checks read.
        GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), playerLevel);
        foreach (int weapon in weapons)
            Util.GetItem(Item_Type.Weapon, weapon);
        Run("scene Level");
        // Gold is set only in memory after the scene loads; an action that spends or pays gold
        // saves the new total, which Reload then reads.
        GameRunningData.Instance.GoldSize = gold;
    }

    static void OpenWeaponPanel()
    {
        Run("call GameUIControler GameUIControler.InvokeOpenWeapon");
    }

    static string Run(string command)
    {
        string output = Player.Run(command);
        // Any output containing "error" fails the test, so a bad path or method name is caught at
        // the command that used it.
        Assert.DoesNotContain("error", output);
        return output;
    }

    /// <summary>The path of the weapon's icon in a list.</summary>
    static string Icon(string weaponName)
    {
        // Picks the first active icon whose weapon has this name and returns its path for a click
        // command.
        WeaponIconScript icon = Object.FindObjectsOfType<WeaponIconScript>().First(i => i.gameObject.activeInHierarchy && i.mWeaponData.Name == weaponName);
        return Engine.PathOf(icon.transform);
    }

    static bool Shown(string text)
    {
        // True if any active label shows the text, wherever the tip appears.
        return Object.FindObjectsOfType<UILabel>().Any(l => l.gameObject.activeInHierarchy && l.text == text);
    }

    static string Label(string path) { return Engine.FindPath(path).GetComponent<UILabel>().text; }

    static void Reload()
    {
        GameRunningData.Instance = null;
        GameRunningData.Load();
    }

    [Fact]
    public void TheWeaponPanelListsEveryWeaponWithLevelsOwnedAndEquipped()
    {
        Start(10, 0, 21, 22);
        // Flag 2207 puts weapon 22 at level 7, and weapon 21 goes into slot 1 so that its Equip
        // mark shows.
        GameRunningData.Instance.WeaponsUpgradesFlag[22] = 2207;
        GameRunningData.Instance.BattleHero.Weapons[1] = new BattleWeapon { WeaponId = 21 };
        OpenWeaponPanel();

        // Every weapon gets an icon, owned or not.
        Assert.Equal(12, Object.FindObjectsOfType<WeaponIconScript>().Length);
        string smg = Huds + "PanelWeapon/weaponUIGrid/21", gatling = Huds + "PanelWeapon/weaponUIGrid/22", sniper = Huds + "PanelWeapon/weaponUIGrid/24";
        Assert.Equal("1", Label(smg + "/weaponLevel"));
        Assert.Equal("7", Label(gatling + "/weaponLevel"));
        Assert.True(Engine.FindPath(smg + "/Equip").gameObject.activeSelf);
        Assert.False(Engine.FindPath(gatling + "/Equip").gameObject.activeSelf);
        Assert.False(Engine.FindPath(gatling + "/lockIcon").gameObject.activeSelf);
        // Weapon 24 isn't owned, so it shows its lock and hides its level.
        Assert.True(Engine.FindPath(sniper + "/lockIcon").gameObject.activeSelf);
        Assert.False(Engine.FindPath(sniper + "/weaponLevel").gameObject.activeSelf);

        Run("click " + Huds + "PanelWeapon/Type2");
        // Type2 filters the grid to four weapons; both sides are sorted, so grid order doesn't
        // matter.
        Assert.Equal(new[] { "加特林", "武士刀", "火箭筒", "屠尸者" }.OrderBy(n => n), Object.FindObjectsOfType<WeaponIconScript>().Where(i => i.gameObject.activeInHierarchy).Select(i => i.mWeaponData.Name).OrderBy(n => n));
    }

    [Fact]
    public void UpgradingAWeaponSpendsItsGoldAndRaisesItsLevel()
    {
        Start(10, 1000, 21);
        OpenWeaponPanel();
        Run("click " + Huds + "PanelWeapon/weaponUIGrid/21");
        // Level 1 of a cap of 70, with the next upgrade costing 80.
        Assert.Equal("1/70", Label(Huds + "PanelWeaponInfo/levelText"));
        Assert.Equal("80", Label(Huds + "PanelWeaponInfo/priceText"));

        Run("call " + Huds + "PanelWeaponInfo PanelWeaponInfoControler.Invoke_UpgradeLevel");

        Assert.Equal("2/70", Label(Huds + "PanelWeaponInfo/levelText"));
        Assert.Equal("2", Label(Huds + "PanelWeapon/weaponUIGrid/21/weaponLevel"));
        // After one upgrade, the info panel and the list both read 2 and the next price rises to
        // 120. The reloaded gold, 1000 - 80 = 920, shows the spend was saved.
        Assert.Equal("120", Label(Huds + "PanelWeaponInfo/priceText"));
        Reload();
        Assert.Equal(920, GameRunningData.Instance.GoldSize);
        Assert.Equal(2, Util.GetLevel(Util.GetCurrMaxID(true, 21)));
    }

    [Fact]
    public void ChangingAHerosWeaponInTheTeamEquipsItAndSavesIt()
    {
        Start(10, 0, 21, 22, 24);
        GameRunningData.Instance.BattleHero.Weapons[2] = new BattleWeapon { WeaponId = 24 };
        // Weapon 24 sits in slot 2 at level 5 (flag 2405); slot 1 stays empty.
        GameRunningData.Instance.WeaponsUpgradesFlag[24] = 2405;
        Run("click " + Huds + "Level_PanelMain/BtnMap");
        // Opens a map level's quest and then its team panel, where the hero's three weapon slots
        // show.
        Run("click " + Huds + "PanelMap/Normal/Grid/1/6");
        Run("call " + Huds + "PanelQuest QuestUIControler.Invoke_OpenTeam");
        string team = Huds + "PanelTeam/Hero/";
        Assert.Equal("军刀", Label(team + "Weapon0/weaponName"));
        Assert.False(Engine.FindPath(team + "Weapon1/equipRoot").gameObject.activeSelf);
        Assert.Equal("狙击枪", Label(team + "Weapon2/weaponName"));
        Assert.Equal("5", Label(team + "Weapon2/levelText"));

        // Slot 0 refuses a change with ChangeWeaponTip and opens no change panel.
        Run("call " + team + "Weapon0 WeaponItemScript_PanelHero.Invoke_ChangeWeapon");
        Assert.True(Shown(GlobalText.ChangeWeaponTip));
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelChangeWeapon));

        Run("call " + team + "Weapon1 WeaponItemScript_PanelHero.Invoke_ChangeWeapon");
        PanelHeroWeaponChangeControler panel = HudManager.Instance.GetOpenHud(HudType.PanelChangeWeapon).BaseWin as PanelHeroWeaponChangeControler;
        // The change panel offers exactly the three owned weapons, in this order.
        Assert.Equal(new[] { "冲锋枪", "加特林", "狙击枪" }, panel.weaponDatas_own.Select(w => w.Name));
        // Choosing the sniper, already in slot 2, leaves the panel open. Choosing the gatling
        // equips it, closes the panel and is saved.
        Run("click " + Icon("狙击枪"));
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelChangeWeapon));
        Run("click " + Icon("加特林"));

        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelChangeWeapon));
        Assert.Equal("加特林", Label(team + "Weapon1/weaponName"));
        Reload();
        Assert.Equal(22, GameRunningData.Instance.BattleHero.Weapons[1].WeaponId);
    }

    [Fact]
    public void StarringUpAWeaponSpendsItsFragmentsUpToTheMaxStar()
    {
        Start(10, 0, 24);
        // 100 fragments against a first star cost of 20.
        FragmentUtils.AddFragment(Fragment_Type.Weapon, 24, 100);
        OpenWeaponPanel();
        Run("click " + Huds + "PanelWeapon/weaponUIGrid/24");
        Assert.Equal("100/20", Label(Huds + "PanelWeaponInfo/fragmentCount"));

        // Four star-ups spend 90 of the 100 fragments and reach the top star, where the button
        // hides.
        for (int i = 0; i < 4; i++)
            Run("call " + Huds + "PanelWeaponInfo PanelWeaponInfoControler.Invoke_UpgradeStar");

        Assert.False(Engine.FindPath(Huds + "PanelWeaponInfo/upstarButton").gameObject.activeSelf);
        Reload();
        // Four steps from star 1 give star 5, id 2405, with 10 fragments left.
        Assert.Equal(2405, Util.GetCurMaxStarID(true, 24));
        Assert.Equal(10, FragmentUtils.GetWeaponFragment(24));
    }

    [Fact]
    public void AnUpgradeAboveTheTeamLevelOrWithoutTheGoldIsRefused()
    {
        // Team level 1 blocks the weapon upgrade with a tip, and no gold is taken.
        Start(1, 1000, 21, 22);
        OpenWeaponPanel();
        Run("click " + Huds + "PanelWeapon/weaponUIGrid/21");
        Run("call " + Huds + "PanelWeaponInfo PanelWeaponInfoControler.Invoke_UpgradeLevel");
        Assert.Equal(1000, GameRunningData.Instance.GoldSize);
        Assert.True(Shown(GlobalText.SimpleText_PlayLevelLimit));

        // At team level 70, weapon 22 at level 50 costs 2040. That is more than the 1000 held, so
        // the upgrade is refused and the weapon stays at level 50.
        GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), 70);
        GameRunningData.Instance.WeaponsUpgradesFlag[22] = 2250;
        Run("click " + Huds + "PanelWeapon/weaponUIGrid/22");
        Assert.Equal("2040", Label(Huds + "PanelWeaponInfo/priceText"));
        Run("call " + Huds + "PanelWeaponInfo PanelWeaponInfoControler.Invoke_UpgradeLevel");
        Assert.Equal(1000, GameRunningData.Instance.GoldSize);
        Assert.Equal(50, Util.GetLevel(Util.GetCurrMaxID(true, 22)));

        // At level 70, the cap, the upgrade button hides.
        GameRunningData.Instance.WeaponsUpgradesFlag[22] = 2270;
        Run("click " + Huds + "PanelWeapon/weaponUIGrid/22");
        Assert.False(Engine.FindPath(Huds + "PanelWeaponInfo/upgradeButton").gameObject.activeSelf);
    }

    [Fact]
    public void InheritingPassesAWeaponsLevelToAnotherAndSendsItBackToLevelOne()
    {
        Start(10, 0, 21, 22);
        // Weapon 22 at level 10 is the source and 21 at level 1 receives.
        GameRunningData.Instance.WeaponsUpgradesFlag[22] = 2210;
        OpenWeaponPanel();
        Run("click " + Huds + "PanelWeapon/weaponUIGrid/21");
        Run("call " + Huds + "PanelWeaponInfo PanelWeaponInfoControler.Invoke_Inherit");
        Run("click " + Huds + "PanelWeaponInherit/weaponUIGrid/22");
        string dialog = Huds + "PanelDialog/OtherTransform/ShowInherit";
        // The confirm dialog names the source weapon and shows its level of 10.
        Assert.Equal(string.Format(GlobalText.InheritWarn_weaponTip, "加特林"), Label(dialog + "/root/Text2"));
        Assert.Equal("10", Label(dialog + "/root/WeaponItem1/levelText"));
        Run("call " + dialog + " DialogInherit.OnOkClick");

        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelWeaponInherit));
        // The inherit panel closes and 21 reaches 7/70 at team level 10, while the source 22 drops
        // to 1. Both changes are saved.
        Assert.Equal("7/70", Label(Huds + "PanelWeaponInfo/levelText"));
        Reload();
        Assert.Equal(7, Util.GetLevel(Util.GetCurrMaxID(true, 21)));
        Assert.Equal(1, Util.GetLevel(Util.GetCurrMaxID(true, 22)));

        // 每一级都够得着（战队 70 级）：传到顶级
        GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), 70);
        // Here 21 starts at 60 and 22 at 70, and the inherit lifts 21 to 70.
        GameRunningData.Instance.WeaponsUpgradesFlag[21] = 2160;
        GameRunningData.Instance.WeaponsUpgradesFlag[22] = 2270;
        Run("call " + Huds + "PanelWeaponInfo PanelWeaponInfoControler.Invoke_Inherit");
        Run("click " + Huds + "PanelWeaponInherit/weaponUIGrid/22");
        Run("call " + dialog + " DialogInherit.OnOkClick");
        Assert.Equal(70, Util.GetLevel(Util.GetCurrMaxID(true, 21)));
    }

    [Fact]
    public void EnchantingRunsOnTheServerClockAndIsCollectedWhenItEnds()
    {
        Start(10, 0);
        Run("click " + Huds + "Level_PanelMain/BtnJueJin");
        Run("click " + Huds + "PanelJueJin/JueJin2");
        // Starting the second enchanting option closes the choice panel and opens the running one.
        // The timer reads 240:00, or 239:59 if a second has passed.
        Run("call " + Huds + "PanelJueJin PanelJueJinControler.StartJueJin");
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelJueJin));
        Assert.True(Engine.FindPath(Huds + "PanelJueJining/ing").gameObject.activeSelf);
        Assert.Contains(Label(Huds + "PanelJueJining/juejinCdT/showTime"), new[] { "240:00", "239:59" });

        // The start time saved under JueJin + 2 is scaled by 1000 and converted, so the clock can
        // be moved relative to it.
        DateTime started = DateTimeExtension.ConvertLongDateTime(GameRunningData.LoadData(Pref_Key.JueJin.ToString() + 2, 0L) * 1000L);
        // Two of the four hours later, the timer shows half the time left.
        ServerTime.Instance.SetTime(started.AddHours(2));
        Run("wait 1");
        Assert.Contains(Label(Huds + "PanelJueJining/juejinCdT/showTime"), new[] { "120:00", "119:59" });
        Assert.Equal("3300", Label(Huds + "PanelJueJining/Gold"));//6000 金币 * 一半时间 * (1 + 10 级 / 100)
        Run("call " + Huds + "PanelJueJining PanelJueJiningControler.CloseOwn");
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain));
        // While enchanting runs, the hub button reopens the running panel, not the choice panel.
        Run("click " + Huds + "Level_PanelMain/BtnJueJin");
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelJueJining));
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelJueJin));

        // At four hours the run is over and pays 6600, double the halfway amount.
        ServerTime.Instance.SetTime(started.AddHours(4));
        Run("wait 1");
        Assert.True(Engine.FindPath(Huds + "PanelJueJining/over").gameObject.activeSelf);
        Assert.Equal("6600", Label(Huds + "PanelJueJining/Gold"));
        // Collecting pays out and leaves the choice panel to be closed. After a reload, gold is
        // 6600 and the saved start time is back to 0.
        Run("call " + Huds + "PanelJueJining PanelJueJiningControler.GetJuejin");

        Run("call " + Huds + "PanelJueJin PanelJueJinControler.CloseOwn");
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain));
        Reload();
        Assert.Equal(6600, GameRunningData.Instance.GoldSize);
        Assert.Equal(33, GameRunningData.Instance.GemSize);
        Assert.Equal(0L, GameRunningData.LoadData(Pref_Key.JueJin.ToString() + 2, 0L));
    }

    [Fact]
    public void TheGetWeaponPanelShowsWhereToWinAWeaponAndGivesIt()
    {
        Start(10, 0, 21);
        OpenWeaponPanel();
        Run("click " + Huds + "PanelWeapon/weaponUIGrid/24");
        string panel = Huds + "PanelGetWeapon/";
        Assert.Equal("狙击枪", Label(panel + "weaponName"));
        // 0 of 20 fragments. The ways to get it list the lottery and the zone of normal level 6,
        // with no second level way.
        Assert.Equal("0/20", Label(panel + "fragmentCount"));
        Assert.True(Engine.FindPath(panel + "GetWays/Lottery").gameObject.activeSelf);
        Assert.Equal(string.Format(GlobalText.FragmentWay_NormalLevel, DataManager.Levels.GetObject(6).ZoneId_Index), Engine.FindPath(panel + "GetWays/Level1").GetComponentInChildren<UILabel>().text);
        Assert.False(Engine.FindPath(panel + "GetWays/Level2").gameObject.activeSelf);

        // call takes the panel path without its trailing slash.
        Run("call " + panel.TrimEnd('/') + " PanelGetWeaponControler.Invoke_GetWeapon");

        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelGetWeapon));
        Assert.False(Engine.FindPath(Huds + "PanelWeapon/weaponUIGrid/24/lockIcon").gameObject.activeSelf);//列表跟着刷新
        Reload();
        Assert.True(Util.IsHaveWeapon(24));
    }

    [Fact]
    public void AStarUpWithoutEnoughFragmentsOpensTheGetWeaponPanelInstead()
    {
        Start(10, 0, 21);
        // 9 fragments against a need of 10.
        FragmentUtils.AddFragment(Fragment_Type.Weapon, 21, 9);
        OpenWeaponPanel();
        Run("click " + Huds + "PanelWeapon/weaponUIGrid/21");
        // Without enough fragments, the get-weapon panel opens at 9/10, and the star and fragments
        // stay as they were.
        Run("call " + Huds + "PanelWeaponInfo PanelWeaponInfoControler.Invoke_UpgradeStar");

        Assert.Equal("9/10", Label(Huds + "PanelGetWeapon/fragmentCount"));
        Assert.Equal(2101, Util.GetCurMaxStarID(true, 21));
        Assert.Equal(9, FragmentUtils.GetWeaponFragment(21));
    }

    [Fact]
    public void AnInheritThatWouldNotRaiseTheLevelIsRefusedAndOnlyUpgradedGunsAreOffered()
    {
        Start(1, 0, 21, 22, 24, 29);
        // 22 is at level 10, 24 at level 2 and weapon 1 at level 20.
        GameRunningData.Instance.WeaponsUpgradesFlag[22] = 2210;
        GameRunningData.Instance.WeaponsUpgradesFlag[24] = 2402;
        GameRunningData.Instance.WeaponsUpgradesFlag[1] = 120;
        OpenWeaponPanel();
        Run("click " + Huds + "PanelWeapon/weaponUIGrid/21");
        Run("call " + Huds + "PanelWeaponInfo PanelWeaponInfoControler.Invoke_Inherit");
        // Only 22 is offered as a source for 21.
        Assert.Equal(new[] { "22" }, Engine.FindPath(Huds + "PanelWeaponInherit/weaponUIGrid").Cast<Transform>().Select(t => t.name));

        Run("click " + Huds + "PanelWeaponInherit/weaponUIGrid/22");
        // At team level 1 this inherit would not raise 21, so it is refused and both levels stay.
        Run("call " + Huds + "PanelDialog/OtherTransform/ShowInherit DialogInherit.OnOkClick");

        Assert.Equal(1, Util.GetLevel(Util.GetCurrMaxID(true, 21)));
        Assert.Equal(10, Util.GetLevel(Util.GetCurrMaxID(true, 22)));
    }

    [Fact]
    public void EquippingFromTheWeaponInfoFillsTheChosenSlotButNotTheExclusiveOne()
    {
        Start(10, 0, 21, 22);
        OpenWeaponPanel();
        Run("click " + Huds + "PanelWeapon/weaponUIGrid/22");
        // Equip opens PanelWeaponSelect with the hero's weapon slots.
        Run("call " + Huds + "PanelWeaponInfo PanelWeaponInfoControler.Invoke_Equip");
        string team = Huds + "PanelWeaponSelect/Hero/";

        // Slot 0 keeps weapon 1 and refuses with ChangeWeaponTip.
        Run("call " + team + "Weapon0 WeaponItemScript_PanelHero.Invoke_ChangeWeaponFromWeaponInfo");
        Assert.True(Shown(GlobalText.ChangeWeaponTip));
        Assert.Equal(1, GameRunningData.Instance.BattleHero.Weapons[0].WeaponId);

        // Slot 1 takes weapon 22, closes the select panel and marks 22 as equipped in the list.
        Run("call " + team + "Weapon1 WeaponItemScript_PanelHero.Invoke_ChangeWeaponFromWeaponInfo");
        Assert.Equal(22, GameRunningData.Instance.BattleHero.Weapons[1].WeaponId);
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelWeaponSelect));
        Assert.True(Engine.FindPath(Huds + "PanelWeapon/weaponUIGrid/22/Equip").gameObject.activeSelf);
    }
}
