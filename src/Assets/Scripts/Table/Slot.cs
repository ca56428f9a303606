/*
 * Spins a slot reel by sliding Slot_Root down along y toward a target offset. StartScroll sets the
 * target, Update steps a running offset toward it each frame and calls StopScroll on arrival, and
 * positions wrap modulo the strip length so the reel loops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class SlotItem
{
    public int id;
    public float Probability;
}

public class Slot : MonoBehaviour
{
    public List<SlotItem> m_SlotData;
    public int item_Space = 0;//位置参数
    public Transform Slot_Root;
    public bool scrollFlag = false;
    public int scrollSpeedScale = 15;
    float scrollDistance = 0;
    float scrollDistanceTemp = 0;
    public int Result;


    void OnEnable()
    {
        scrollFlag = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (scrollFlag)
        {
            // Within five item spacings of the target, the reel moves at a third of full speed.
            if ((scrollDistanceTemp - scrollDistance) < item_Space * 5)
            {
                scrollDistanceTemp = scrollDistanceTemp - item_Space * scrollSpeedScale * Time.deltaTime / 3;
            }
            else
            {
                scrollDistanceTemp = scrollDistanceTemp - item_Space * scrollSpeedScale * Time.deltaTime;
            }

            if (scrollDistanceTemp < scrollDistance)
            {
                // Clamps any overshoot so the reel lands exactly on the target.
                scrollDistanceTemp = scrollDistance;
                StopScroll();
            }
            SlotUIGridPos(Slot_Root, scrollDistanceTemp);
        }
    }


    /// <summary>
    /// 无缝循环ui grid
    /// </summary>
    void SlotUIGridPos(Transform transform, float Increment)
    {
        Vector3 temp = transform.localPosition;
        // The sign follows the offset, so with 10 items spaced 100, an offset of -1400 becomes
        // -400.
        temp.y = Increment % (m_SlotData.Count * item_Space);
        transform.localPosition = temp;
    }

    public void StartScroll(int Result, int round)
    {
        // Calls made during a spin are ignored.
        if (scrollFlag)
        {
            return;
        }
        scrollDistanceTemp = Slot_Root.localPosition.y;
        // For example, Result 2, round 4 and spacing 100 give a target of -1400.
        scrollDistance = -(Result + 3 * round) * item_Space;
        scrollFlag = true;

    }

    public void SetPos(int Result)
    {
        scrollDistance = -(Result + 3) * item_Space;
        SlotUIGridPos(Slot_Root, scrollDistance);
    }

    public void StopScroll()
    {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.STOP_SLOT_MUSIC.ToString());
        scrollFlag = false;
    }



}
