/*
 * Tracks each VIP tier's place in a 30-day daily reward cycle and grants that day's award. CurrDay
 * reads a per-tier claim counter from GameRunningData, creating it at 1 when absent, and wraps it
 * into days 1 to 30. The slot lookups match that day against award ids that pack tier and day
 * together. getDaily looks up the award, records the claim, advances the stored counter and gives
 * the item, all through a lazily created shared instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyAwardsControler
{
	public DailyAwardsControler()
	{
        // -1 means no known day, so CurrDay falls through to the stored counter.
        CurrDay1 = -1;
        CurrDay2 = -1;
        CurrDay3 = -1;
	}

    private static DailyAwardsControler m_pIns = null;

    public static DailyAwardsControler Instance
    {
        set
        {
            DailyAwardsControler.m_pIns = value;
        }
        get
        {
            if (DailyAwardsControler.m_pIns == null)
            {
                DailyAwardsControler.m_pIns = new DailyAwardsControler();
            }

            return DailyAwardsControler.m_pIns;
        }
    }

    private int CurrDay1;
    private int CurrDay2;
    private int CurrDay3;

    /// <summary>
    /// Only tiers 1 to 3 have an in-memory field; any other id starts at -1 and always reads
    /// storage.
    /// </summary>
    public int CurrDay(int _vipId)
    {
        int value = -1;

        switch( _vipId )
        {
            case 1: 
                value = CurrDay1;
                break;
            case 2:
                value = CurrDay2;
                break;
            case 3:
                value = CurrDay3;
                break;
        }

        if( value != -1 )
            return value;

        Dictionary<int, int> lastWitch = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.DailyAward_LastWitch.ToString());

        if( lastWitch == null )
            lastWitch = new Dictionary<int, int>();

        // Saving the new counter here guarantees the key exists before getDaily increments it.
        if( !lastWitch.TryGetValue( _vipId, out value) )
        {
            value = 1;
            lastWitch[_vipId] = value;
            GameRunningData.Save<Dictionary<int, int>>(Pref_Key.DailyAward_LastWitch.ToString(), lastWitch);
        }

        // The counter keeps growing while the day wraps: stored 1 gives 30%30+1 = 1, 30 gives
        // 59%30+1 = 30, and 31 gives 60%30+1 = 1.
        value = (value + 29) % 30 + 1;
        return value;
    }

    public void ResetCurrDay( int _vipId )
    {
        switch( _vipId )
        {
            case 1: 
                CurrDay1 = -1;
                break;
            case 2:
                CurrDay2 = -1;
                break;
            case 3:
                CurrDay3 = -1;
                break;
        }
    }

    // 获取今天的免费物品Slot
    public DailyAwardsData getCurrSlotData(int currVIPID)//Day1:普通每日奖励 Day2:白银会员每日奖励 Day3:黄金会员每日奖励
    {
        int drawCnt = CurrDay(currVIPID);
        foreach (DailyAwardsData ada in DataManager.DailyAwardsDatas.Objects)
        {
            // An id holds tier*100 + day, so id 217 is tier 2, day 17.
            if ((ada.Id / 100) == currVIPID)
            {
                if (drawCnt == ada.Id % 100)
                    return ada;
            }
        }
        // Returns null when no row matches the tier and day.
        return null;
    }

    public DailyAwardsData getLastSlotData(int currVIPID)
    {
        int drawCnt = CurrDay(currVIPID);

        drawCnt = drawCnt - 1;
        // Steps back one day with wrap-around: day 1 becomes 0, then 29%30+1 = 30.
        drawCnt = (drawCnt + 29) % 30 + 1;

        foreach (DailyAwardsData ada in DataManager.DailyAwardsDatas.Objects)
        {
            if ((ada.Id / 100) == currVIPID)
            {
                if (drawCnt == ada.Id % 100)
                    return ada;
            }
        }
        return null;
    }

	// VIP领取每日免费奖励
	public void getDaily(int currVIPID)
	{
		// This call runs CurrDay first, which creates the counter key that the increment below
		// reads.
		DailyAwardsData currAward = getCurrSlotData(currVIPID);

        if (currVIPID == (int)PGSDKManager.VIP_TYPE.NORMAL)
        {
            CollectInfoManager.GetDailyAwardSuccess(currAward.Id.ToString());
        }
        else if (currVIPID == (int)PGSDKManager.VIP_TYPE.BRONZE)
        {
            CollectInfoManager.GetBronzeAwardSuccess(currAward.Id.ToString());
        }
        else if (currVIPID == (int)PGSDKManager.VIP_TYPE.SILVER)
        {
            CollectInfoManager.GetSilverAwardSuccess(currAward.Id.ToString());
        }

        Dictionary<int, bool> isFreed = GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString());
        isFreed[currVIPID] = true;
        GameRunningData.Save<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), isFreed);

        Dictionary<int, int> lastWitch = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.DailyAward_LastWitch.ToString());
        lastWitch[currVIPID] = lastWitch[currVIPID] + 1;
        GameRunningData.Save<Dictionary<int, int>>(Pref_Key.DailyAward_LastWitch.ToString(), lastWitch);

        // Clears the in-memory day so the next CurrDay reads the incremented counter.
        ResetCurrDay( currVIPID );

		ItemUIData itemUIData = new ItemUIData(currAward);

		Util.GetItem(itemUIData.Type, itemUIData.ExtraData, itemUIData.Num, true, HudType.PanelDailyAwards);

		AudioManager.PlaySound (AudioManager.GainGemsFilePath);//免费获取宝石时音效
	}
}
