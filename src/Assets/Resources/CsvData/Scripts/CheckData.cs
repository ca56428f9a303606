/*
 * Validates loaded table data by calling each record's own Check() and logging an error with the
 * record's key for each one that fails, with Debug.Log lines marking the start and end of each
 * table. Every table is read from DataManager at call time. The static helpers report whether an
 * id resolves to an existing record. An id of 0 always passes, and a fragment id must end in 01
 * before its base id is looked up.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public static class CheckData
{
    public static void Check()
    {
        Debug.Log("ChackDailyAwardsData Start");

        // Failures are only logged, so one bad record does not stop the pass over the remaining
        // tables.
        List<DailyAwardsData> dailyAwardsData = DataManager.DailyAwardsDatas.Objects;

        foreach (var item in dailyAwardsData)
        {
            if(!item.Check())
            {
                Debug.LogError("ChackDailyAwardsData id:" + item.Id + " is error!");
            }
        }

        Debug.Log("ChackDailyAwardsData Over");

        Debug.Log("SlotDatas Start");
        foreach (var item in DataManager.SlotDatas.Objects)
        {
            if (!item.Check())
            {
                Debug.LogError("SlotDatas id:" + item.Id + " is error!");
            }
        }
        Debug.Log("SlotDatas Over");

        Debug.Log("HeroData Start");
        foreach (var item in DataManager.Heroes.Objects)
        {
            if (!item.Check())
            {
                Debug.LogError("HeroData id:" + item.Id + " is error!");
            }
        }
        Debug.Log("HeroData Over");


        Debug.Log("LevelData Start");
        foreach (var item in DataManager.Levels.Objects)
        {
            if (!item.Check())
            {
                Debug.LogError("LevelData id:" + item.Id + " is error!");
            }
        }
        Debug.Log("LevelData Over");

        Debug.Log("LevelRewardData Start");
        // Rows here are reported by LevelId rather than Id.
        foreach (var item in DataManager.LevelRewads.Objects)
        {
            if (!item.Check())
            {
                Debug.LogError("LevelRewardData id:" + item.LevelId + " is error!");
            }
        }
        Debug.Log("LevelRewardData Over");

        Debug.Log("LevelSpawnerData Start");

        // Spawner tables are keyed by chapter, and this covers chapters 0 through 49.
        for (int chapter = 0 ; chapter < 50 ; chapter++)
        {
            var list = DataManager.GetLevelSpawners(chapter).Objects;

            foreach (var item in list)
            {
                if (!item.Check())
                {
                    Debug.LogError("LevelSpawnerData Level:" + item.Level + " ZombieID:" + item.ZombieId + " is error!");
                }
            }
        }
        // Chapters 10001 to 10006 each have three spawner tables, keyed chapter * 100 + 1, + 2 and
        // + 3; for example, chapter 10001 gives 1000101, 1000102 and 1000103.
        for (int chapter = 10001 ; chapter < 10007 ; chapter++)
        {
            var list = DataManager.GetLevelSpawners(chapter * 100 + 1).Objects;

            foreach (var item in list)
            {
                if (!item.Check())
                {
                    Debug.LogError("LevelSpawnerData Level:" + item.Level + " ZombieID:" + item.ZombieId + " is error!");
                }
            }

            list = DataManager.GetLevelSpawners(chapter * 100 + 2).Objects;

            foreach (var item in list)
            {
                if (!item.Check())
                {
                    Debug.LogError("LevelSpawnerData Level:" + item.Level + " ZombieID:" + item.ZombieId + " is error!");
                }
            }

            list = DataManager.GetLevelSpawners(chapter * 100 + 3).Objects;

            foreach (var item in list)
            {
                if (!item.Check())
                {
                    Debug.LogError("LevelSpawnerData Level:" + item.Level + " ZombieID:" + item.ZombieId + " is error!");
                }
            }
        }

        Debug.Log("LevelSpawnerData Over");
    }

    /// <summary>
    /// 检查武器ID
    /// </summary>
    /// <param name="id">武器ID</param>
	public static bool CheckWeapon(int id, bool isFragment)
    {
		// Zero passes without a lookup, so it counts as valid.
		if(id == 0)
		return true;
		
		if(isFragment)
		{
			// A fragment id must end in 01: for example, 30201 % 100 is 1 and passes, while 30202
			// % 100 is 2, which fails and is logged.
			if(id % 100 != 1)
			{
				Debug.LogError("碎片ID 不是01结尾："+id);
				return false;
			}
            // Converts the fragment id to its base weapon id and only checks that the weapon
            // exists.
            WeaponData data = DataManager.GetBaseWeaponData(FragmentUtils.GetFragmentBaseID(id));
			return data != null;
		}
		else
        {
            WeaponData data = DataManager.GetBaseWeaponData(id);

			return data != null;
		}
	}

    /// <summary>
    /// 检查主角ID
    /// </summary>
    /// <param name="id">主角ID</param>
	public static bool CheckHero(int id, bool isFragment)
    {
		// Same rules as CheckWeapon, applied to hero ids: zero is valid, and fragments must end in
		// 01 before their base id is looked up.
		if(id == 0)
			return true;
		
		if(isFragment)
		{
			if(id % 100 != 1)
			{
				Debug.LogError("碎片ID 不是01结尾："+id);
				return false;
			}

            HeroData data = DataManager.GetBaseHeroData(FragmentUtils.GetFragmentBaseID(id));

			return data != null;
		}
		else
        {
            HeroData data = DataManager.GetBaseHeroData(id);
			return data != null;
		}
	}

    /// <summary>
    /// 检查怪物ID
    /// </summary>
    /// <param name="id">怪物ID</param>
    public static bool CheckZombie(int id)
    {
		if(id == 0)
			return true;
		
        // Zombie ids have no fragment form, so the id is looked up directly in the table.
        ZombieData data = DataManager.Zombies.GetObject(id);

		return data != null;
	}
}
