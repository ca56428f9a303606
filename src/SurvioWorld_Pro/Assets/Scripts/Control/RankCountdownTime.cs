/*
 * Counts down to the next server-side midnight. At zero it broadcasts REFRESH_SLOT_TIME once. That
 * message also reaches this object's own RefreshData and the other slot countdowns.
 */
using UnityEngine;
using System;

public class RankCountdownTime : CountdownTime
{

    bool BroadcastIsSend = false;


    public override void OnEnable()
    {
        base.OnEnable();
        RefreshData();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_SLOT_TIME.ToString(), RefreshData);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_SLOT_TIME.ToString(), RefreshData);
    }

    void RefreshData()
    {
        timeTickSecond = 86400;//一天有多少秒
        long lastTime = 0;
       
        DateTime timeNow = ServerTime.Instance.GetTime();

        // Drops the time of day, giving today's midnight on the server date.
        DateTime timeZero = new DateTime(timeNow.Year, timeNow.Month, timeNow.Day);
        lastTime = timeZero.currenttimemillis() / 1000;

        // Today's midnight plus 86400 is the next midnight. At 15:00 this leaves 32400 seconds.
        targetTime = timeTickSecond + lastTime;
    }
    public override void TimeIsOut()
    {
        // Shows a zero time instead of clearing the label.
        showTime.text = Util.ToTimeMinutes(0, showHour);


        if (!BroadcastIsSend)
        {
            // The broadcast also re-runs this object's RefreshData. After midnight, that
            // recomputes the target for the following day.
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SLOT_TIME.ToString());
            BroadcastIsSend = true;
        }
    }
    public override void UpdateTimeUI(int leftTime)
    {
        showTime.text = Util.ToTimeMinutes(leftTime, showHour);
        BroadcastIsSend = false;
    }
}
