/*
 * Checks that the battle CSV tables load, pass CheckData and match a few known values, and that
 * broken rows show up as logged errors. Fresh reloads the shipped tables from a reset engine and
 * clears the log. ErrorsWith copies every shipped CSV to a temporary root, rewrites one table with
 * an edit function (usually from Replace), reloads and runs a check. It returns the log lines that
 * start with "Error: ", then always puts the shipped tables back and deletes the copy.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
    static void Fresh()
    {
        Engine.Reset();
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
        Resources.Root = null;
        DataManager.LoadCsvBattle();
        // The log is cleared after the reload, so Errors only sees what is logged after Fresh
        // returns.
        UnityEngine.Debug.Logged.Clear();
    }

    static string[] Errors()
    {
        return UnityEngine.Debug.Logged.Where(l => l.StartsWith("Error: ")).ToArray();
    }

    /// <summary>Runs check with the shipped tables, one table's lines edited, read from a temporary Resources root; returns the errors logged.</summary>
    static string[] ErrorsWith(string table, Func<string[], string[]> edit, Action check)
    {
        Fresh();
        // Read after Fresh has reset the root, so this is the shipped table folder and not an
        // earlier temporary copy.
        string shipped = Path.Combine(Resources.Root, "CsvData");
        // A new GUID per call gives every edited copy its own folder, so no run can find files
        // left over from another.
        string root = Path.Combine(Path.GetTempPath(), "datatests_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(root, "CsvData"));
        foreach (string file in Directory.GetFiles(shipped, "*.csv"))
            File.Copy(file, Path.Combine(root, "CsvData", Path.GetFileName(file)));
        string path = Path.Combine(root, "CsvData", table + ".csv");
        // The edit sees the whole file, header included, and its result replaces the file before
        // the tables are reloaded from it.
        File.WriteAllLines(path, edit(File.ReadAllLines(path)));
        try
        {
            Resources.Root = root;
            DataManager.LoadCsvBattle();
            check();
            // Collected inside the try, before the finally reloads the shipped tables and logs
            // anything more.
            return Errors();
        }
        finally
        {
            // Runs even when check throws, so later tests load the shipped tables again and the
            // temporary folder is removed.
            Resources.Root = null;
            DataManager.LoadCsvBattle();
            Directory.Delete(root, true);
        }
    }

    static Func<string[], string[]> Replace(string lineStart, string from, string to)
    {
        // Only lines that start with lineStart are touched, and string.Replace changes every match
        // of from within such a line.
        return lines => lines.Select(l => l.StartsWith(lineStart) ? l.Replace(from, to) : l).ToArray();
    }

    [Fact]
    public void ShippedTablesLoadAndPassCheckData()
    {
        Fresh();
        CheckData.Check();
        Assert.Empty(Errors());

        Assert.Equal("mht", DataManager.GetBaseHeroData(205).PrefabName);
        Assert.Equal("Prefab/Hero/mht", DataManager.Heroes.GetObject(2).PrefabPath);
        Assert.Equal(3, DataManager.HudCsvDatas.GetObject(HudType.PanelTJL.ToString()).OpenLevel);
        Assert.Equal(21, DataManager.Weapons.GetObject(22).UpgradeFromId);
        Assert.NotEmpty(DataManager.GetLevelSpawners(1).Objects);
        Assert.Equal(12, DataManager.GetBuyDataByID((int)BuyData.Buy_Type.XINSHOU).Id);
    }

    [Fact]
    public void EverySurviveLevelHasAStageWithItsOwnZombiesForEachWave()
    {
        Fresh();
        foreach (LevelData level in DataManager.Levels.Objects.Where(l => l.QuestObjectiveType == LevelData.QUEST_TYPE_Survive))
        {
            // The wave count is the last comma field of the target; a target ending in ",3" gives
            // 3 waves.
            int waves = int.Parse(level.QuestObjectiveTarget.Split(',').Last());
            // Hard levels take their spawners from the id given by Util.GeHardLevelSpawnID, other
            // levels from their own id.
            int spawnId = level.Type == LevelData.TYPE_HARD ? Util.GeHardLevelSpawnID(level.Id) : level.Id;
            Assert.Equal(waves, level.StageQuestObjectiveTarget.Split(',').Length);
            for (int stage = 0; stage < waves; stage++)
                Assert.Contains(DataManager.GetLevelSpawners(spawnId).Objects, s => s.StageLevel == stage && s.ZombieId > 0);
        }
    }

    [Fact]
    public void CheckDataReportsASpawnerWithAnUnknownZombie()
    {
        // Appends one spawner row for level 3 whose fourth field, the zombie id, is 999.
        string[] errors = ErrorsWith("LevelSpawner", lines => lines.Concat(new[] { "3,0,0,999,,Attacking,1,1,1,0,0,0,1,2,0,0,8,0,,0,0" }).ToArray(), CheckData.Check);

        // The whole error list is compared, so the appended row must be the only thing CheckData
        // reports.
        Assert.Equal(new[] { "Error: LevelSpawnerData Level:3 ZombieID:999 is error!" }, errors);
    }

    [Fact]
    public void CheckDataReportsADailyAwardWhoseFragmentIdIsNotAFragment()
    {
        // 第3天的角色碎片 201 改为 202：不是 01 结尾
        string[] errors = ErrorsWith("DailyAwards", Replace("3,2,201,", "3,2,201,", "3,2,202,"), CheckData.Check);

        Assert.Equal(new[] { "Error: 碎片ID 不是01结尾：202", "Error: ChackDailyAwardsData id:3 is error!" }, errors);
    }

    [Fact]
    public void CheckDataReportsABossLevelWhoseBossIsNotAZombie()
    {
        // Changes the boss id 201 to 299 only in the row that starts with "4,1,".
        string[] errors = ErrorsWith("Level", Replace("4,1,", ",Boss,1,201,", ",Boss,1,299,"), CheckData.Check);

        Assert.Equal(new[] { "Error: LevelData id:4 is error!" }, errors);
    }

    [Fact]
    public void ACellThatIsNotANumberIsReportedWithItsTableAndLine()
    {
        // Starts at -1 so that the asserted 0 shows the getter ran and the unparsable cell was
        // read as 0.
        int nuggetsTime = -1;
        string[] errors = ErrorsWith("JueJin", Replace("2,", "2,14400,", "2,4h,"), () => nuggetsTime = DataManager.JueJinDatas.GetObject(2).NuggetsTime);

        Assert.Equal(0, nuggetsTime);
        // The message names the table path, the file line, the column and the bad value.
        Assert.Equal(new[] { "Error: CsvData/JueJin line 3: NuggetsTime = 4h is not a Int32" }, errors);
    }
}
