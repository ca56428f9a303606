/*
 * Displays the first active JueJin slot (1 to 3) that has a stored start time and lets the player
 * collect its reward. OnEnable picks the slot, loads its data and computes overTime, then
 * UpDateTimeAndGold shows partial amounts while running or full amounts once finished. It reruns
 * on REFRESH_JUEJIN_TIME broadcasts and after a VIP gift purchase. UpDateTimeAndGold also sets the
 * shared jiacheng field, which GetJuejin later reads.
 */
using UnityEngine;
using Broadcast;

public class PanelJueJiningControler : BaseWin
{
    public GameObject ing;
    public GameObject over;

    private int currID;
    private long overTime;
    private long startTime;
    private float jiacheng;

    public UILabel timeLeft;
    public UILabel Gold;
    public UILabel Gem;

    private JueJinData juejin;

    public JueJinCountdownTime juejinCdT;
    public Animator anim;

    public override void Init()
    {
        base.Init();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Reset so a start time from an earlier opening is not reused; if no slot is found, currID
        // keeps its previous value.
        startTime = 0L;
        for (int i = 1; i <= 3; i++)
        {
            if (GameRunningData.LoadData(Pref_Key.JueJin.ToString() + i, 0L) != 0L)
            {
                startTime = GameRunningData.LoadData(Pref_Key.JueJin.ToString() + i, 0L);
                currID = i;
                break;
            }
        }

        juejin = DataManager.JueJinDatas.GetObject(currID);
        if (juejin != null)
        {
            // Times are in seconds, matching the server time in milliseconds divided by 1000
            // below.
            overTime = startTime + juejin.NuggetsTime;

            UpDateTimeAndGold();

            juejinCdT.RefreshData(startTime, juejin.NuggetsTime);
        }
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_JUEJIN_TIME.ToString(), UpDateTimeAndGold);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_JUEJIN_TIME.ToString(), UpDateTimeAndGold);
    }

    public void OpenVIPGift()
    {
        if (GameUIControler.m_pIns != null)
        {
            // Ignores taps within 0.7 s of the last HUD button press, tracked on the shared
            // GameUIControler.
            if (Time.realtimeSinceStartup - GameUIControler.m_pIns.hudButtonTime < 0.7f)
            {
                return;
            }
            GameUIControler.m_pIns.hudButtonTime = Time.realtimeSinceStartup;
        }
		GiftData giftData = DataManager.GiftDatas.GetObject(30);
		((HudManager.Instance.OpenHud(HudType.GiftVip, false, HudType.None, true)).BaseWin as Gift).Show(giftData, BuyGiftSuccess, null);
    }

	void BuyGiftSuccess()
	{
		// Buying VIP doubles the multiplier, so the amounts are recomputed.
		UpDateTimeAndGold();
	}

    void UpDateTimeAndGold()
    {
        int playLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        bool vip = GameRunningData.LoadData(Pref_Key.HasVIP.ToString(), false);
        jiacheng = (1f + playLevel / 100f) * (vip ? 2 : 1);

        if (juejin != null)
        {
            if (overTime > (DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime(false)) / 1000L))
            {
                ing.SetActive(true);
                over.SetActive(false);

                // Start 1000, now 1300, NuggetsTime 600 gives 0.5; Gold 200 at jiacheng 1.5 shows
                // 150.
                float progress = (DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime(false)) / 1000L - startTime) * 1f / juejin.NuggetsTime;
                progress = Mathf.Clamp(progress, 0, 1f);

				int goldAmount = (int)(juejin.Gold * progress * jiacheng);
                Gold.text = goldAmount.ToString();
                int gemAmount = (int)(juejin.Gem * progress * jiacheng);
                Gem.text = gemAmount.ToString();
                anim.Play("JueJin");
            }
            else
            {
                
                // Once finished, the full amounts are shown without progress scaling.
                int goldAmount = (int)(juejin.Gold * jiacheng);
                Gold.text = goldAmount.ToString();
                int gemAmount = (int)(juejin.Gem * jiacheng);
                Gem.text = gemAmount.ToString();

                ing.SetActive(false);
                over.SetActive(true);
                anim.Play("JueJin2");
            }
        }
    }

    public void GetJuejin()
    {
        // Grants the full amounts using the jiacheng from the last refresh, whatever the current
        // progress.
        Util.GetItem(Item_Type.Gold, 0, (int)(juejin.Gold * jiacheng), true, HudType.None, true);
        Util.GetItem(Item_Type.Gem, 0, (int)(juejin.Gem * jiacheng), true, HudType.None, true);

        // Zeroing the start time frees the slot, so OnEnable's search skips it next time.
        GameRunningData.SaveData(Pref_Key.JueJin.ToString() + currID, 0L);
        CloseOwn();
        GameUIControler.m_pIns.InvokeOpenJueJin();

        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SYSTEM_PROMPT.ToString());
    }

}
