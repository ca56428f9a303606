/*
 * Shows the gold and gem amounts for the entry whose ID comes from the sibling MainButton, scaled
 * by player level and VIP status, recomputing them on enable and on each REFRESH_TOP_VIP
 * broadcast.
 */
using UnityEngine;
using Broadcast;

public class JueJinItem : MonoBehaviour
{
    public UILabel gold;
    public UILabel gem;

    void OnEnable()
    {
         BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), Refresh);
         Refresh();
    }
    void OnDisable()
    {
         BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), Refresh);
    }

    void Refresh()
    {
		int playLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
		bool vip = GameRunningData.LoadData(Pref_Key.HasVIP.ToString(), false);
        // Level 50 with VIP gives (1 + 0.5) * 2 = 3; the 100f keeps the division fractional.
        float jiacheng = (1f + playLevel / 100f) * (vip ? 2 : 1);

        int id = GetComponent<MainButton>().ButtonID;
        JueJinData juejinData = DataManager.JueJinDatas.GetObject(id);
        int goldAmount = (int)(juejinData.Gold * jiacheng);

        gold.text = goldAmount.ToString();
        int gemAmount = (int)(juejinData.Gem * jiacheng);
        gem.text = gemAmount.ToString();
    }

}
