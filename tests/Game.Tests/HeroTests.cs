/*
 * Tests the hero screens: the hero list, buying with gems, level upgrades with gold, star upgrades
 * with fragments, team places and partners. Start boots a returning player into the main screen
 * with set gold, gems, player level and leader fragments. The tests then drive panels through
 * Player.Run or by calling controllers directly. PathOf turns an open HUD into a path prefix
 * ending in "/", which Label and Shown extend to reach a child. Saved rebuilds GameRunningData
 * from storage, so its asserts check what was saved and not only what is in memory.
 */
using UnityEngine;
using Xunit;

public class HeroTests
{
    // 回来的玩家（打过 level 关）从开始界面进入主界面；战队等级、碎片先存好，进主界面（领过当日奖励）后再定金币、钻石
    static void Start(int gold = 0, int gems = 0, int playerLevel = 1, int fragments = 0, int level = 3)
    {
        Player.Boot(null);
        PlayerPrefs.DeleteAll();
        GameRunningData.Instance = null;
        GameRunningData.Instance.CurrLevel = level;
        // Hero fragments with id 201 are added before the game starts; the tests read this count
        // back as GetHeroFragment(2).
        FragmentUtils.AddFragment(Fragment_Type.Hero, 201, fragments, false, true);
        GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), playerLevel);
        Run("call MainmenuUIControler MainmenuUIControler.Invoke_StartGame");
        Run("wait 2");
        // Adds the difference from the current totals, so gold and gems end up exactly as asked
        // even after the day's reward on entering. For example, gold 1000 with 50 on hand adds
        // 950.
        Util.GetGoldAndGem(gold - GameRunningData.Instance.GoldSize, gems - GameRunningData.Instance.GemSize);
    }

    static string PathOf(HudType type)
    {
        return Engine.PathOf(HudManager.Instance.GetOpenHud(type).transform) + "/";
    }

    static string Label(string path)
    {
        return Engine.FindPath(path).GetComponent<UILabel>().text;
    }

    static bool Shown(string path)
    {
        Transform t = Engine.FindPath(path);
        return t != null && t.gameObject.activeInHierarchy;
    }

    static void Run(string line)
    {
        // Any output from a script command fails the test, so every Run step must succeed
        // silently.
        Assert.Equal("", Player.Run(line));
    }

    static string OpenHeroPanel()
    {
        Run("call GameUIControler GameUIControler.InvokeOpenToHero");
        return PathOf(HudType.PanelHero);
    }

    static string OpenRoleOfTheLeader()
    {
        Run("call " + PathOf(HudType.Level_PanelMain) + " LevelMainUIController.OnClickTeamHero1");
        return PathOf(HudType.PanelRole);
    }

    static GameRunningData Saved()
    {
        // Clearing the instance makes the next read load it again from storage.
        GameRunningData.Instance = null;
        return GameRunningData.Instance;
    }

    [Fact]
    public void TheHeroPanelListsOwnedAndNotOwnedHeroesWithLevelStarsAndPower()
    {
        Start();
        string grid = OpenHeroPanel() + "heroUIGrid/";

        Assert.Equal("马海涛", Label(grid + "2/heroName"));
        Assert.Equal("1", Label(grid + "2/heroLevel"));
        Assert.Equal("60", Label(grid + "2/heroFighting"));//等级 1 的 DisplayOverall 60 + 1 星 0
        Assert.False(Shown(grid + "2/lockIcon"));
        Assert.True(Shown(grid + "2/currStar/0"));
        Assert.False(Shown(grid + "2/currStar/1"));//1 星
        Assert.Equal("0/40", Label(grid + "3/fragmentCount"));
        Assert.True(Shown(grid + "3/lockIcon"));
        Assert.False(Shown(grid + "3/heroLevel"));
        Assert.Equal("0/50", Label(grid + "4/fragmentCount"));
    }

    [Fact]
    public void AHeroIsBoughtWithGemsAndWithoutEnoughTheBuyGemsDialogShows()
    {
        Start(gems: 100);
        string panel = OpenHeroPanel();
        Run("click " + panel + "heroUIGrid/4");
        Assert.True(Shown(panel + "BtnOpenGetHero"));
        Run("call " + panel + " PanelHeroSelControler.OnClickOpenGetHero");
        string buy = PathOf(HudType.PanelBuyRole);
        Assert.Equal("小唐", Label(buy + "heroName"));
        // Hero 4 costs 680 gems, so the starting 100 are not enough and the buy-gems dialog opens
        // instead.
        Assert.Equal("680", Label(buy + "price/price"));

        Run("call " + buy + " PanelBuyRoleController.OnClickBuy");
        Assert.True(Shown(PathOf(HudType.PanelDialog) + "OtherTransform/BuyGem"));
        Assert.False(Util.IsHaveHero(4));

        // Topping up to 700 gems lets the purchase go through, and 700 - 680 leaves the 20
        // asserted below.
        Util.GetGoldAndGem(0, 600);
        Run("call " + buy + " PanelBuyRoleController.OnClickBuy");
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelBuyRole));
        Assert.Equal("小唐", Label(PathOf(HudType.PanelDialog) + "OtherTransform/CharacterStarSuccess/uiname"));
        Assert.Equal("1", Label(panel + "heroUIGrid/4/heroLevel"));
        GameRunningData data = Saved();
        Assert.Contains(4, data.HerosBuyFlag);
        Assert.Equal(20, data.GemSize);
    }

    [Fact]
    public void AHerosLevelIsUpgradedWithGoldUpToThePlayersLevel()
    {
        Start(gold: 1000, playerLevel: 3);
        string role = OpenRoleOfTheLeader();
        // A level costs 100 gold from level 1 and 150 from level 2, so 1000 gold ends at 750.
        Assert.Equal("100", Label(role + "UpLevel_price/price"));

        Run("call " + role + " PanelRoleController.OnUpgradeClick");
        Assert.Equal("2", Label(role + "Lv"));
        Assert.Equal("75", Label(role + "OverallNum"));//70 + 星级成长 5 × (2 - 1)
        Assert.Equal("150", Label(role + "UpLevel_price/price"));
        Run("call " + role + " PanelRoleController.OnUpgradeClick");
        // The player level is 3, so this third click is refused and the limit text is shown.
        Run("call " + role + " PanelRoleController.OnUpgradeClick");//等级 3 = 战队等级：不能再升
        Assert.Equal("3", Label(role + "Lv"));
        Assert.Contains("label: \"" + GlobalText.SimpleText_PlayLevelLimit + "\"", Player.Show(null));

        GameRunningData data = Saved();
        Assert.Equal(1000 - 100 - 150, data.GoldSize);
        // For hero 2 the flag is 200 plus the level, so level 3 is stored as 203.
        Assert.Equal(203, data.HerosUpgradesFlag[2]);
    }

    [Fact]
    public void AHerosStarGoesUpWithFragmentsAndTooFewOpenTheGetHeroPanel()
    {
        Start(fragments: 15);
        string role = OpenRoleOfTheLeader();
        Run("click " + role + "Tabs/BtnUpStar");
        // Star 2 costs 10 of the 15 fragments; 5 remain against the 20 that star 3 needs.
        Assert.Equal("15/10", Label(role + "FragmentNum"));

        Run("call " + role + " PanelRoleController.OnUpstarClick");
        Assert.Equal("80", Label(role + "OverallNum"));//60 + 2 星 20
        Assert.Equal("5/20", Label(role + "FragmentNum"));
        string star = PathOf(HudType.PanelDialog) + "OtherTransform/CharacterStarSuccess/";
        Assert.Equal("马海涛", Label(star + "uiname"));
        Assert.Equal("80", Label(star + "fighting"));
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelGetHero));

        // With too few fragments, the star button opens the get-hero panel and spends nothing.
        Run("call " + role + " PanelRoleController.OnUpstarClick");
        Assert.Equal("5/20", Label(PathOf(HudType.PanelGetHero) + "fragmentCount"));
        GameRunningData data = Saved();
        // Stars are stored the same way as levels: 202 is hero 2 at 2 stars.
        Assert.Equal(202, data.HerosStarsFlag[2]);
        Assert.Equal(5, FragmentUtils.GetHeroFragment(2));
    }

    [Fact]
    public void TheTeamAndPartnersAreSetSavedAndShownInTheTeamPanelBeforeBattle()
    {
        Start();
        Util.GetItem(Item_Type.Character, 3);
        Util.GetItem(Item_Type.Character, 5);
        string panel = OpenHeroPanel();
        Run("click " + panel + "heroUIGrid/3");
        Run("call " + panel + " PanelHeroSelControler.OnClickTeam");
        string pos = PathOf(HudType.PanelTeamPos);
        Run("call " + pos + " PanelHeroTeamPosController.OnClickTeammate");
        Assert.Equal("丁婷", Label(pos + "teammatePos/Name"));
        Run("call " + pos + " PanelHeroTeamPosController.OnClickSave");

        GameRunningData data = Saved();
        Assert.Equal(2, data.BattleHeroTeam[(int)HeroControler.TeamPos.TeamLeader].HeroId);
        Assert.Equal(3, data.BattleHeroTeam[(int)HeroControler.TeamPos.Teammate].HeroId);
        Assert.Equal(0, data.BattleAllPartners[0].EquipIndex);//得到的伙伴自动出战

        Run("call " + panel + " PanelHeroSelControler.CloseOwn");
        Assert.Equal("丁婷", Label(PathOf(HudType.Level_PanelMain) + "TeamHero0InfoRoot/Name"));
        Run("click " + PathOf(HudType.Level_PanelMain) + "BtnMap");
        // Level 4 is opened from the map so that the team panel can be reached through its quest
        // panel.
        Run("click " + PathOf(HudType.PanelMap) + "Normal/Grid/1/4");
        Run("call " + PathOf(HudType.PanelQuest) + " QuestUIControler.Invoke_OpenTeam");
        string team = PathOf(HudType.PanelTeam);
        Assert.Equal("60", Label(team + "Hero/FightingText"));
        Assert.Equal("60", Label(team + "Partner0/partnerRoot/FightingText"));
        Assert.True(Shown(team + "Partner1/EmptyRoot"));
    }

    [Fact]
    public void TheTeamPanelsHeroModelHoldsItsWeaponAndATapPlaysTheLevelUpEffect()
    {
        Start();
        Run("click " + PathOf(HudType.Level_PanelMain) + "BtnMap");
        Run("click " + PathOf(HudType.PanelMap) + "Normal/Grid/1/4");
        Run("call " + PathOf(HudType.PanelQuest) + " QuestUIControler.Invoke_OpenTeam");
        string model = PathOf(HudType.PanelTeam) + "Hero/ItemRoot/mht(Clone)";
        Assert.True(Shown(model + "/weaponMount/1"));
        // Sends OnClick straight to the model; the level-up effect shows up as one child under
        // footEffectpos.
        UICamera.Notify(Engine.FindPath(model).gameObject, "OnClick", null);
        Assert.Equal(1, Engine.FindPath(model + "/footEffectpos").childCount);
    }

    [Fact]
    public void TheGetHeroPanelShowsTheFragmentsAndWaysAndGivesTheHero()
    {
        Start();
        string panel = OpenHeroPanel();
        Run("call " + panel + "heroUIGrid/3 HeroIconScript.OnButtonClick");
        string get = PathOf(HudType.PanelGetHero);
        Assert.Equal("丁婷", Label(get + "heroFragmentName"));
        Assert.Equal("0/10", Label(get + "fragmentCount"));
        // The only way listed is the normal level whose zone index comes from level 4; there is no
        // second way.
        Assert.Equal(string.Format(GlobalText.FragmentWay_NormalLevel, DataManager.Levels.GetObject(4).ZoneId_Index), Label(get + "GetWays/Level1/Label"));
        Assert.False(Shown(get + "GetWays/Level2"));

        Run("call " + get + " PanelGetHeroControler.Invoke_GetHero");
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelGetHero));
        Assert.Equal("1", Label(panel + "heroUIGrid/3/heroLevel"));
        Assert.Contains(3, Saved().HerosBuyFlag);
    }

    [Fact]
    public void WithoutEnoughGoldTheLevelStaysAndAtLevel70TheUpgradeIsGone()
    {
        // 99 gold is one short of the 100 the first level costs, so the level and the gold stay
        // the same.
        Start(gold: 99, playerLevel: 70);
        string role = OpenRoleOfTheLeader();
        Run("call " + role + " PanelRoleController.OnUpgradeClick");
        Assert.Equal("1", Label(role + "Lv"));
        Assert.Equal(99, GameRunningData.Instance.GoldSize);

        // 270 puts hero 2 at level 70; the panel is closed and opened again so that it reads the
        // new value.
        GameRunningData.Instance.HerosUpgradesFlag[2] = 270;
        Run("call " + role + " PanelRoleController.CloseOwn");
        role = OpenRoleOfTheLeader();
        Assert.False(Shown(role + "UpgradeOp/Btn_Upgrade"));
        Assert.True(Shown(role + "UpgradeOp/TopTip"));
    }

    [Fact]
    public void AtTheHerosMaxStarNoFragmentsAreSpent()
    {
        Start(fragments: 50);
        // 205 is hero 2 at 5 stars, the most this test allows; the star click then spends none of
        // the 50 fragments.
        GameRunningData.Instance.HerosStarsFlag[2] = 205;
        string role = OpenRoleOfTheLeader();
        Run("call " + role + " PanelRoleController.OnUpstarClick");
        Assert.Equal(50, FragmentUtils.GetHeroFragment(2));
        Assert.Equal(205, GameRunningData.Instance.HerosStarsFlag[2]);
        Assert.False(HeroControler.Instance.HeroStarPrompt(2));
    }

    [Fact]
    public void TheLeaderPlaceIsNeverLeftEmptyAndHeroesSwapPlaces()
    {
        Start();
        Util.GetItem(Item_Type.Character, 3);
        PanelHeroTeamPosController pos = HudManager.Instance.OpenHud(HudType.PanelTeamPos).BaseWin as PanelHeroTeamPosController;
        // Hero 2 is the leader; moving it to teammate with nobody else in the team still saves it
        // as leader with no teammate.
        pos.InitUI(DataManager.GetBaseHeroData(2));
        pos.OnClickTeammate();
        pos.OnClickSave();
        Assert.Equal(2, Saved().BattleHero.HeroId);
        Assert.False(GameRunningData.Instance.BattleHeroTeam.ContainsKey((int)HeroControler.TeamPos.Teammate));

        // Hero 3 is set as teammate and then as leader, and saving swaps hero 2 into the teammate
        // place.
        pos.InitUI(DataManager.GetBaseHeroData(3));
        pos.OnClickTeammate();
        pos.OnClickLeader();
        pos.OnClickSave();
        Assert.Equal(3, Saved().BattleHero.HeroId);
        Assert.Equal(2, GameRunningData.Instance.BattleHeroTeam[(int)HeroControler.TeamPos.Teammate].HeroId);
    }

    [Fact]
    public void APartnerLeavesAndRejoinsTheFight()
    {
        Start();
        Util.GetItem(Item_Type.Character, 5);
        // Taking partner 5 out sets its EquipIndex to -1 and empties both partner places.
        PartnerControler.Instance.SetPartnerEquip(false, 5);
        Assert.Equal(-1, Saved().BattleAllPartners[0].EquipIndex);
        Assert.Equal(new BattleHeroData[] { null, null }, PartnerControler.Instance.GetPartnerEquiped());
        Assert.True(PartnerControler.Instance.HavePartnerCanEquip());

        // This overload puts partner 5 in place index 1 and leaves index 0 empty.
        PartnerControler.Instance.SetPartnerEquip(1, 5);//第二个伙伴位置
        Assert.Null(PartnerControler.Instance.GetPartnerEquiped()[0]);
        Assert.Equal(5, PartnerControler.Instance.GetPartnerEquiped()[1].HeroId);
    }
}
