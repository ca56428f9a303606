/*
 * Lists the achievements whose reward can be claimed right now. GetAllAchievementDataShouldShow
 * keeps the category 1 entries of DataManager.Glorys, then keeps those for which RewardCanGet
 * returns 1. RewardCanGet compares the saved endless score with the target and checks the received
 * list.
 */
using System;
using System.Collections.Generic;

public class RankControler
{
    public RankControler()
    {
    }

    //获取排行数据
    public static List<GloryData> GetAllAchievementDataShouldShow(RankBean myRankBean)
    {
        List<GloryData> resu = new List<GloryData>();
        List<GloryData> tmpList = new List<GloryData>();
         
         
        foreach (GloryData data in DataManager.Glorys.Objects)
        {
            // Only category 1 entries are ranking achievements here; every other category is
            // skipped.
            if (data.Category != 1)
            {
                continue;
            }
            tmpList.Add(data);

        }
        foreach (GloryData tdata in tmpList)
        {
            int canGetFlag = RewardCanGet(tdata);
            if (canGetFlag == 1)
            {
                resu.Add(tdata);
            }
              
        }
         
        return resu;
    }



    /// <summary>
    /// Returns -1 when the score is below Target, 0 when the Id is already in ReceivedAchievement,
    /// and 1 otherwise. The score check runs first, so an entry that is received but out of reach
    /// still gives -1.
    /// </summary>
    public static int RewardCanGet(GloryData _achData)
    {
        // With no saved score the value is 0, so only targets of 0 or less pass.
        int myscore = GameRunningData.LoadData(Pref_Key.EndlessScore.ToString(), 0);

        if (myscore < _achData.Target)
        {
            return -1;
        }
        if (GameRunningData.Instance.ReceivedAchievement.Contains(_achData.Id))
        {
            return 0;
        }

        return 1;
    }

}
