/*
 * Ten-minute cooldown for one TJLType, measured from a timestamp saved per type. Objects whose
 * type count is zero or less disable themselves at Start. On expiry it clears the label, sets
 * timeisout and broadcasts REFRESH_SLOT_TIME once, which also makes this object re-read its saved
 * timestamp.
 */
using UnityEngine;

public class TJLCountdownTime : CountdownTime
{
    public int TJLType = 0;
    public bool timeisout = false;
    bool BroadcastIsSend = false;

    void Start()
    {
        if (GameRunningData.GetTJLTypeCount(TJLType) <= 0)
        {
            gameObject.SetActive(false);
        }
    }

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

    public void RefreshData()
    {
        timeTickSecond = 600;//10分钟
        // The key is suffixed with the type, so each type keeps its own start time. A missing
        // value of 0 gives target 600, which counts as already expired.
        long lastTime = GameRunningData.LoadData(Pref_Key.TJLCoolDownTime.ToString() + TJLType, 0);

        targetTime = timeTickSecond + lastTime;
    }

    public override void TimeIsOut()
    {

        showTime.text = string.Empty;

        if (!BroadcastIsSend)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SLOT_TIME.ToString());
            BroadcastIsSend = true;
        }
        // Lets other code check whether the cooldown has finished. It is cleared again as soon as
        // a positive time is shown.
        timeisout = true;
    }

    public override void UpdateTimeUI(int leftTime)
    {
        showTime.text = Util.ToTimeMinutes(leftTime, showHour);
        BroadcastIsSend = false;
        timeisout = false;
    }
}
