/// <summary>
/// Works out gem prices and the cooldown left on the free single spin from saved preferences.
/// GetFreeSlotTime adds FreeSlotOneTime to the saved FreeSlot_One_New value and subtracts the
/// current server time in seconds. OneSlotGem uses that result to charge gems only while the
/// cooldown runs. Instance lazily creates a shared object, but every price member is static.
/// </summary>
public class SlotControler
{
    public SlotControler()
    {
    }

    
    static SlotControler m_pIns = null;

    public static SlotControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new SlotControler();
            }

            return m_pIns;
        }
        set
        {
            m_pIns = value;
        }
    }

    public static int FreeSlotOneTime
    {
        get
        {
            int oneSlotCount = GameRunningData.LoadData(Pref_Key.OneSlotCount.ToString(), 0);
            // Until OneSlotCount is saved as non-zero the cooldown length is 0; after that it is
            // 36000 seconds.
            if (oneSlotCount == 0)
            {
                return 0;
            }
            return 36000;

        }

    }
    public static int OneSlotGem
    {
        get
        {
            // The single spin is free (0 gems) once the cooldown reaches 0.
            if (GetFreeSlotTime() > 0)
            {

                return 25;
            }
            else
            {
                return 0;
            }
        }
    }

    public static int TenSlotGem
    {
        get
        {
            return 180;
        }
    }


    public static int GetFreeSlotTime()
    {
        long curfreeslot = GameRunningData.LoadData(Pref_Key.FreeSlot_One_New.ToString(), 0L);
        long leftTime = 0;
        if (curfreeslot > 0)
        {
            // Example: saved 1000, cooldown 36000, server time 20000 seconds gives 1000 + 36000 -
            // 20000 = 17000 seconds left.
            leftTime = curfreeslot + FreeSlotOneTime - DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime(false)) / 1000;
        }
        // Once the cooldown has passed the value clamps to 0. A saved value of 0 or less also
        // yields 0.
        if (leftTime < 0)
        {
            leftTime = 0;
        }
        return (int) leftTime;
    }
 
}
