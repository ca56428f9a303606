/*
 * Plays the new-player guide from start to finish through Player.Run script commands (click, call,
 * axis, wait, show). It checks which guide step is open, the girl's text, what the guide hides,
 * copies or moves, and which guide zones are saved as finished. Step reports 0 whenever no guide
 * is current, and Saved reads the finished zones back from the stored GameRunningData, not from
 * memory. NewPlayerInTheTutorial boots a fresh player into the tutorial battle, and
 * TutorialToTheStreetGuide builds on it to reach the street guide. StartInTheHub boots a player
 * who is past the tutorial, with chosen zones already done.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GuideTests
{
    const string Panel = "HudManager/ShowHudRoot/PanelGuide";

    static GuideUIControler Guide()
    {
        return HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler;
    }

    static int Step()
    {
        // A null current guide counts as step 0, which the tests use to mean the guide has closed.
        return Guide().currGuide == null ? 0 : Guide().currGuide.Id;
    }

    static string Text()
    {
        return Engine.FindPath(Panel + "/GirlSay/Girl/GirlText").GetComponent<UILabel>().text;
    }

    static int[] Saved()
    {
        // Loads the saved record under the GameRunningData key, so only finished zones that were
        // written to storage show here.
        return GameRunningData.Load<GameRunningData>(Pref_Key.GameRunningData.ToString()).FinishedGuideZoneID.ToArray();
    }

    /// <summary>A new player who starts the game: past the copyright, through loading into the tutorial battle.</summary>
    static Hero NewPlayerInTheTutorial(System.Action setUp = null)
    {
        GameRunningData.Instance = null;
        GameRunningData.HadShowedCopyright = false;
        foreach (string axis in new[] { "Horizontal", "Vertical", "Fire", "Roll" })
            SimInput.SetAxis(axis, 0);
        Player.Boot(null);
        PlayerPrefs.DeleteAll();
        // A fixed seed keeps the random parts of each run the same.
        Random.InitState(7);
        // setUp runs after the preferences are cleared and before the game starts, so table edits
        // made there apply to this run.
        if (setUp != null)
            setUp();
        Player.Run("call HudManager/ShowHudRoot/PanelDialog/OtherTransform/Copyright DialogBean.OnOkClick");
        Player.Run("call MainmenuUIControler MainmenuUIControler.Invoke_StartGame");
        Player.Run("wait 3");
        return BattleScene.Instance.GetHero();
    }

    /// <summary>The joystick right and the sword down until the hero passes x or a guide opens.</summary>
    static void FightOnTo(Hero hero, float x)
    {
        // Capped at 60 rounds, and stops once the hero passes x or any guide step opens.
        for (int i = 0; i < 60 && hero.transform.position.x < x && Step() == 0; i++)
        {
            Player.Run("axis Horizontal 1");
            Player.Run("axis Fire 1");
        }
    }

    /// <summary>The first guide zone done, then on to the escape, where the street guide opens.</summary>
    static Hero TutorialToTheStreetGuide()
    {
        Hero hero = NewPlayerInTheTutorial();
        // The click finishes the first guide's opening step, and then the hero moves and fires
        // through the first zone.
        Player.Run("click " + Panel);
        Player.Run("axis Horizontal 1");
        Player.Run("wait 5");
        Player.Run("axis Fire 1");
        FightOnTo(hero, 25);
        Player.Run("wait 1");
        return hero;
    }

    [Fact]
    public void ANewPlayersFirstGuideOpensWhenTheTutorialStartsShowsItsStoryAndStepsOnAClick()
    {
        Hero hero = NewPlayerInTheTutorial();
        Assert.Equal(1, Guide().ZoneID);
        Assert.Equal("丧尸来了！跟我一起冲出营地。", Text());
        Assert.Equal("莉莉", Engine.FindPath(Panel + "/GirlSay/Girl/GirlNme").GetComponent<UILabel>().text);
        // 角色待命、敌人隐藏
        Assert.True(hero.ignoreUpdate);
        Assert.False(BattleScene.Instance.enemiesRoot.gameObject.activeSelf);

        Player.Run("click " + Panel);
        Assert.Equal("拖动左下角的摇杆向右前进。", Text());
        Assert.False(hero.ignoreUpdate);
        Assert.True(BattleScene.Instance.enemiesRoot.gameObject.activeSelf);
        Assert.Empty(GameRunningData.Instance.FinishedGuideZoneID);
    }

    [Fact]
    public void TheHubGuideCopiesTheButtonsItNamesStepsOnEachCopysClickAndIsNotShownAgainAfterARestart()
    {
        const string Hub = "HudManager/ShowHudRoot/";
        // A temporary preferences file lets the same save be booted again later in the test.
        string prefs = Path.GetTempFileName();
        Player.Boot(prefs);
        // CurrLevel 0 marks the player as past the tutorial; saving and booting again makes the
        // game start from that stored state.
        GameRunningData.Instance.CurrLevel = 0;
        GameRunningData.Save();
        Player.Boot(prefs);
        Player.Run("call MainmenuUIControler MainmenuUIControler.Invoke_StartGame");
        Player.Run("wait 3");
        Assert.Equal("欢迎来到基地！点击出征打开地图。", Text());
        // 出征按钮复制到遮罩上，原按钮藏起；箭头和手指指着副本
        Transform copy = Engine.FindPath(Panel + "/CopyButton/BtnMap");
        Assert.False(Engine.FindPath(Hub + "Level_PanelMain/BtnMap").gameObject.activeSelf);
        // The arrow sits 80 units above the copied button.
        Assert.Equal(copy.position + new Vector3(0, 80), Guide().Arrow.position);
        Assert.True(Guide().Arrow.Find("FingerAnim").gameObject.activeSelf && Guide().Arrow.Find("ArrowChild").gameObject.activeSelf);

        Player.Run("click " + Panel + "/CopyButton/BtnMap");
        Player.Run("wait 1");
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelMap));
        Assert.Equal("选择第一关，开始战斗！", Text());
        Assert.False(Engine.FindPath(Hub + "PanelMap/Normal/Grid/1/1").gameObject.activeSelf);
        Player.Run("click " + Panel + "/CopyButton/1");
        Assert.Equal("市区·中山路1", Engine.FindPath(Hub + "PanelQuest/_questUI/m_Title").GetComponent<UILabel>().text);
        // Clicking the level copy opens the quest panel and ends the hub guide.
        Assert.Equal(0, Step());
        // The show output no longer lists the girl's dialogue node.
        Assert.DoesNotContain(Panel + "/GirlSay/Girl", Player.Run("show"));

        // Booting the same file again shows that zone 3 was saved and that the hub guide is not
        // opened a second time.
        Player.Boot(prefs);
        Player.Run("call MainmenuUIControler MainmenuUIControler.Invoke_StartGame");
        Player.Run("wait 3");
        Assert.Equal(new[] { 3 }, Saved());
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelGuide));
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain));
        // Clears the file path before deleting the file, along with the ".server" file beside it.
        PlayerPrefs.FilePath = null;
        File.Delete(prefs);
        File.Delete(prefs + ".server");
    }

    [Fact]
    public void TheBattleGuideMovesTheCameraSpawnsItsZombieAndWaitsForTheJoystickAndFire()
    {
        Hero hero = NewPlayerInTheTutorial();
        Transform camera = CameraManager.Instance.Camera.transform;
        // 镜头沿街道向右看（英雄在 -6），指引的僵尸站在 (6, -1)，没有血条
        Assert.True(camera.position.x > 4);
        Zombie zombie = Object.FindObjectOfType<CharacterAnimGuide>().GetComponent<Zombie>();
        Assert.Equal(new Vector2(6, -1), (Vector2)zombie.transform.position);
        Assert.Equal(CharacterState.ZOMBIE_IDLE, zombie.currState.stateID);
        Assert.False(zombie.lifeBar.gameObject.activeSelf);

        Player.Run("click " + Panel);
        // After the first click the camera is back at x 0, compared to one decimal place.
        Assert.Equal(0f, camera.position.x, 1);
        // 这一步不点屏幕：等摇杆，英雄走到 x=4 才算完成，摇杆归零
        Player.Run("click " + Panel);
        Assert.Equal(2, Step());
        Player.Run("axis Horizontal 1");
        // Two seconds of joystick are not enough; by five seconds the hero has reached x 4 and the
        // guide is on step 3.
        Player.Run("wait 2");
        Assert.Equal(2, Step());
        Player.Run("wait 3");
        Assert.Equal(3, Step());
        Assert.True(hero.transform.position.x >= 4);
        Assert.Equal(0f, SimInput.GetAxis("Horizontal"));
        // 第三步的客户端脚本藏起技能按钮；这一步记为完成
        Assert.False(BattleUIController.Instance.Weapon1Skill_RollButton.gameObject.activeSelf);
        Assert.Equal(new[] { 1 }, Saved());

        // Fire completes step 3, which closes the guide and resets the Fire axis to 0.
        Player.Run("axis Fire 1");
        Assert.Equal(0, Step());
        Assert.Equal(0f, SimInput.GetAxis("Fire"));
    }

    [Fact]
    public void TheStreetGuideAtTheEscapeShowsTheStreetAndTheLevelEndGuideEndsTheBattle()
    {
        Hero hero = TutorialToTheStreetGuide();
        Assert.Equal(4, Step());
        Assert.Equal("撤离点就在前面，冲过去！", Text());
        Assert.NotNull(Engine.FindPath("Street_Escape(Clone)"));
        Assert.False(BattleScene.Instance.enemiesRoot.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, BattleScene.Instance.otherObjectRoot.localScale);
        Assert.False(BattleUIController.Instance.streetRoot.activeSelf);
        // Zones 1 and 2 are saved when the street guide opens; the level-end zone 106 is added
        // only at the escape point.
        Assert.Equal(new[] { 1, 2 }, Saved());

        // 街道留到关卡结束；跑到撤离点（x=30）才开启关卡结束的指引
        Player.Run("click " + Panel);
        Assert.Equal(0, Step());
        Assert.NotNull(Engine.FindPath("Street_Escape(Clone)"));
        Player.Run("axis Horizontal 1");
        Player.Run("wait 3");
        Assert.True(hero.transform.position.x >= 30);
        Assert.Equal("干得漂亮，我们安全了！", Text());
        Assert.Null(Engine.FindPath("Street_Escape(Clone)"));
        Assert.Equal(Vector3.one, BattleScene.Instance.otherObjectRoot.localScale);
        Assert.True(BattleUIController.Instance.streetRoot.activeSelf);
        Assert.Equal(new[] { 1, 2, 106 }, Saved());
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelBattleStats));

        Player.Run("click " + Panel);
        Assert.True(Engine.FindPath("HudManager/ShowHudRoot/PanelBattleStats/_battleStatsPanelWin").gameObject.activeSelf);
    }

    [Fact]
    public void SkippingTheStreetGuideEndsItAndTheLevelEndGuideStillEndsTheBattle()
    {
        Hero hero = TutorialToTheStreetGuide();
        // Clicks the street object first and then its Skip child.
        Player.Run("click Street_Escape(Clone)");
        Player.Run("click Street_Escape(Clone)/Skip");
        Assert.Equal(0, Step());
        Assert.Null(Engine.FindPath("Street_Escape(Clone)"));
        // Skipping brings the enemies back but adds no finished zone.
        Assert.True(BattleScene.Instance.enemiesRoot.gameObject.activeSelf);
        Assert.Equal(new[] { 1, 2 }, Saved());

        // 战斗没有结束，走到撤离点才结束：关卡结束的指引是另一组，照样开启
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelBattleStats));
        Player.Run("axis Horizontal 1");
        Player.Run("wait 5");
        // Step 5 is the level-end guide; the stats panel opens only after its click.
        Assert.Equal(5, Step());
        Assert.Null(HudManager.Instance.GetOpenHud(HudType.PanelBattleStats));
        Player.Run("click " + Panel);
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelBattleStats));
        Assert.Equal(new[] { 1, 2, 106 }, Saved());
    }

    /// <summary>A player past the tutorial (CurrLevel 0) who starts the game into the hub, with these guide zones done.</summary>
    static void StartInTheHub(int playerLevel, params int[] finishedZones)
    {
        Player.Boot(null);
        PlayerPrefs.DeleteAll();
        // The player level is saved before the instance is cleared, and the next read of Instance
        // rebuilds it.
        GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), playerLevel);
        GameRunningData.Instance = null;
        GameRunningData.Instance.CurrLevel = 0;
        GameRunningData.Instance.FinishedGuideZoneID.AddRange(finishedZones);
        GameRunningData.Save();
        // Starts the game without a script command, then steps the engine until the
        // GameUIControler object and its component both exist. Two more steps let the hub guide
        // open.
        Object.FindObjectOfType<MainmenuUIControler>().Invoke_StartGame();
        while (Engine.FindPath("GameUIControler") == null || Engine.FindPath("GameUIControler").GetComponent<GameUIControler>() == null)
            Engine.Step();
        Engine.Step(2);
    }

    [Fact]
    public void AClickFirstFinishesTheTypingAndTheScreenDoesNotStepAStepThatCopiesAButton()
    {
        StartInTheHub(1);
        Assert.Equal(6, Step());
        // Half a second in, the text is still typing.
        Engine.Run(0.5f);
        Assert.NotEqual("欢迎来到基地！点击出征打开地图。", Text());
        // The first click only completes the text.
        Guide().OnClick();
        Assert.Equal("欢迎来到基地！点击出征打开地图。", Text());
        Engine.Run(1);
        // After the typing is done, a click on the screen still leaves step 6 open, because that
        // step waits for its copied button.
        Guide().OnClick();
        Assert.Equal(6, Step());
    }

    [Fact]
    public void TheLevelThreeGuideOpensInTheHubAndItsEndClosesTheGuideProcess()
    {
        // Player level 3 with zone 3 done opens the level-three guide in the hub.
        StartInTheHub(3, 3);
        Engine.Run(3);
        Assert.Equal("角色可以升级了，去角色界面强化一下吧。", Text());
        // 这一步记为完成：最后一组指引完成，指引流程结束（礼包可以弹出）
        Assert.Equal(new[] { 3, 503 }, Saved());
        Assert.False(GuideUIControler.IsGuideProcess());
        // With the guide process over, zone 3 is no longer offered.
        Assert.False(Util.OpenGuide(3));

        // 点复制出来的主角按钮：打开角色界面，指引结束
        Player.Run("click " + Panel + "/CopyButton/TeamHero1Root");
        Assert.Equal(0, Step());
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelRole));
    }

    [Fact]
    public void ASkipStopsAtAStepThatCopiesAButtonAndTheCopyStepsTheGuide()
    {
        NewPlayerInTheTutorial();
        // Edits the loaded table so that guide 2 copies BtnGo.
        DataManager.GuideDatas.GetObject(2).CopyButton = "BtnGo";
        // The skip finishes zone 1 but halts at step 2, because that step copies a button.
        Player.Run("click " + Panel + "/skipButton");
        Assert.Equal(2, Step());
        Assert.Contains(1, GameRunningData.Instance.FinishedGuideZoneID);
        // While its copy is shown under CopyButton, the original button is hidden; it comes back
        // when the copy is clicked.
        Assert.False(Engine.FindPath(Panel + "/BtnGo").gameObject.activeSelf);

        Player.Run("click " + Panel + "/CopyButton/BtnGo");
        Assert.Equal(3, Step());
        Assert.True(Engine.FindPath(Panel + "/BtnGo").gameObject.activeSelf);
    }

    [Fact]
    public void ACameraStepThatGoesOnByItselfStepsTheGuideWhenThePanEnds()
    {
        // The camera data is edited in setUp, before the game starts, so the first step reads
        // AutoNextGuide as true.
        NewPlayerInTheTutorial(() => DataManager.GuideCameraDatas.GetObject(1).AutoNextGuide = true);
        Assert.Equal(1, Step());
        // Once the camera pan ends, the guide moves to step 2 without a click.
        Player.Run("wait 3");
        Assert.Equal(2, Step());
    }
}
