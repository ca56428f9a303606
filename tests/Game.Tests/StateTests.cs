/*
 * Checks that player state in GameRunningData, and the rules in the Util and FragmentUtils
 * helpers, hold across a save and reload. NewPlayer wipes saved prefs and the cached Instance, so
 * each test starts like a first launch. Reading GameRunningData.Instance after it is set to null
 * builds it again from saved data, which is how these tests show that a value was stored. The
 * remaining tests pin down id arithmetic, clamping of spending and daily counts, level-up by
 * experience, and text formatting.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StateTests
{
    static void NewPlayer()
    {
        // Engine.Reset and DeleteAll clear the scene and the saved data; clearing Instance then
        // makes the next read start from defaults.
        Engine.Reset();
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
        GameRunningData.Instance = null;
    }

    [Fact]
    public void TheHeroTrialChoiceOfANewPlayerIsSavedAndReadBackAfterReload()
    {
        NewPlayer();
        ShiYongWFZ trial = new GameObject("ShiYongWFZ").AddComponent<ShiYongWFZ>();
        trial.countLeft = new GameObject("Count").AddComponent<UILabel>();
        trial.selectGameObject = new GameObject("Select");

        // Level 10 offers a hero trial with 3 uses left to a player who doesn't own the hero.
        trial.InitData(DataManager.Levels.GetObject(10));
        Assert.True(trial.gameObject.activeSelf);
        Assert.Equal("3", trial.countLeft.text);
        // The click stores a choice under ShiYongWFZF, which reads back below as false despite the
        // default of true.
        trial.SendMessage("OnClick");

        GameRunningData.Instance = null;
        Assert.False(GameRunningData.LoadData(Pref_Key.ShiYongWFZF.ToString(), true));
        // Once hero 4 is owned and the data reloaded, the same level hides the trial.
        Util.GetItem(Item_Type.Character, 4, 1);
        GameRunningData.Instance = null;
        Assert.True(Util.IsHaveHero(4));
        trial.InitData(DataManager.Levels.GetObject(10));
        Assert.False(trial.gameObject.activeSelf);
    }

    [Fact]
    public void APlayersChangesAreSavedAndReadBackAfterReload()
    {
        NewPlayer();
        // A new player starts at CurrLevel -1, before any level is passed.
        Assert.Equal(-1, GameRunningData.Instance.CurrLevel);
        GameRunningData.Instance.CurrLevel = 4;
        // Slot 0 holds weapon 12 and slots 1 and 2 are empty; the null slot has to survive the
        // reload.
        GameRunningData.Instance.BattleHero = new BattleHeroData { HeroId = 3, Weapons = new BattleWeapon[3] { new BattleWeapon { WeaponId = 12 }, null, null } };
        GameRunningData.Instance.LevelScore[4] = new bool[] { true, false, true };
        Util.GetItem(Item_Type.WeaponFragment, 1201, 7);
        Util.GetGoldAndGem(500, 20);

        GameRunningData.Instance = null;
        GameRunningData.Load();

        GameRunningData data = GameRunningData.Instance;
        Assert.Equal(4, data.CurrLevel);
        // The hero set as BattleHero reads back from BattleHeroTeam at index 1.
        Assert.Equal(3, data.BattleHeroTeam[1].HeroId);
        Assert.Equal(12, data.BattleHero.Weapons[0].WeaponId);
        Assert.Null(data.BattleHero.Weapons[1]);
        // Two of level 4's three scores are true, which gives 2 stars.
        Assert.Equal(2, Util.GetCurLevelStarCount(4));
        // Fragments added under 1201 count toward weapon 12, because 1201 carries original id 12.
        // They are kept apart from hero fragments with the same id.
        Assert.Equal(7, FragmentUtils.GetWeaponFragment(12));
        Assert.Equal(0, FragmentUtils.GetHeroFragment(12));
        // CanBuy passes at exactly 500 gold and 20 gems and fails at one gold over.
        Assert.True(Util.CanBuy(500, 20));
        Assert.False(Util.CanBuy(501, 0));
    }

    [Fact]
    public void LoadKeepsTheStateInMemoryUntilInstanceIsCleared()
    {
        NewPlayer();
        GameRunningData.Instance.LevelId = -100;
        // Load leaves an existing Instance in place, so the unsaved -100 survives until Instance
        // is cleared and rebuilt with 0.
        GameRunningData.Load();
        Assert.Equal(-100, GameRunningData.Instance.LevelId);
        GameRunningData.Instance = null;
        Assert.Equal(0, GameRunningData.Instance.LevelId);
    }

    [Fact]
    public void SmallValuesAndObjectsKeepTheirTypesUnderTheirKeys()
    {
        NewPlayer();
        // LoadData returns the given default for a missing key, and the one-argument form returns
        // the type's default.
        Assert.Equal(1, GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1));
        Assert.False(GameRunningData.LoadData<bool>(Pref_Key.ShowActive.ToString()));
        // A long beyond the int range is stored and read back under its key without loss.
        GameRunningData.SaveData(Pref_Key.JueJin.ToString() + 2, 1700000000123L);
        GameRunningData.SaveData(Pref_Key.HasVIP.ToString(), true);
        Assert.Equal(1700000000123L, GameRunningData.LoadData(Pref_Key.JueJin.ToString() + 2, 0L));
        Assert.True(GameRunningData.LoadData(Pref_Key.HasVIP.ToString(), false));

        // The one-argument Load gives a usable dictionary on a missing key, since the next line
        // writes to it without a null check.
        Dictionary<int, bool> received = GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString());
        received[1] = true;
        GameRunningData.Save(Pref_Key.DailyAward_HasReceived.ToString(), received);
        Assert.True(GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), null)[1]);
        // Saving null under the key makes the two-argument Load return its null default.
        GameRunningData.Save<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), null);
        Assert.Null(GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), null));
    }

    [Fact]
    public void DailyCountsStartFullAreUsedUpAndResetNextDay()
    {
        NewPlayer();
        Assert.Equal(3, GameRunningData.GetTJLTypeCount(2));
        Assert.Equal(1, GameRunningData.GetTJLTypeCount((int)TJLType.ENDLESS));
        // Counts change by a signed delta. TJL type 2 drops from 3 to 2, while hard level 2000105
        // drops from 3 by 5 but stops at 0. 2000106 keeps its own full count.
        GameRunningData.SaveTJLTypeCountData(2, -1);
        GameRunningData.SaveHardLevelCount(2000105, -5);
        Assert.Equal(2, GameRunningData.GetTJLTypeCount(2));
        Assert.Equal(0, GameRunningData.GetHardLevelCount(2000105));
        Assert.Equal(3, GameRunningData.GetHardLevelCount(2000106));
        // The resets bring both counts back to 3.
        GameRunningData.ResetTJLCount();
        GameRunningData.ResetHardLevelCount();
        Assert.Equal(3, GameRunningData.GetTJLTypeCount(2));
        Assert.Equal(3, GameRunningData.GetHardLevelCount(2000105));
    }

    [Fact]
    public void IdsCarryTheOriginalIdAndTheLevel()
    {
        NewPlayer();
        // Ids pack an original id and a level: 1205 is 12 at level 5, and 12 on its own maps to
        // itself. GetWeaponHeroID swaps the level, so 1205 with 70 gives 1270.
        Assert.Equal(12, Util.GetOriginalID(1205));
        Assert.Equal(12, Util.GetOriginalID(12));
        Assert.Equal(5, Util.GetLevel(1205));
        Assert.Equal(1270, Util.GetWeaponHeroID(1205, 70));
        Assert.True(Util.GetOriginalIDEqual(12, 1201));
        Assert.Equal(201, FragmentUtils.GetFragmentIDByHeroMechID(2));
        Assert.Equal(5, Util.GeHardLevelSpawnID(2000105));
        Assert.Equal(3, Util.GetTJLType(1000302));

        // With no upgrade flag, hero 2 is at 201. After flag 209 is set, asking with 205 still
        // finds 209, so the lookup goes by original id.
        Assert.Equal(201, Util.GetCurrMaxID(false, 2));
        GameRunningData.Instance.HerosUpgradesFlag[2] = 209;
        Assert.Equal(209, Util.GetCurrMaxID(false, 205));
    }

    [Fact]
    public void SpendingNeverGoesBelowZeroAndAttributesRestrainInACircle()
    {
        NewPlayer();
        Util.GetItem(Item_Type.Gold, 0, 100);
        // Spending more than is held stops at 0 for both gold and gems.
        Util.GetGoldAndGem(-300, -1);
        Assert.Equal(0, GameRunningData.Instance.GoldSize);
        Assert.Equal(0, GameRunningData.Instance.GemSize);

        // Attribute 1 restrains 2 and 3 restrains 1, but 2 doesn't restrain 1, and 1 doesn't
        // restrain the Body defence type.
        Assert.True(Util.IsAttributeRestraint(1, 2));
        Assert.True(Util.IsAttributeRestraint(3, 1));
        Assert.False(Util.IsAttributeRestraint(2, 1));
        Assert.False(Util.IsAttributeRestraint(1, DefenceType.Body));
    }

    [Fact]
    public void ExperienceLevelsThePlayerUpByThePlayerUpgradesTable()
    {
        NewPlayer();
        // need is the experience of the first two table rows; ten more lifts the player from 1 to
        // 3 with 10 carried over.
        int need = DataManager.PlayerUpgrades.GetObject(1).Experience + DataManager.PlayerUpgrades.GetObject(2).Experience;
        Util.GetItem(Item_Type.Experience, 0, need + 10);
        Assert.Equal(3, GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1));
        Assert.Equal(10, GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0));
    }

    [Fact]
    public void TextHelpersFormatTimesAndChineseNumbers()
    {
        // 125 seconds gives 02:05, the hours flag adds a field, and negatives clamp to 00:00.
        // NumToString writes Chinese numerals, and a non-numeric entry parses as 0.
        Assert.Equal("02:05", Util.ToTimeMinutes(125));
        Assert.Equal("01:00:05", Util.ToTimeMinutes(3605, true));
        Assert.Equal("00:00", Util.ToTimeMinutes(-3));
        Assert.Equal("三", Util.NumToString(3));
        Assert.Equal("十二", Util.NumToString(12));
        Assert.Equal("二十", Util.NumToString(20));
        Assert.Equal(new[] { 1, 0, 3 }, Util.GetIntArrayFromString("1,x,3", ','));
    }
}
