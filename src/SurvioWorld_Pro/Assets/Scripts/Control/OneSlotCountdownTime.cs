/*
 * Countdown for the first free slot, restarted from a timestamp saved in preferences. On expiry it
 * broadcasts REFRESH_SLOT_TIME once. Every listener re-reads its target from that message,
 * including this object. A locked slot button shows a locked label instead of the time.
 */
using UnityEngine;

public class OneSlotCountdownTime : CountdownTime{

    /// <summary>
    /// Limits the expiry broadcast to once per expiry; cleared when a running countdown is shown.
    /// </summary>
    bool BroadcastIsSend = false;
    public HudButton slotHudButton;

  
    public override void OnEnable()
    {
        base.OnEnable();
        RefreshData();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_SLOT_TIME.ToString(),RefreshData);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_SLOT_TIME.ToString(), RefreshData);
    }

    void RefreshData()
    {
        timeTickSecond = SlotControler.FreeSlotOneTime;
        long lastTime = GameRunningData.LoadData(Pref_Key.FreeSlot_One_New.ToString(), 0);
        long timeNow = ServerTime.Instance.GetTime().currenttimemillis() / 1000;
        // A missing or future timestamp is replaced with now, so the countdown restarts at full
        // length.
        if (lastTime <= 0 || lastTime > timeNow)
        {
            GameRunningData.SaveData(Pref_Key.FreeSlot_One_New.ToString(), timeNow);
            lastTime = timeNow;
        }
        // For example, last claim at 1000 with FreeSlotOneTime 300 gives target 1300.
        targetTime = timeTickSecond + lastTime;
    }

    public override void TimeIsOut()
    {
        if (slotHudButton != null && slotHudButton.lockFlag)
        {
            showTime.text = "      尚未解锁";
        }
        else
        {
            showTime.text = string.Empty;
        }

        // Without this guard, the 0.2 s tick would rebroadcast on every pass after expiry.
        if (!BroadcastIsSend)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SLOT_TIME.ToString());
            BroadcastIsSend = true;
        }
    }

    public override void UpdateTimeUI(int leftTime)
    {
        if (slotHudButton != null && slotHudButton.lockFlag)
        {
            showTime.text = "      尚未解锁";
        }
        else
        {
            showTime.text = Util.ToTimeMinutes(leftTime, showHour) + " 后免费";
            // Only the unlocked branch clears the flag, so a locked slot keeps a sent flag set.
            BroadcastIsSend = false;
        }
    }
}
