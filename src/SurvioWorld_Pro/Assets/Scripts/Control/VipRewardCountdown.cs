/*
 * Counts down to the start of the next server day with a prefixed label. The target is computed
 * only when the object is enabled.
 */
using UnityEngine;
using System;

public class VipRewardCountdown : CountdownTime
{
    public override void OnEnable()
    {
        base.OnEnable();
        RefreshData();
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    void RefreshData()
    {
        DateTime timeNow = ServerTime.Instance.GetTime();
        // Takes the server date plus one day at 00:00:00, so 15:00 on one day targets midnight
        // that ends it.
        DateTime timeZero = System.DateTime.Parse(timeNow.Date.AddDays(1).ToString("yyyy-MM-dd") + " 00:00:00");
        targetTime = timeZero.currenttimemillis() / 1000;
    }

    public override void TimeIsOut()
    {
        showTime.text = string.Empty;
        // No once-guard here, so the broadcast repeats every 0.2 s tick after expiry.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SLOT_TIME.ToString());
    }

    public override void UpdateTimeUI(int leftTime)
    {
        showTime.text = "钻石领取倒计时:" + Util.ToTimeMinutes(leftTime, showHour);
    }
}
