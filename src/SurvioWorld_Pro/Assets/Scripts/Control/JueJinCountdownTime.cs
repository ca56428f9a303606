/*
 * Countdown whose target is set from outside through RefreshData. It broadcasts
 * REFRESH_JUEJIN_TIME on each 0.2 s tick, both while running and after expiry.
 */
using UnityEngine;

public class JueJinCountdownTime : CountdownTime
{
    public bool timeisout = false;
    bool BroadcastIsSend = false;

    public void RefreshData(long lastTime, int timeTickSecond)
    {
        // For example, lastTime 1000 with a 300 s tick gives target 1300.
        targetTime = timeTickSecond + lastTime;
    }
    public override void TimeIsOut()
    {
        showTime.text = string.Empty;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_JUEJIN_TIME.ToString());
    }

    public override void UpdateTimeUI(int leftTime)
    {
        showTime.text = Util.ToTimeMinutes(leftTime, showHour);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_JUEJIN_TIME.ToString());
    }
}
