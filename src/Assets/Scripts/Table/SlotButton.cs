/*
 * Gives two slots a pair of attribute values out of 1, 2 and 3, and plays the slot music while the
 * object is enabled. If no pair has been saved under the EndlessAttributes key, OnClick draws a
 * new pair and saves it; otherwise SetSlotPos replays the saved pair, so the result stays the same
 * across re-enables. Either method runs 0.1 s after enabling, through Invoke by method name. The
 * STOP_SLOT_MUSIC broadcast reaches StopM only while the object is enabled, because the listener
 * is added and released in OnEnable and OnDisable.
 */
using System;
using UnityEngine;

public class SlotButton : MonoBehaviour
{
    public Slot slot1;
    public Slot slot2;
    /// <summary>
    /// Passed to both slots as the second argument of every StartScroll call.
    /// </summary>
    public int Circle;
    public AudioSource audioSource;

    void OnEnable()
    {
        string attributes = GameRunningData.LoadData(Pref_Key.EndlessAttributes.ToString(), string.Empty);
        if (string.IsNullOrEmpty(attributes))
        {
            Invoke("OnClick", 0.1f);
        }
        else
        {
            Invoke("SetSlotPos", 0.1f);
        }
        // Volume under 0.5 keeps the music off; 0.5 or more starts it.
        if (GameRunningData.Instance.soundVolume < 0.5f)
        {
            audioSource.Stop();
        }
        else
        {
            audioSource.Play();
        }
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.STOP_SLOT_MUSIC.ToString(), StopM);
    }
    void OnDisable()
    {
        // The listener is released before StopM runs, so no broadcast can reach this disabled
        // object.
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.STOP_SLOT_MUSIC.ToString(), StopM);
        StopM();
    }
    void StopM()
    {
        // Stops the music only when the volume is above 0.5, the same range in which OnEnable
        // started it.
        if (GameRunningData.Instance.soundVolume > 0.5f)
        {
            audioSource.Stop();
        }
    }

    private void OnClick()
    {
        // The int overload of Random.Range excludes the upper bound, so the result is 1, 2 or 3.
        // Each case leaves out one attribute; for example, 2 scrolls the slots to 1 and 3 and
        // saves "1,3".
        int result = UnityEngine.Random.Range(1, 4);
        string attributes = string.Empty;
        switch (result)
        {
            case 1:
                slot1.StartScroll(2, Circle);
                slot2.StartScroll(3, Circle);
                attributes = "2,3";
                break;
            case 2:
                slot1.StartScroll(1, Circle);
                slot2.StartScroll(3, Circle);
                attributes = "1,3";
                break;
            case 3:
                slot1.StartScroll(1, Circle);
                slot2.StartScroll(2, Circle);
                attributes = "1,2";
                break;
        }
        GameRunningData.SaveData(Pref_Key.EndlessAttributes.ToString(), attributes);
    }

    public void SetSlotPos()
    {
        string attributes = GameRunningData.LoadData(Pref_Key.EndlessAttributes.ToString(), string.Empty);
        // A saved value that does not parse to exactly two integers leaves both slots untouched.
        int[] attrs = Util.GetIntArrayFromString(attributes, ',');
        if (attrs.Length == 2)
        {
            slot1.StartScroll(attrs[0], Circle);
            slot2.StartScroll(attrs[1], Circle);
        }
    }
}
