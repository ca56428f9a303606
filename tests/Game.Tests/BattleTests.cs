/*
 * Drives the battle scene end to end through scripted player commands (scene loads, axis input,
 * waits, calls, clicks) and single engine steps, then checks hero, zombie, HUD and quest state.
 * StartBattle resets the shared singletons, seed, input axes and saved prefs before loading, and
 * most tests begin with it. Spawn adds a one-zombie spawner to the running scene and diffs the
 * live zombie list before and after to return the newcomer. AddWeaponButton builds a HUD weapon
 * button from a registered prefab factory and broadcasts a refresh so it binds to the hero's
 * weapon at that index.
 */
using System.Linq;
using Broadcast;
using UnityEngine;
using Xunit;

public class BattleTests
{
    // 新玩家从主界面进入战斗（地图还没有时用 scene Battle），可指定关卡和出战英雄的武器
    static BattleScene StartBattle(int levelId, params int[] weapons)
    {
        // The fields set below are written to the instance that exists after Boot, not to data
        // left by an earlier test.
        GameRunningData.Instance = null;
        // Fixed seed 7 keeps spawns, drops and rolls the same on every run.
        Random.InitState(7);
        // Zero every axis an earlier test may have left held, or the hero would start moving or
        // firing.
        foreach (string axis in new[] { "Horizontal", "Vertical", "Fire", "Roll" })
            SimInput.SetAxis(axis, 0);
        Player.Boot(null);
        // Cleared after Boot so saved VIP, gold or floor progress from another test cannot leak
        // into this one.
        PlayerPrefs.DeleteAll();
        GameRunningData.Instance.LevelId = levelId;
        // An empty array skips this block, which the escape test relies on with StartBattle(0) to
        // keep the new-player pause panel.
        if (weapons.Length > 0)
        {
            // Level 5 with guide zones 1 and 2 finished; one BattleWeapon per id keeps the given
            // order, which the first test reads back as the mount children's names.
            GameRunningData.Instance.CurrLevel = 5;
            GameRunningData.Instance.FinishedGuideZoneID.AddRange(new[] { 1, 2 });
            GameRunningData.Instance.BattleHero = new BattleHeroData { HeroId = 2, Weapons = weapons.Select(w => new BattleWeapon { WeaponId = w }).ToArray() };
        }
        Player.Run("scene Battle");
        // 单数关开场一秒时弹出的尊享礼包（暂停战斗）：关掉
        Player.Run("wait 0.1");
        // The popup opens only on some levels, so it is checked before the close is sent along its
        // HUD path.
        if (HudManager.Instance.GetOpenHud(HudType.GiftZunXiang) != null)
            Player.Run("call HudManager/ShowHudRoot/GiftZunXiang Gift.CloseOwn");
        return BattleScene.Instance;
    }

    /// <summary>
    /// Drops zombies already dying, so a killed zombie leaves the list and Spawn's before/after
    /// difference sees only live arrivals.
    /// </summary>
    static Zombie[] Zombies(BattleScene scene)
    {
        return scene.GetEnemies().OfType<Zombie>().Where(z => !z.Dying).ToArray();
    }

    // 刷怪点的做法：在 (x, y) 放一只数据表里的僵尸
    internal static Zombie Spawn(BattleScene scene, int zombieId, float x, float y = -0.5f)
    {
        // Snapshot taken before the spawner exists, so the zombie it creates is the only new
        // member afterwards.
        Zombie[] before = Zombies(scene);
        CharacterSpawner spawner = scene.gameObject.AddComponent<CharacterSpawner>();
        spawner.parent = scene.enemiesRoot;
        // Count 1 with the given zombie id and position, placed in the hero's current stage.
        spawner.data = new LevelSpawnerData { ZombieId = zombieId, AttackMode = "Attacking", Count = 1, StartX = -100, SpawnX = x, SpawnY = y, StageLevel = scene.currHeroStage };
        // Four steps give the spawner time to create the zombie before the diff.
        Engine.Step(4);
        // Single fails the test if no new zombie, or several with this id, appeared within those
        // four steps.
        return Zombies(scene).Except(before).Single(z => z.id == zombieId);
    }

    // 场景里的武器按钮（按钮的子节点由占位给出）
    static WeaponButton AddWeaponButton(int index)
    {
        // Registers a factory for the test path that adds a WeaponButton, so Resources.Load yields
        // a usable button.
        Engine.Prefabs["Test/WeaponButton"] = go => go.AddComponent<WeaponButton>();
        WeaponButton button = Object.Instantiate(Resources.Load<GameObject>("Test/WeaponButton")).GetComponent<WeaponButton>();
        button.Index = index;
        // Value is set to the negative index, e.g. index 2 gives -2.
        button.value = -index;
        // The refresh broadcast carries the index; afterwards the tests expect wd to hold the
        // hero's weapon in that slot (index 1 gives weapon 21).
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REFRESH_WEAPON_BUTTON.ToString(), index);
        return button;
    }

    [Fact]
    public void ALevelStartsWithTheTeamItsWeaponsAndTheZombiesOfItsSpawners()
    {
        // Level 1 with weapons 1, 21 and 22: hero 2 at 200 life, mount children named after the
        // weapon ids in order.
        BattleScene scene = StartBattle(1, 1, 21, 22);
        Hero hero = scene.GetHero();
        Assert.Equal(2, hero.id);
        Assert.Equal(new[] { "1", "21", "22" }, Enumerable.Range(0, hero.weaponMount.childCount).Select(i => hero.weaponMount.GetChild(i).name).ToArray());
        Assert.Equal(200, hero.life);
        Assert.Equal("马海涛", BattleUIController.Instance.RoleName.text);
        // Spawners with ZombieId 0 are filtered out, leaving zombies 101, 102 and 104 in component
        // order.
        Assert.Equal(new[] { 101, 102, 104 }, scene.GetComponents<CharacterSpawner>().Select(s => s.data.ZombieId).Where(id => id != 0).ToArray());

        // Walking right for 3s triggers the first spawner: exactly one 101 walker with 150 max
        // life, more than 3 units ahead of the hero.
        Player.Run("axis Horizontal 1");
        Player.Run("wait 3");
        Zombie walker = Zombies(scene).Single();
        Assert.Equal(101, walker.id);
        Assert.Equal(150, walker.lifeMax);
        Assert.True(walker.transform.position.x > hero.transform.position.x + 3);
    }

    [Fact]
    public void TheHeroFiresBulletsThatKillAZombieWhichDropsGoldHePicksUpAndCombosCount()
    {
        // Level 0 has a single walker, so Single below expects exactly one zombie after the walk.
        BattleScene scene = StartBattle(0, 1, 21);
        Player.Run("axis Horizontal 1");
        Player.Run("wait 3");
        Player.Run("axis Horizontal 0");
        Zombie walker = Zombies(scene).Single();
        // 等僵尸走到同一条线上来攻击
        while (walker.currState.stateID != CharacterState.ZOMBIE_ATTACK)
            Engine.Step();
        // The weapon-switch test shows Fire -2 selecting weapons[2]; here -1 fires weapons[1],
        // weapon 21.
        Player.Run("axis Fire -1");
        Player.Run("wait 2");
        Player.Run("axis Fire 0");

        Assert.True(walker.Dying || walker.life <= 0 || !walker.gameObject.activeInHierarchy);
        // At least 3 hits, and more shots counted than hits, so not every shot landed.
        Assert.True(scene._hitCounter >= 3 && scene._fireCounter > scene._hitCounter);
        // Every counted shot came from slot 1, whose ammo started at 30: e.g. 12 shots leave 18.
        Assert.Equal(30, scene.GetHero().weapons[1].Ammo + scene._fireCounter);
        Assert.True(Combo.ComboCounter >= 3);
        Assert.Contains(" Combo", GameObject.Find("Combo/comboLabel").GetComponent<UILabel>().text);

        // 边打边走过去捡起掉落的金币，过关时得到
        Player.Run("axis Fire -1");
        Player.Run("axis Horizontal 1");
        Player.Run("wait 4");
        // No Loot_Gold left under enemiesRoot means the walk picked all of it up.
        Assert.Empty(scene.enemiesRoot.GetComponentsInChildren<Loot_Gold>());
        scene.Complete(true);
        // Gold is credited by Complete: 20 plus 5 per AchievementKill, e.g. one kill gives 25.
        Assert.Equal(20 + 5 * GameRunningData.Instance.AchievementKill, GameRunningData.Instance.GoldSize);
    }

    [Fact]
    public void ZombiesHurtAndKnockBackTheHeroUntilHeDiesAndTheReviveOfferDeclinedEndsTheLevel()
    {
        // The two Horizontal commands leave the hero standing still so the zombies come to him.
        BattleScene scene = StartBattle(2, 1, 21, 22);
        Hero hero = scene.GetHero();
        Player.Run("axis Horizontal 1");
        Player.Run("axis Horizontal 0");
        // A 101 walker 1.5 units ahead reaches and hurts the hero within 3s.
        Spawn(scene, 101, hero.transform.position.x + 1.5f);
        Player.Run("wait 3");
        Assert.True(hero.life < 200);
        // The HUD life bar follows life/lifeMax to 3 decimals, e.g. 170/200 gives 0.85.
        Assert.Equal(hero.life / hero.lifeMax, BattleUIController.Instance.lifeBar.slider.value, 3);

        // 屠夫一刀掉两成以上的血：英雄被击退
        Spawn(scene, 201, hero.transform.position.x + 2.5f);
        // Position before the 201 zombie, which stands to his right, lands its blow.
        float x = hero.transform.position.x;
        // Also stops on death, so the loop ends even if no knockback ever happens.
        while (hero.heroState != HeroState.KnockBacking && !hero.Dying)
            Engine.Step();
        Engine.Run(0.3f);
        // Knockback moves him left, away from the zombie.
        Assert.True(hero.transform.position.x < x);

        // The zombies keep attacking until he dies; after 2s the first revive offer is expected.
        while (!hero.Dying)
            Engine.Step();
        Player.Run("wait 2");
        // 复活礼包（计费不成功：不买，关掉）
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.GiftFuHuoFirst));
        Player.Run("call HudManager/ShowHudRoot/GiftFuHuoFirst FuHuoGift.CloseOwn");
        // Declining ends the level as a failure: hero hidden, scene complete, quest unfinished,
        // stats panel open.
        Assert.False(hero.gameObject.activeSelf);
        Assert.True(scene.isComplete);
        Assert.False(scene.quest.isFinished);
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelBattleStats));
    }

    [Fact]
    public void WeaponSwitchWeaponSkillRollAndTheAutoBattleButton()
    {
        BattleScene scene = StartBattle(1, 1, 21, 22);
        Hero hero = scene.GetHero();
        // Fire -2 selects weapons[2], id 22, without a separate switch call.
        Player.Run("axis Fire -2");
        Assert.Equal(22, hero.currWeaponData.Id);
        Player.Run("axis Fire 0");

        // 武器按钮按下即开火键
        WeaponButton button = AddWeaponButton(1);
        // Index 1 binds the button to the hero's second weapon, 21.
        Assert.Equal(21, button.wd.Id);
        UICamera.Notify(button.gameObject, "OnPress", true);
        // Two steps after press the current weapon is already 21; the release then stops the
        // press.
        Engine.Step(2);
        Assert.Equal(21, hero.currWeaponData.Id);
        UICamera.Notify(button.gameObject, "OnPress", false);
        Engine.Run(1f);

        int fired = scene._fireCounter;
        // The weapon skill counts as exactly one fire, starts the skill cooldown and leaves its
        // roll button unusable.
        Player.Run("call BattleUIController/Weapon1Skill_RollButton WeaponSkillButton.AttackWeaponSkill");
        Assert.Equal(fired + 1, scene._fireCounter);
        Assert.True(hero.GetSkillCd(HeroSkillType.Weapon1Skill) > 0);
        Assert.False(BattleUIController.Instance.Weapon1Skill_RollButton.IsCanRoll());

        // One roll command moves the hero more than 2 units at once and then puts the roll button
        // on cooldown.
        float x = hero.transform.position.x;
        Player.Run("axis Roll 1");
        Assert.True(hero.transform.position.x > x + 2);
        Assert.False(BattleUIController.Instance.rollButton.IsCanRoll());

        // 没有 VIP：自动战斗按钮打开 VIP 礼包；有 VIP：切换自动战斗
        Player.Run("click AutoButton");
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.GiftVip));
        // Saving HasVIP and sending UpdateData to the button makes the next click toggle
        // autoBattle, taking the hero out of HERO_CONTROL.
        GameRunningData.SaveData(Pref_Key.HasVIP.ToString(), true);
        GameObject.Find("AutoButton").SendMessage("UpdateData");
        Player.Run("click AutoButton");
        Assert.True(hero.autoBattle);
        Assert.NotEqual(CharacterState.HERO_CONTROL, hero.currState.stateID);

        // 队友只带一把武器：换上队友时第二个枪的按钮空着（按下不开火），换回队长时又是队长的枪
        GameRunningData.Instance.LevelId = 2;
        // Team slot 0 becomes hero 3 with only weapon 12; slots 1 and 2 are null, so the second
        // gun has no data.
        GameRunningData.Instance.BattleHeroTeam[0] = new BattleHeroData { HeroId = 3, Weapons = new BattleWeapon[3] { new BattleWeapon { WeaponId = 12 }, null, null } };
        Player.Run("scene Battle");
        // Button read after the reload, since the scene load builds a new BattleUIController.
        WeaponButton gun2 = BattleUIController.Instance.attackButtons[1];
        Player.Run("call BattleUIController BattleUIController.SwitchTeammate");
        // On the teammate the second gun's wd is null; after 5s and switching back its
        // AttackButton child is active again.
        Assert.Null(gun2.wd);
        Player.Run("wait 5");
        Player.Run("call BattleUIController BattleUIController.SwitchTeammate");
        Assert.True(gun2.transform.Find("AttackButton").gameObject.activeSelf);
    }

    [Fact]
    public void TheBossShowsItsLifeBarAndArmourWhichBreaksUnderFireForABreakAttack()
    {
        BattleScene scene = StartBattle(4, 1, 21, 22);
        // Two test buttons replace attackButtons, so the break offer can be read from buttons[1].
        WeaponButton[] buttons = new[] { AddWeaponButton(1), AddWeaponButton(2) };
        BattleUIController.Instance.attackButtons = buttons;

        // Zombie 201 brings up the boss bar with its name and three life segments, shown as x3.
        Zombie boss = Spawn(scene, 201, -1.5f);
        BossBlood blood = BattleUIController.Instance._bossBlood;
        Assert.Equal("屠夫", blood.bossName.text);
        Assert.Equal("x3", blood.lifeSplitCount.text);

        Player.Run("axis Fire -2");
        Player.Run("wait 2");
        Player.Run("axis Fire 0");
        Engine.Run(1.6f);
        // 血条分三段：显示剩下的段数和这一段里剩下的比例
        float scale = boss.life / boss.lifeMax;
        int splits = Mathf.CeilToInt(scale * 3);
        Assert.True(scale < 1);
        Assert.Equal("x" + splits, blood.lifeSplitCount.text);
        Assert.Equal(scale * 3 - (splits - 1), blood.uislider.value, 2);
        // Fire wears armour down too; firing continues until it reaches 0 or the boss dies.
        Assert.True(boss.armor < boss.armorMax);
        Player.Run("axis Fire -2");
        while (boss.armor > 0 && !boss.Dying)
            Engine.Step();
        // At zero armour the boss joins currBreakZombie, switches to Break attack mode and button
        // 1 offers a break.
        Assert.Contains(boss, scene.currBreakZombie);
        Assert.Equal(ZombieAttackMode.Break, boss.attackMode);
        Assert.True(buttons[1].canBreak);

        // 破甲后按武器按钮：英雄放破甲攻击
        buttons[1].Press();
        Assert.Equal(HeroState.Breaking, scene.GetHero().heroState);
        // 每一击在 Boss 身上挂一秒击飞特效：连着打时一直挂着
        Engine.Step();
        // Checks 45 consecutive frames, each check before its Step, that the hit-fly effect stays
        // active.
        for (int i = 0; i < 45; i++, Engine.Step())
            Assert.True(boss._ExtraPrefab.TryGetValue(PoolManager.Hit_fly_1_aFilePath, out GameObject hitFly) && hitFly.activeSelf);
    }

    [Fact]
    public void TheLightScreenLosesEnergyToZombiesAndThePoisonGasHurtsTheHeroWhenTimeRunsOut()
    {
        BattleScene scene = StartBattle(1, 1, 21, 22);
        // Level 1 is a survive quest; a walker spawned at (3, -2) is gone within 5s and the count
        // rises to 1.
        QuestObjective_Survive survive = (QuestObjective_Survive)scene.quest.objectives;
        Zombie walker = Spawn(scene, 101, 3f, -2f);
        Engine.Run(5f);
        Assert.Equal(1, survive.targetParamCount);
        Assert.True(walker.Dying || !walker.gameObject.activeInHierarchy);
        // Quest text after that one zombie, as the HUD shows it.
        Assert.Equal("0/3 4/5", BattleUIController.Instance.questInfo.info.text);

        // Restarting on level 2 gives an escape quest; pulling its target to PlayTime + 1 runs the
        // time out after a second.
        scene = StartBattle(2, 1, 21);
        QuestObjective_Escape escape = (QuestObjective_Escape)scene.quest.objectives;
        escape.targetParam = scene.PlayTime + 1;
        Engine.Run(2.1f);
        Assert.True(scene.scenePoisonGas.IsActive);
        // 2.1s later the gas is active and has taken at least a fifth of the hero's life.
        Assert.True(scene.GetHero().life <= scene.GetHero().lifeMax * 0.8f);
    }

    [Fact]
    public void ReachingTheEscapePointCompletesTheLevelAndShowsTheBattleStats()
    {
        BattleScene scene = StartBattle(0);
        Player.Run("call BattleUIController BattleUIController.OpenPausePanel");
        // 新玩家的暂停面板上有跳过：撤离点移到英雄脚下
        Player.Run("call HudManager/ShowHudRoot/PausePanel BattlePausePanelController.Jump");
        // Jump finishes the quest at once; within 3s the level completes and the stats panel
        // opens.
        Assert.True(scene.quest.isFinished);
        Player.Run("wait 3");
        Assert.True(scene.isComplete);
        Assert.NotNull(HudManager.Instance.GetOpenHud(HudType.PanelBattleStats));
    }

    [Fact]
    public void KillingTheBossCompletesABossLevel()
    {
        BattleScene scene = StartBattle(4, 1, 21, 22);
        // Both zombies are spawned before the kill so the walker is present when the boss dies.
        Zombie walker = Spawn(scene, 101, 3f);
        Zombie boss = Spawn(scene, 201, 4f);
        // Three times max life kills the boss outright, finishes the quest and sets the other
        // zombie dying too.
        boss.TakeDamage(boss.lifeMax * 3);
        Assert.True(scene.quest.isFinished);
        Assert.True(walker.Dying);
        // Boss 死时有慢动作
        Engine.Run(6f);
        Assert.True(scene.isComplete);
    }

    [Fact]
    public void ThePausePanelStopsTheBattleResumesItAndQuitsToTheMap()
    {
        BattleScene scene = StartBattle(1, 1, 21);
        Player.Run("call BattleUIController BattleUIController.OpenPausePanel");
        // PlayTime read after pausing; over a 2s wait timeScale stays 0 and PlayTime does not
        // move.
        float time = scene.PlayTime;
        Player.Run("wait 2");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(time, scene.PlayTime);
        Assert.Equal("市区·中山路1", GameObject.Find("HudManager/ShowHudRoot/PausePanel/_questUI/m_Title").GetComponent<UILabel>().text);

        // CloseOwn restores timeScale 1 and play time advances again.
        Player.Run("call HudManager/ShowHudRoot/PausePanel BattlePausePanelController.CloseOwn");
        Assert.Equal(1, Time.timeScale);
        Assert.True(scene.PlayTime > time);

        Player.Run("call BattleUIController BattleUIController.OpenPausePanel");
        // Back from the pause panel returns to the Level scene within 3s.
        Player.Run("call HudManager/ShowHudRoot/PausePanel BattlePausePanelController.OnBackClick");
        Player.Run("wait 3");
        Assert.Equal("Level", Engine.CurrentScene);
    }

    [Fact]
    public void MockFightsPlaysTheLevelOfItsFirstRowWithItsTeamInAutoBattle()
    {
        // Same reset as StartBattle but without the weapon setup, since the mock scene chooses the
        // team itself.
        GameRunningData.Instance = null;
        Random.InitState(7);
        Player.Boot(null);
        PlayerPrefs.DeleteAll();
        // 设计场景：每场打完，结果记进设计目录的 MockFights.csv
        string file = System.IO.Path.GetFullPath(Application.dataPath + "/../../../Design/MockFights.csv");
        if (System.IO.File.Exists(file)) System.IO.File.Delete(file);
        Player.Run("scene MockFights");
        Player.Run("wait 3");
        // The first table row sets level, hero, its two weapons, partner and timeScale; auto
        // battle is on.
        MockFightData data = DataManager.MockFightDatas.GetObject(1);
        Assert.Equal(data.LevelID, BattleScene.Instance.levelData.Id);
        Hero hero = BattleScene.Instance.GetHero();
        Assert.Equal(data.HeroID, hero.id);
        Assert.Equal(new[] { data.HeroWeapon1, data.HeroWeapon2 }, hero.weapons.Where(w => w != null).Select(w => w.WeaponId).ToArray());
        Assert.Equal(data.PartnerID, GameRunningData.Instance.BattleAllPartners[0].HeroId);
        Assert.True(hero.autoBattle);
        Assert.Equal(data.TimeScale, Time.timeScale);

        // 每行的关卡打 Times 场，打完所有行回主界面
        for (int i = 0; i < 60 && Engine.CurrentScene != "MainMenu"; i++)
            Player.Run("wait 10");
        Assert.Equal("MainMenu", Engine.CurrentScene);
        // Header first, then one row per fight: each table row's LevelID repeated Times times, in
        // table order, e.g. Times 2 gives two rows.
        string[] rows = System.IO.File.ReadAllLines(file);
        Assert.Equal("LevelID,HeroLife,HeroDieTime,PartnerLife,PlayTime", rows[0]);
        var fights = DataManager.MockFightDatas.Objects.SelectMany(d => Enumerable.Repeat(d.LevelID.ToString(), d.Times));
        Assert.Equal(fights, rows.Skip(1).Select(r => r.Split(',')[0]));
    }

    [Fact]
    public void DamageFollowsAttributeRestraintArmourAndCombo()
    {
        BattleScene scene = StartBattle(1, 1, 21);
        Zombie walker = Spawn(scene, 101, 3f);     // 防御属性 0：无克制
        Zombie armored = Spawn(scene, 104, 3f, -1.5f); // 防御 3，有护甲
        // Neutral attribute takes 100 in full: 150 - 100 = 50.
        walker.TakeDamage(100, 1);
        Assert.Equal(50, walker.life);
        armored.TakeDamage(100, 2);                // 2 克 3，护甲减半
        // 100 x 1.25 x 0.5 = 62.5 taken, leaving 337.5.
        Assert.Equal(400 - 100 * 1.25f * 0.5f, armored.life);
        armored.TakeDamage(100, 1);                // 3 克 1
        // 100 x 0.75 x 0.5 = 37.5 taken, leaving 300.
        Assert.Equal(400 - 62.5f - 100 * 0.75f * 0.5f, armored.life, 2);

        // A combo of 50 gives comboDamageScale 1.1; after ComboTime plus 0.5s without hits the
        // counter falls to 0.
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ADD_COMBO.ToString(), 50);
        Assert.Equal(1.1f, scene.comboDamageScale, 3);
        Engine.Run(Combo.ComboTime + 0.5f);
        Assert.Equal(0, Combo.ComboCounter);
    }

    [Fact]
    public void SurviveFailsWhenTheShieldIsSpentAndNoReviveIsOffered()
    {
        BattleScene scene = StartBattle(1, 1, 21);
        QuestObjective_Survive survive = (QuestObjective_Survive)scene.quest.objectives;
        // Count equal to target spends the shield at once; within 2s the quest fails, the hero
        // dies and the level completes unfinished.
        survive.targetParamCount = survive.targetParam;
        Engine.Run(2f);
        Assert.True(survive.isFailed);
        Assert.True(scene.GetHero().Dying);
        Assert.True(scene.isComplete);
        Assert.False(scene.quest.isFinished);
    }

    [Fact]
    public void TheGoldLevelScoresTheBossDamageAndAddsTimeForEachThirdOfItsLife()
    {
        // Level 1000101 carries a QuestObjective_Gold; giant 202 is its boss.
        BattleScene scene = StartBattle(1000101, 1, 21);
        QuestObjective_Gold gold = (QuestObjective_Gold)scene.quest.objectives;
        Zombie giant = Spawn(scene, 202, 4f);
        // 1500 damage moves bossLifeStage to 2, adds StageExtraTime, and scores (int)(1500 x
        // GoldRate) gold.
        giant.TakeDamage(1500);
        Engine.Step(2);
        Assert.Equal(2, gold.bossLifeStage);
        Assert.Equal(QuestObjective_Gold.StageExtraTime, gold.extraTime);
        Assert.Equal((int)(1500 * QuestObjective_Gold.GoldRate), gold.GoldByScore());
        // Another 1500 reaches stage 3 and finishes the quest.
        giant.TakeDamage(1500);
        Engine.Step(2);
        Assert.Equal(3, gold.bossLifeStage);
        Assert.True(gold.isFinished);
    }

    [Fact]
    public void EndlessFloorsAdvanceWhenTheirZombiesAreClearedInTimeAndKillsScore()
    {
        // Starting floor chosen before StartBattle loads the scene.
        EndlessQuestUIControler.currSelectCeng = 1;
        BattleScene scene = StartBattle(3000001, 1, 21);
        QuestObjective_EndLess endless = (QuestObjective_EndLess)scene.quest.objectives;
        QuestObjective_StageForEndless floor = (QuestObjective_StageForEndless)scene.quest.objectives_stage;
        Assert.Equal(1, floor.baselevel);
        Zombie walker = Spawn(scene, 101, 3f);
        Assert.Equal(150, walker.lifeMax);
        // A kill of this overpowered damage scores exactly ScoreZombie.
        walker.TakeDamage(1000);
        Assert.Equal(QuestObjective_EndLess.ScoreZombie, endless.score);

        Player.Run("axis Horizontal 1");
        Player.Run("axis Fire 1");
        // Walk and fire until the floor changes, the hero dies or time runs out; only the first
        // ending passes the asserts below.
        while (endless.currStage == 1 && !scene.GetHero().Dying && endless.TimeLeft > 0)
            Engine.Step();
        Assert.Equal(2, endless.currStage);
        Assert.Equal(2, floor.baselevel);
        // Score saved under EndlessScore plus floor number 1; EndlessLevel becomes 1.
        Assert.Equal(endless.score, GameRunningData.LoadData(Pref_Key.EndlessScore.ToString() + 1, 0));
        Assert.Equal(1, GameRunningData.LoadData(Pref_Key.EndlessLevel.ToString(), 0));
        // Floor 2 raises a 101's max life by a tenth: 150 x 1.1 = 165.
        Assert.Equal(150 * 1.1f, Spawn(scene, 101, 3f).lifeMax, 2);

        // 新一层的楼层横幅：动画事件写上层数和基础关名，随后移除
        Ceng banner = BattleUIController.Instance.GetComponentsInChildren<Ceng>().Last();
        for (int i = 0; i < 300 && banner.cengShu.text == ""; i++)
            Engine.Step();
        Assert.Equal("2", banner.cengShu.text);
        Assert.Equal("深渊2层·中山路2", banner.levelName.text);
        Engine.Run(3f);
        // After 3s the banner object is destroyed, which Unity's overloaded == reports as null.
        Assert.True(banner == null);
    }

    [Fact]
    public void AnEndlessRunFromALaterFloorStartsFromThatFloorsKeptScoreAndGoesOnForItsTargetFloors()
    {
        StartBattle(3000001, 1, 21);
        // Floor 11 chosen with 1000 saved for floor 10, then the scene reloads; the run starts at
        // floor 11 with 800.
        EndlessQuestUIControler.currSelectCeng = 11;
        GameRunningData.SaveData(Pref_Key.EndlessScore.ToString() + 10, 1000);
        Player.Run("scene Battle");
        BattleScene scene = BattleScene.Instance;
        QuestObjective_EndLess endless = (QuestObjective_EndLess)scene.quest.objectives;
        Assert.Equal(800, endless.score);
        Assert.Equal(11, endless.currStage);

        foreach (CharacterSpawner spawner in scene.GetComponents<CharacterSpawner>())
            Object.Destroy(spawner);
        Engine.Run(2f);
        Assert.Equal(12, endless.currStage);
        Assert.False(endless.isFinished);
        Assert.Equal(800, GameRunningData.LoadData(Pref_Key.EndlessScore.ToString() + 11, 0));
        Assert.Equal(20, endless.maxStage);
    }

    [Fact]
    public void TheHeroCannotPassAStageBoundaryUntilItsZombiesAreDead()
    {
        BattleScene scene = StartBattle(1, 1, 21);
        Hero hero = scene.GetHero();
        // Removes the stage-0 spawners, leaving the spawned walker as the only zombie in stage 0.
        foreach (CharacterSpawner spawner in scene.GetComponents<CharacterSpawner>().Where(s => s.data.StageLevel == 0))
            Object.Destroy(spawner);
        Zombie walker = Spawn(scene, 101, 9f);
        hero.transform.position = new Vector3(9.9f, -2f, 0);
        Player.Run("axis Horizontal 1");
        // Pushed right from 9.9, the hero is held at x = 10 while the walker lives.
        Assert.Equal(10, hero.transform.position.x, 2);
        Assert.Equal(0, scene.currHeroStage);
        // After the walker dies he moves into stage 1, past 10.
        walker.Die();
        Player.Run("wait 2");
        Assert.Equal(1, scene.currHeroStage);
        Assert.True(hero.transform.position.x > 10);
    }

    [Fact]
    public void RandomLootIsPickedByProbabilityAndGemsAndWeaponsAreGivenWhenPickedUp()
    {
        BattleScene scene = StartBattle(1, 1, 21);
        Hero hero = scene.GetHero();
        Loot_Random random = PoolManager.Instance.BorrowResource("Prefab/Loot/Random").GetComponent<Loot_Random>();
        // Weights 0 and 1: the test expects the second entry, Gem.
        random.probabilities = new[] { 0f, 1f };
        random.Init(null);
        Assert.Equal("Gem", random.finalLoot.Single().lootObj.name);

        // Both loots are placed on the hero with value 3; after 1s gems total 3 and weapon 29
        // joins the hero's weapons.
        foreach (string path in new[] { "Prefab/Loot/Gem", "Prefab/Loot/Weapon_Slayer" })
        {
            Loot loot = PoolManager.Instance.BorrowResource(path).GetComponent<Loot>();
            loot.transform.position = hero.transform.position;
            loot.Init(PoolManager.Instance._resourcePool[path]);
            loot.value = 3;
        }
        Engine.Run(1f);
        Assert.Equal(3, GameRunningData.Instance.GemSize);
        Assert.Contains(hero.weapons, w => w != null && w.WeaponId == 29);

        // 捡到的金币只在过关时给
        BattleScene.Instance.GetLootGoldGemSLBTemp(40, 0, 0);
        BattleScene.Instance.Complete(false);
        Assert.Equal(0, GameRunningData.Instance.GoldSize);
    }
}
