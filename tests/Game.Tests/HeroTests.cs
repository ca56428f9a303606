using UnityEngine;
using Xunit;

public class HeroTests
{
    // 新玩家进入主场景（Level），存档在内存中；数组字段按检查器的样子接好（主机的预制表写不出数组）
    static void Start()
    {
        GameRunningData.Instance = null;
        Player.Boot(null);
        PlayerPrefs.DeleteAll();
        GameRunningData.Instance = null;
        Engine.Prefabs["Hud/PanelGetHero"] = go =>
        {
            go.AddComponent<HudBase>().LevelType = HudLevelType.DialogUI;
            PanelGetHeroControler panel = go.AddComponent<PanelGetHeroControler>();
            panel.GetWays = new Transform[] { go.transform.Find("Lottery"), go.transform.Find("Level1"), go.transform.Find("Level2") };
        };
        Engine.Prefabs["Hud/PanelTeam"] = go =>
        {
            go.AddComponent<HudBase>();
            TeamUIControler team = go.AddComponent<TeamUIControler>();
            team.heroItem = go.transform.Find("Hero/FightingText").parent;
            team.partnerItem = new Transform[] { go.transform.Find("Partner0/partnerRoot/FightingText").parent, go.transform.Find("Partner1/partnerRoot/FightingText").parent };
            go.transform.Find("Partner0/EmptyRoot");
            go.transform.Find("Partner1/EmptyRoot");
        };
        // 对话框在开始界面一组（issue 7）到来之前
        Engine.Prefabs["Hud/PanelDialog"] = go => { go.AddComponent<HudBase>().LevelType = HudLevelType.DialogUI; go.AddComponent<DialogUIControl>(); };
        Engine.Prefabs["Hud/PanelSimpleDialog"] = go => { go.AddComponent<HudBase>().LevelType = HudLevelType.DialogUI; go.AddComponent<SimpleDialog>(); };
        Engine.Prefabs["Hud/SimpleDialogItem/"] = go => { };
        Player.Run("scene Level");
    }

    static string PathOf(HudType type)
    {
        return Engine.PathOf(HudManager.Instance.GetHud(type).transform) + "/";
    }

    static string Label(string path)
    {
        return Engine.FindPath(path).GetComponent<UILabel>().text;
    }

    static void Run(string line)
    {
        Assert.Equal("", Player.Run(line));
    }

    static PanelHeroSelControler OpenHeroPanel(int heroType)
    {
        PanelHeroSelControler panel = HudManager.Instance.OpenHud(HudType.PanelHero, true, HudType.Level_PanelMain).BaseWin as PanelHeroSelControler;
        panel.InitHeros(heroType);
        return panel;
    }

    static void OpenRole(int heroId)
    {
        (HudManager.Instance.OpenHud(HudType.PanelRole, false, HudType.Level_PanelMain, true).BaseWin as PanelRoleController).InitData(DataManager.GetBaseHeroData(heroId), true);
    }

    static GameRunningData Reload()
    {
        GameRunningData.Instance = null;
        return GameRunningData.Instance;
    }

    [Fact]
    public void TheHeroPanelListsOwnedAndNotOwnedHeroesWithLevelStarsAndPower()
    {
        Start();
        OpenHeroPanel(HeroData.TYPE_HERO);
        string grid = PathOf(HudType.PanelHero) + "heroUIGrid/";

        Assert.Equal("马海涛", Label(grid + "2/heroName"));
        Assert.Equal("1", Label(grid + "2/heroLevel"));
        Assert.Equal("60", Label(grid + "2/heroFighting"));//等级 1 的 DisplayOverall 60 + 1 星 0
        Assert.False(Engine.FindPath(grid + "2/lockIcon").gameObject.activeSelf);
        Assert.Equal("0/40", Label(grid + "3/fragmentCount"));
        Assert.True(Engine.FindPath(grid + "3/lockIcon").gameObject.activeSelf);
        Assert.False(Engine.FindPath(grid + "3/heroLevel").gameObject.activeSelf);
        Assert.Equal("0/50", Label(grid + "4/fragmentCount"));
    }

    [Fact]
    public void AHeroIsBoughtWithGemsAndRefusedWithoutEnough()
    {
        Start();
        OpenHeroPanel(HeroData.TYPE_HERO);
        string panel = PathOf(HudType.PanelHero);
        Run("click " + panel + "heroUIGrid/4");
        Assert.True(Engine.FindPath(panel + "BtnOpenGetHero").gameObject.activeSelf);
        Run("call " + panel + " PanelHeroSelControler.OnClickOpenGetHero");
        string buy = PathOf(HudType.PanelBuyRole);
        Assert.Equal("小唐", Label(buy + "heroName"));
        Assert.Equal("680", Label(buy + "price/price"));

        Run("call " + buy + " PanelBuyRoleController.OnClickBuy");
        Assert.False(Util.IsHaveHero(4));

        Util.GetGoldAndGem(0, 700);
        Run("call " + buy + " PanelBuyRoleController.OnClickBuy");
        Assert.Null(HudManager.Instance.GetHud(HudType.PanelBuyRole));
        Assert.Equal("1", Label(panel + "heroUIGrid/4/heroLevel"));
        GameRunningData data = Reload();
        Assert.Contains(4, data.HerosBuyFlag);
        Assert.Equal(20, data.GemSize);
    }

    [Fact]
    public void AHerosLevelIsUpgradedWithGoldUpToThePlayersLevel()
    {
        Start();
        GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), 3);
        Util.GetGoldAndGem(1000, 0);
        OpenRole(2);
        string role = PathOf(HudType.PanelRole);

        Run("call " + role + " PanelRoleController.OnUpgradeClick");
        Assert.Equal("2", Label(role + "Lv"));
        Assert.Equal("75", Label(role + "OverallNum"));//70 + 星级成长 5 × (2 - 1)
        Run("call " + role + " PanelRoleController.OnUpgradeClick");
        Run("call " + role + " PanelRoleController.OnUpgradeClick");//等级 3 = 战队等级：不能再升
        Assert.Equal("3", Label(role + "Lv"));

        GameRunningData data = Reload();
        Assert.Equal(1000 - 100 - 150, data.GoldSize);
        Assert.Equal(203, data.HerosUpgradesFlag[2]);
    }

    [Fact]
    public void AHerosStarGoesUpWithFragmentsAndTooFewOpenTheGetHeroPanel()
    {
        Start();
        FragmentUtils.AddFragment(Fragment_Type.Hero, 201, 15, false, true);
        OpenRole(2);
        string role = PathOf(HudType.PanelRole);
        Run("call " + role + " PanelRoleController.OnButtonClick " + (int)ButtonEnum.ButtonGroup.Hero + " 2");//升星页
        Assert.Equal("15/10", Label(role + "FragmentNum"));

        Run("call " + role + " PanelRoleController.OnUpstarClick");
        Assert.Equal("80", Label(role + "OverallNum"));//60 + 2 星 20
        Assert.Equal("5/20", Label(role + "FragmentNum"));
        Assert.Null(HudManager.Instance.GetHud(HudType.PanelGetHero));

        Run("call " + role + " PanelRoleController.OnUpstarClick");
        Assert.Equal("5/20", Label(PathOf(HudType.PanelGetHero) + "fragmentCount"));
        GameRunningData data = Reload();
        Assert.Equal(202, data.HerosStarsFlag[2]);
        Assert.Equal(5, FragmentUtils.GetHeroFragment(2));
    }

    [Fact]
    public void TheTeamAndPartnersAreSetSavedAndShownInTheTeamPanel()
    {
        Start();
        Util.GetItem(Item_Type.Character, 3);
        Util.GetItem(Item_Type.Character, 5);
        OpenHeroPanel(HeroData.TYPE_HERO);
        string panel = PathOf(HudType.PanelHero);
        Run("click " + panel + "heroUIGrid/3");
        Run("call " + panel + " PanelHeroSelControler.OnClickTeam");
        string pos = PathOf(HudType.PanelTeamPos);
        Run("call " + pos + " PanelHeroTeamPosController.OnClickTeammate");
        Assert.Equal("丁婷", Label(pos + "teammatePos/Name"));
        Run("call " + pos + " PanelHeroTeamPosController.OnClickSave");

        GameRunningData data = Reload();
        Assert.Equal(2, data.BattleHeroTeam[(int)HeroControler.TeamPos.TeamLeader].HeroId);
        Assert.Equal(3, data.BattleHeroTeam[(int)HeroControler.TeamPos.Teammate].HeroId);
        Assert.Equal(HeroControler.TeamPos.Teammate, HeroControler.Instance.GetHeroTeamPos(3));
        Assert.Equal(0, data.BattleAllPartners[0].EquipIndex);//得到的伙伴自动出战

        HudManager.Instance.OpenHud(HudType.PanelTeam, true, HudType.PanelMap, true);
        Engine.Run(1);
        string team = PathOf(HudType.PanelTeam);
        Assert.Equal("60", Label(team + "Hero/FightingText"));
        Assert.Equal("60", Label(team + "Partner0/partnerRoot/FightingText"));
        Assert.True(Engine.FindPath(team + "Partner1/EmptyRoot").gameObject.activeSelf);
    }

    [Fact]
    public void TheGetHeroPanelShowsTheFragmentsAndWaysAndGivesTheHero()
    {
        Start();
        GameRunningData.Instance.CurrLevel = 3;
        OpenHeroPanel(HeroData.TYPE_HERO);
        string panel = PathOf(HudType.PanelHero);
        Engine.FindPath(panel + "heroUIGrid/3").GetComponent<HeroIconScript>().OnButtonClick();
        string get = PathOf(HudType.PanelGetHero);
        Assert.Equal("丁婷", Label(get + "heroFragmentName"));
        Assert.Equal("0/10", Label(get + "fragmentCount"));
        Assert.Equal(string.Format(GlobalText.FragmentWay_NormalLevel, DataManager.Levels.GetObject(4).ZoneId_Index), Engine.FindPath(get + "Level1").GetComponentInChildren<UILabel>().text);
        Assert.False(Engine.FindPath(get + "Level2").gameObject.activeSelf);

        Run("call " + get + " PanelGetHeroControler.Invoke_GetHero");
        Assert.Null(HudManager.Instance.GetHud(HudType.PanelGetHero));
        Assert.Equal("1", Label(panel + "heroUIGrid/3/heroLevel"));
        Assert.Contains(3, Reload().HerosBuyFlag);
    }
}
