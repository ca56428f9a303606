/*
 * Base HUD countdown. Every 0.2 s it compares targetTime (epoch seconds) against the server clock
 * and hands the remaining seconds to UpdateTimeUI, or calls TimeIsOut once the target is reached.
 * Subclasses set targetTime and override those two hooks.
 */
using UnityEngine;

public class CountdownTime : MonoBehaviour {

    public UILabel showTime;
    float timeTemp = 0;
    public long targetTime = 0;
    public int timeTickSecond = 0;
    public bool showHour = false;

    public virtual void OnEnable()
    {
        if (showTime == null)
        {
            showTime = gameObject.GetComponent<UILabel>();
        }
        // A zero timer goes negative on the first Update, so the label refreshes on the first
        // frame after enabling.
        timeTemp = 0;
    }

    public virtual void OnDisable()
    {

    }

    public virtual void Update()
    {
        timeTemp -= Time.deltaTime;

        if (timeTemp < 0)
        {
            timeTemp = 0.2f;
            // Server milliseconds become seconds here. For example, target 1000 at server time 940
            // s leaves 60.
            long leftTime = targetTime - (ServerTime.Instance.GetTime().currenttimemillis() / 1000);
            if (leftTime > 0)
            {

                UpdateTimeUI((int)leftTime);
            }
            else
            {
                // This runs on every 0.2 s tick after expiry, not just once.
                TimeIsOut();
            }
        }
    }

    public virtual void TimeIsOut()
    {
        if (showTime != null)
        {
            showTime.text = "免费";
        }
    }

    public virtual void UpdateTimeUI(int leftTime)
    {
        if (showTime != null)
        {
            showTime.text = Util.ToTimeMinutes(leftTime,showHour);
        }
       
    }
}
