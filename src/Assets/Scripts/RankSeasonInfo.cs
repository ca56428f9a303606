/*
 * Holds one ranking season: its ID, start and end times, awards keyed by rank, the leaderboard and
 * the player's own entry.
 */
using System;
using System.Collections.Generic;

public class RankAwardItem
{
    public int CurSeasonID;
    public int Rank;
    private string awardContent;
    public string AwardContent;
}

public class RankSeasonInfo
{
    /// <summary>
    /// 赛季版本号
    /// </summary>
    public int SeasonID;

    /// <summary>
    /// 本赛季排位的开始时间
    /// </summary>
    public DateTime StartTime;

    /// <summary>
    /// 本赛季排位的结束时间
    /// </summary>
    public DateTime EndTime;

    /// <summary>
    /// 排位(名次)奖励  Key:Rank,Value:RankAwardItem
    /// </summary>
    public Dictionary<int, RankAwardItem> RankAwardItems;

    /// <summary>
    /// 排行榜
    /// </summary>
    public List<RankBean> Ranklist;

    /// <summary>
    /// 我自己的排行信息
    /// </summary>
    public RankBean myRank;
		
		
	/// <summary>
	/// Creates every collection and myRank up front, so callers can add entries without null
	/// checks.
	/// </summary>
	public RankSeasonInfo()
    {
        myRank = new RankBean();
        RankAwardItems = new Dictionary<int, RankAwardItem>();
        Ranklist = new List<RankBean>();
    }
		
	public override string ToString ()
	{
		// Tab-separated summary of the ID and time window only; awards and rankings are left out.
		return SeasonID.ToString() + "\t" + StartTime.ToString() + "\t" + EndTime.ToString();
	}
}
