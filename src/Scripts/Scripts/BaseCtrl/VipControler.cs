/*
 * Maps a VIP level to its preference key and reads the value saved under that key. GetVIPLeft gets
 * the key from GetSaveKey and loads an int that defaults to 0, so a level never saved reports 0.
 * Instance creates a shared object on first access, and its setter can replace it.
 */
using UnityEngine;

public class VipControler
{
    public VipControler()
    {
    }

     

    static VipControler m_pIns = null;

    public static VipControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new VipControler();
            }

            return m_pIns;
        }
        set
        {
            m_pIns = value;
        }
    }
  
 

    #region  (VIP)入口
    //vip剩余时间
    public int GetVIPLeft(VIPFLAG vipflag)
    {
        string vipkey = GetSaveKey(vipflag);
        return GameRunningData.LoadData(vipkey, 0);
    }

       
    public  string GetSaveKey(VIPFLAG vipflag)
    {

        // Starting from VIP1's key means any VIPFLAG value not matched below falls back to VIP1's
        // key.
        string vipkey = Pref_Key.VIP1.ToString();
        switch (vipflag)
        {
        case VIPFLAG.VIP1:
            {
                vipkey = Pref_Key.VIP1.ToString();
                break;
            }
        case VIPFLAG.VIP2:
            {
                vipkey = Pref_Key.VIP2.ToString();
                break;
            }
        case VIPFLAG.VIP3:
            {
                vipkey = Pref_Key.VIP3.ToString();
                break;
            }
        case VIPFLAG.VIP4:
            {
                vipkey = Pref_Key.VIP4.ToString();
                break;
            }

        // Unmatched flags leave vipkey at the VIP1 default set above.
        default:
            {

                break;
            }
        }
        return vipkey;
    }
    #endregion
}
