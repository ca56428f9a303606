using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// All HUD panels sit under this root; Main and Dialog extend it for the hub panel and the
    /// dialog container.
    /// </summary>
    const string Huds = "HudManager/ShowHudRoot/";
    const string Main = Huds + "Level_PanelMain/";
    const string Dialog = Huds + "PanelDialog/OtherTransform/";

    /// <summary>The player at MainMenu, a new player (the copyright dialog shown and closed).</summary>
    static void Boot()
    {
        GameRunningData.Instance = null;
        GameRunningData.HadShowedCopyright = false;
        // A new ServerLogic keeps server state, such as registered names, from carrying over from
        // an earlier test.
        ServerLogic.Instance = new ServerLogic();
        Player.Boot(null);
        Player.Run("call " + Dialog + "Copyright DialogBean.OnOkClick");
    }

    /// <summary>A player who has passed the levels up to currLevel, started from MainMenu into the main hub.</summary>
    static void StartInHub(int currLevel)
    {
        Boot();
        // Save writes the level so that the hub, which is built after the start click, reads it;
        // wait 3 lets loading finish before the caller checks the hub.
        GameRunningData.Instance.CurrLevel = currLevel;
        GameRunningData.Save();
        Player.Run("click MainmenuUIControler/BtnStart");
        Player.Run("wait 3");
    }

    /// <summary>
    /// Reads the UILabel text on the object at the given full path.
    /// </summary>
    static string Label(string path)
    {
        return Engine.FindPath(path).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// Text of the simple dialog, where locked features and errors show their tips.
    /// </summary>
    static string Tip()
    {
        return Label(Huds + "PanelSimpleDialog/OtherTransform/Text");
    }

    [Fact]
    public void ANewPlayerSeesTheCopyrightAndStartGoesToTheTutorialBattle()
    {
        GameRunningData.Instance = null;
        GameRunningData.HadShowedCopyright = false;
        Player.Boot(null);
        Assert.Contains(Dialog + "Copyright", Player.Run("show"));
        Player.Run("call " + Dialog + "Copyright DialogBean.OnOkClick");
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelDialog));

        // 点开始（不等一秒，看得到加载界面）
        UICamera.Notify(Engine.FindPath("MainmenuUIControler/BtnStart").gameObject, "OnClick", null);
        // The loading HUD has to be checked here, before any wait lets the load finish.
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelLoading));
        Player.Run("wait 3");
        Assert.NotNull(Engine.FindPath("BattleScene"));
        // LevelId 0 is the battle a new player is sent to.
        Assert.Equal(0, GameRunningData.Instance.LevelId);
    }

    [Fact]
    public void StartTakesAReturningPlayerThroughLoadingToTheHubAndBackOutWithoutTheCopyright()
    {
        Boot();
        // 运营开关关掉大厅每隔一次弹出的礼包，返回键直接回主菜单
        PlayerPrefs.SetString(Pref_Key.HxJsonStr.ToString(), "{\"GiftShouChong\":{\"IsOpen\":false},\"GiftVip\":{\"IsOpen\":false},\"GiftJueSe\":{\"IsOpen\":false}}");
        GameRunningData.Instance.CurrLevel = 1;
        // The hub's price labels must show this gold and these gems after loading.
        Util.GetItem(Item_Type.Gold, 0, 500);
        Util.GetItem(Item_Type.Gem, 0, 20);
        GameRunningData.Instance.GoldWeaponSkinEquip.Clear();// 没有金色武器皮肤记录的旧存档
        // Calls the start handler directly instead of clicking, so the loading HUD can be checked
        // before wait 3.
        Object.FindObjectOfType<MainmenuUIControler>().Invoke_StartGame();
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelLoading));
        Player.Run("wait 3");

        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain));
        Assert.Equal("马海涛", Label("GameUIControler/playerName"));
        Assert.Equal("1", Label("GameUIControler/playerLevel"));
        Assert.Equal("500", Label("GameUIControler/m_Price/Gold"));
        Assert.Equal("20", Label("GameUIControler/m_Price/Gem"));
        Assert.Equal("310", Label("GameUIControler/m_Fighting"));
        // Opening the first team hero shows the role panel, whose level reads 1 for this player.
        Player.Run("call " + Main + " LevelMainUIController.OnClickTeamHero1");
        Assert.Equal("1", Label(Huds + "PanelRole/Lv"));

        // 按返回：先关掉弹出的礼包，在大厅时回到主菜单，版权声明不再弹出
        while (HudManager.Instance.GetTopLayerHud(false).HudType != HudType.Level_PanelMain)
            Player.Run("call GameUIControler GameUIControler.CloseOwn");
        // With the hub on top, one more CloseOwn leaves it for the main menu.
        Player.Run("call GameUIControler GameUIControler.CloseOwn");
        Player.Run("wait 3");
        Assert.NotNull(Engine.FindPath("MainmenuUIControler"));
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelDialog));
    }

    [Fact]
    public void AHubButtonShowsItsLockUntilItsLevelIsPassedAndOpensItsPanelAfter()
    {
        StartInHub(1);
        // With CurrLevel 1 the slot button still shows its lock. Clicking it gives a tip naming
        // 1-2 as the level that unlocks it, and PanelSlot stays closed.
        Assert.True(Engine.FindPath(Main + "BtnSlot/Lock").gameObject.activeSelf);
        Player.Run("click " + Main + "BtnSlot");
        Assert.Equal("通过 1-2 后解锁", Tip());
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelSlot));

        Player.Run("click " + Main + "BtnComplaint");
        Assert.Equal(GlobalText.TousuText1, Label(Huds + "PanelTouSu/Text1"));
        // The complaint panel replaces the hub rather than covering it, and closing it brings the
        // hub back.
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain));
        Player.Run("call " + Huds + "PanelTouSu MainTouSu.CloseOwn");
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain));

        // StartInHub boots again, so this is a fresh start with level 2 passed, which clears the
        // slot lock.
        StartInHub(2);
        Assert.False(Engine.FindPath(Main + "BtnSlot/Lock").gameObject.activeSelf);
    }

    [Fact]
    public void SettingsSwitchSoundAndMusicOffAndTheChoiceIsSaved()
    {
        StartInHub(1);
        Player.Run("click " + Main + "BtnSet");
        // Each click toggles its setting, so one click on each turns sound and music off.
        Player.Run("call " + Huds + "PanelSetting SetUIControler.OnSoundClick");
        Player.Run("call " + Huds + "PanelSetting SetUIControler.OnMusicClick");
        Assert.Contains(Huds + "PanelSetting/MusicCtrl/OFF\n", Player.Run("show"));

        // Clearing Instance forces a reload from saved data, which shows that both volumes were
        // stored as 0.
        GameRunningData.Instance = null;
        Assert.Equal(0f, GameRunningData.Instance.soundVolume);
        Assert.Equal(0f, GameRunningData.Instance.musicVolume);
        // A second click on sound turns it back on.
        Player.Run("call " + Huds + "PanelSetting SetUIControler.OnSoundClick");
        Assert.Contains(Huds + "PanelSetting/SoundCtrl/ON\n", Player.Run("show"));
    }

    [Fact]
    public void AboutAndExitPanelsOpenFromSettingsAndTheHub()
    {
        StartInHub(1);
        Player.Run("click " + Main + "BtnSet");
        // About opens in the dialog container; it and the settings panel are closed so the hub's
        // exit button can be reached.
        Player.Run("call " + Huds + "PanelSetting SetUIControler.OpenAbout");
        Assert.True(Engine.FindPath(Dialog + "About/TextOther").gameObject.activeInHierarchy);
        Player.Run("call " + Dialog + "About DialogBean.OnCloseClick");
        Player.Run("call " + Huds + "PanelSetting SetUIControler.CloseOwn");

        Player.Run("click " + Main + "BtnExit");
        // A new player's daily award reads day one.
        Assert.Equal("第1天", Label(Huds + "PanelExit/DailyAward/Text"));
        // Cleared first so the check below sees only the calls made by Exit.
        CallJavaManager.Calls.Clear();
        Player.Run("call " + Huds + "PanelExit ExitUIControler.Exit");
        Assert.Contains("Exit()", CallJavaManager.Calls);
    }

    [Fact]
    public void ARedeemCodeGivesItsGemsOnceAndOpensOnlyFromLevelThree()
    {
        StartInHub(2);
        Player.Run("click " + Main + "BtnSet");
        Player.Run("call " + Huds + "PanelSetting SetUIControler.ShowRedeemCode");
        // At CurrLevel 2 the redeem code stays locked, with a tip that it opens after level 1-3.
        Assert.Equal("通过 1-3 后解锁", Tip());

        StartInHub(3);
        Player.Run("click " + Main + "BtnSet");
        // The same code is entered twice. The final tip is RedeemCodeError and both the gem count
        // and its label read 100, so only the first entry paid out.
        for (int i = 0; i < 2; i++)
        {
            Player.Run("call " + Huds + "PanelSetting SetUIControler.ShowRedeemCode");
            Player.Run("type " + Dialog + "RedeemCode/__input zombie666");
            Player.Run("call " + Dialog + "RedeemCode RedeemCodeDialogBean.OnOkClick");
        }
        Assert.Equal(GlobalText.RedeemCodeError, Tip());
        Assert.Equal(100, GameRunningData.Instance.GemSize);
        Assert.Equal("100", Label("GameUIControler/m_Price/Gem"));
    }

    [Fact]
    public void AnUnregisteredPlayerIsOfferedANameAndRegistersAFreeOne()
    {
        StartInHub(1);
        // Registering this name on the server first makes it a taken name for the loop below.
        ServerLogic.Instance.Regist("老王", string.Empty, null, null);
        // A ServerBaseWin on a new object, after one engine step, opens the edit-name dialog with
        // a name already filled in.
        new GameObject("Rank").AddComponent<ServerBaseWin>();
        Engine.Step();
        string offered = Engine.FindPath(Dialog + "EditName/__input").GetComponent<UIInput>().value;
        Assert.NotEqual(string.Empty, offered);

        // Neither an empty name nor the taken one registers. The taken one runs last, so its
        // NameHasUsed tip is the one left showing.
        foreach (string name in new[] { "", "老王" })
        {
            Player.Run("type " + Dialog + "EditName/__input " + name);
            Player.Run("call " + Dialog + "EditName EditNameDialogBean.OnOkClick");
            Assert.False(UserAccount.Instance.IsRegisted);
        }
        Assert.Equal(GlobalText.NameHasUsed, Tip());

        // The offered name is accepted: it becomes the account name and the hub label, and the
        // dialog closes.
        Player.Run("type " + Dialog + "EditName/__input " + offered);
        Player.Run("call " + Dialog + "EditName EditNameDialogBean.OnOkClick");
        Assert.Equal(offered, UserAccount.Instance.UName);
        Assert.Equal(offered, Label("GameUIControler/playerName"));
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelDialog));
    }

    [Fact]
    public void ANameIsCheckedBeforeItGoesToTheServer()
    {
        StartInHub(1);
        // The dialog container is opened directly and ShowEditName fills it, with no server offer
        // involved.
        HudManager.Instance.OpenHud(HudType.PanelDialog);
        Player.Run("call " + Huds + "PanelDialog DialogUIControl.ShowEditName");
        EditNameDialogBean dialog = Engine.FindPath(Dialog + "EditName").GetComponent<EditNameDialogBean>();
        // names and tips pair by index: empty, too long at nine characters, with a space, and all
        // digits each give their own tip.
        string[] names = { "", "一二三四五六七八九", "老 王", "12345" };
        string[] tips = { GlobalText.NameIsNull, GlobalText.NameIsToLong, GlobalText.NameHasSpace, GlobalText.NameIsAllNum };
        for (int i = 0; i < names.Length; i++)
        {
            dialog.Invoke_Regist(names[i]);
            Assert.Equal(tips[i], Tip());
        }
        // None of the four names registers the account.
        Assert.False(UserAccount.Instance.IsRegisted);
    }

    [Fact]
    public void WhenTheServerCannotBeReachedTheConnectFailDialogTakesThePlayerBackToTheHub()
    {
        StartInHub(1);
        Player.Run("click " + Main + "BtnSet");
        ServerBaseWin panel = new GameObject("Mail").AddComponent<ServerBaseWin>();
        // Passing this reply to GetRndNameFail opens the Connect_Fail dialog with the ConnectFail
        // text.
        panel.GetRndNameFail("-1|");
        Assert.Equal(GlobalText.ConnectFail, Label(Dialog + "Connect_Fail/root/Label"));
        // Its OK closes both the dialog and the settings panel opened above, leaving the hub.
        Player.Run("click " + Dialog + "Connect_Fail/root/Ok");
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelDialog));
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelSetting));
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain));
    }

    [Fact]
    public void ALockedTabTipsWhatUnlocksItAndOnlyAnOpenTabSwitches()
    {
        StartInHub(1);
        int clicked = 0;
        // The handler records the clicked id, and clicked stays 0 while the tab is locked.
        MainButton.EventGroupButton handler = (group, id) => clicked = id;
        MainButton.OnGroupButtonClick += handler;
        MainButtonLock tab = new GameObject("Tab").AddComponent<MainButtonLock>();
        tab.transform.SetParent(new GameObject("Tabs").transform);
        tab.ButtonID = 7;
        // openLevel 2 against CurrLevel 1 locks the tab by level. openHeroLevel 5 then locks it by
        // hero level with UnLockTips2. With both at 0, the click reaches the group event with
        // ButtonID 7.
        tab.openLevel = 2;
        tab.OnClick();
        Assert.Equal("通过 1-2 后解锁", Tip());
        tab.openLevel = 0;
        tab.openHeroLevel = 5;
        tab.OnClick();
        Assert.Equal(string.Format(GlobalText.UnLockTips2, 5), Tip());
        Assert.Equal(0, clicked);
        tab.openHeroLevel = 0;
        tab.OnClick();
        // The handler comes off the static event before the last assert, so a failure there
        // doesn't leave it attached for later tests.
        MainButton.OnGroupButtonClick -= handler;
        Assert.Equal(7, clicked);
    }
}
