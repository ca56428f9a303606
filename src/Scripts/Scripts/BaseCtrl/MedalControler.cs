/*
 * Builds the achievement and daily-task lists for the medal screens and keeps the daily-task
 * progress record. Daily tasks are saved under Pref_Key.DailyTask_New as a dictionary from task ID
 * to a stored value. For most categories that value is a running count; for the upgrade category
 * it is a snapshot of upgrade totals taken when the task was picked. RefreshDailyData writes a new
 * record, and the list and counting methods regenerate it when it is missing or empty before
 * reading or updating it. Both list builders write Progress onto the table objects themselves, use
 * -100 to mark a reached task, and return reached entries ahead of unfinished ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MedalControler
{
    public MedalControler()
    {
    }

    //获取勋章界面应该显示的勋章列表
    public static List<AchievementData> GetAllAchievementDataShouldShow()
    {
        List<AchievementData> resu = new List<AchievementData>();
        List<AchievementData> unfinishedResu = new List<AchievementData>();
        // Relies on achievements of one category sitting next to each other in table order.
        // preCategory and addFlag track the current run so only its first unfinished entry is
        // shown, e.g. Kill targets 100, 500 and 1000 with 300 kills show 100 as reached and 500
        // with Progress 300, and skip 1000.
        List<AchievementData> tmpList = DataManager.Achievements.Objects;
        int preCategory = -1;
        bool addFlag = false;
        for (int i = 0; i < tmpList.Count; i++)
        {
            AchievementData tData = tmpList[i];
            if (GameRunningData.Instance.ReceivedAchievement.Contains(tData.Id))//已经领取奖励的
            {
                // Claimed achievements are dropped before the category bookkeeping, so they
                // neither start a run nor set addFlag.
                continue;
            }
            if (preCategory == tData.Category)
            {
                if (addFlag)
                {
                    continue;
                }
            }
            else
            {
                // A change of category resets the flag; a category that reappears later in the
                // table starts a fresh run and can show another unfinished entry.
                addFlag = false;
                preCategory = tData.Category;
            }
            // Categories without a case below keep a measured value of 0.
            int tTarget = 0;
            switch ((AchievementType)tData.Category)
            {
                case AchievementType.Kill:
                    tTarget = GameRunningData.Instance.AchievementKill;
                    break;
                case AchievementType.Boss:
                    tTarget = GameRunningData.Instance.AchievementBoss;
                    break;
                case AchievementType.PlayTime:
                    // Play time is divided by 60 and truncated, e.g. 150 becomes 2.
                    tTarget = (int)(GameRunningData.Instance.AchievementPlayTime / 60f);
                    break;
                case AchievementType.Day:
                    tTarget = GameRunningData.Instance.CurrLevel;
                    break;
                case AchievementType.WeaponOwn:
                    // Starts at 1 and adds each bought weapon whose WeaponType is not 0, e.g.
                    // three bought weapons, one of them type 0, give 3.
                    int weaponNum = 1;
                    List<int> buyWeapons = GameRunningData.Instance.WeaponsBuyFlag;
                    foreach (int curBuyWeapon in buyWeapons)
                    {
                        WeaponData curWeapon = DataManager.Weapons.GetObject(curBuyWeapon);
                        if(curWeapon.WeaponType == 0)
                        {
                            continue;
                        }
                        weaponNum += 1;
                    }
                    tTarget = weaponNum;
                    break;
                case AchievementType.WeaponUpgrades:
                    tTarget = GameRunningData.Instance.AchievementWeaponUpgrades;
                    break;
                case AchievementType.HeroUpgrades:
                    tTarget = GameRunningData.Instance.AchievementHeroUpgrades;
                    break;
            }
            if (tTarget < tData.Target)//没有达到
            {
                tData.Progress = tTarget;
                addFlag = true;
                unfinishedResu.Add(tData);
            }
            else
            {
                // -100 tells the UI the entry is reached, in place of a real progress value.
                tData.Progress = -100;
                resu.Add(tData); 
            }
        }

        // Reached entries come first, then unfinished ones, each group in table order.
        for (int i = 0; i < unfinishedResu.Count; i++)
        {
            resu.Add(unfinishedResu[i]);
        }

        return resu;
    }


    //刷新每日任务数据
    public static void RefreshDailyData()
    {
        // Picks one random task per type. Level and BigWheel counts start at 0, while the upgrade
        // task stores the current hero-plus-weapon upgrade total as the baseline its progress is
        // measured from. Dictionary.Add throws on a repeated key, e.g. if two types both yield -1.
        Dictionary<int, int> newDaily = new Dictionary<int, int>();
        newDaily.Add(GetRandomDailyData(DailyData_Type.Level),0);
        newDaily.Add(GetRandomDailyData(DailyData_Type.WeaponUpgrades),GameRunningData.Instance.AchievementHeroUpgrades+GameRunningData.Instance.AchievementWeaponUpgrades);
        newDaily.Add(GetRandomDailyData(DailyData_Type.BigWheel),0);
        GameRunningData.Save<Dictionary<int, int>>(Pref_Key.DailyTask_New.ToString(), newDaily);
        // Clearing the claimed set lets the newly picked tasks be listed and claimed.
        GameRunningData.Instance.ReceivedDaily.Clear();//这里是一天一刷新
    }

    public static int GetRandomDailyData(DailyData_Type DType)
    {
        List<DailyData> tlist = new List<DailyData>();
        foreach (DailyData tdaily in DataManager.DailyDatas.Objects)
        {
            if (tdaily.Category == (int)DType)
            {
                tlist.Add(tdaily);
            }
        }

        if (tlist.Count > 0)
        {
            // UnityEngine.Random.Range with int arguments excludes the upper bound, so any index
            // from 0 to Count-1 can be picked; an empty category returns -1.
            DailyData tdata = tlist[UnityEngine.Random.Range(0, tlist.Count)];
            return tdata.Id;
        }

        return -1;
    }

    //获取每日界面应该显示的每日任务列表
    public static List<DailyData> GetAllDailyDataShouldShow()
    {
        List<DailyData> resu = new List<DailyData>();
        List<DailyData> unfinishedResu = new List<DailyData>();
        List<DailyData> lockList = new List<DailyData>();
        Dictionary<int, int> tDailys = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.DailyTask_New.ToString(), null);
        // A missing or empty record is regenerated and then reloaded from storage before use.
        if (tDailys == null || tDailys.Count <= 0)
        {
            RefreshDailyData();
            tDailys = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.DailyTask_New.ToString(), null);
        }

        foreach (KeyValuePair<int, int> dailyPair in tDailys)
        {
            if (GameRunningData.Instance.ReceivedDaily.Contains(dailyPair.Key))
            {
                continue;
            }
            DailyData d = DataManager.DailyDatas.GetObject(dailyPair.Key);
            int tTarget = 0;
             
            // Upgrade progress is the current total minus the stored baseline, e.g. baseline 12
            // and a current total of 15 give 3; other categories store their count directly.
            if (d.Category == (int)DailyData_Type.WeaponUpgrades)
            {
                tTarget = (GameRunningData.Instance.AchievementHeroUpgrades +
                           GameRunningData.Instance.AchievementWeaponUpgrades) - dailyPair.Value;
            }
            else
            {
                tTarget = dailyPair.Value;
            }
            if (tTarget < d.Target)//没有达到
            {
                d.Progress = tTarget;
                 
                // Unfinished tasks whose OpenLevel is above the current level are collected
                // separately so they list after the unlocked ones.
                if (d.OpenLevel > GameRunningData.Instance.CurrLevel)
                {
                    lockList.Add(d);
                }
                else
                {
                    unfinishedResu.Add(d);
                }
            }
            else
            {
                d.Progress = -100;
                resu.Add(d);

            }
        }
        // Final order: reached tasks, then unfinished unlocked tasks, then unfinished locked
        // tasks.
        unfinishedResu.AddRange(lockList);
        for (int i = 0; i < unfinishedResu.Count; i++)
        {
            resu.Add(unfinishedResu[i]);
            
        }


        return resu;
    }

    //刷新关卡数量相关的每日任务
    public static void RefreshLevelCountDailyTask(LevelData levelData)
    {
        // Only normal-type levels count toward the Level daily task, one per call.
        if (levelData.Type == LevelData.TYPE_NORMAL)
        {

            RefreshCountDailyTask((int)DailyData_Type.Level, 1);

        }
    }

    public static void RefreshCountDailyTask(int Category,int times)
    {
        DailyData tdata = null;
        Dictionary<int, int> tDailys = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.DailyTask_New.ToString(), null);
        if (tDailys == null || tDailys.Count <= 0)
        {
            RefreshDailyData();
            tDailys = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.DailyTask_New.ToString(), null);
        }
        // If several stored tasks share the category, the last one seen in dictionary iteration is
        // the one updated.
        foreach (KeyValuePair<int, int> dailyPair in tDailys)
        {
            DailyData d = DataManager.DailyDatas.GetObject(dailyPair.Key);
            if (d.Category == Category)
            {
                tdata = d;
            }
             
         }

        if (tdata != null)
        {
            // A locked task does not accumulate counts, and nothing is saved in that case.
            if (tdata.OpenLevel > GameRunningData.Instance.CurrLevel)
            {
                return ;
            }
            // Adds times to the stored value and writes the whole record back, e.g. 2 plus 1 saves
            // 3.
            int count = tDailys[tdata.Id] + times;
            tDailys[tdata.Id] = count;
            GameRunningData.Save<Dictionary<int, int>>(Pref_Key.DailyTask_New.ToString(), tDailys); 
        }
    }
   
}
