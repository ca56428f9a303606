/*
 * Runs the panel for starting one of three JueJin options and shows the player level with a bonus
 * derived from it. While enabled, it listens for experience refreshes and group button clicks; a
 * click in this panel's group stores the chosen option. On enable, if any of the three saved
 * JueJin timestamps is nonzero, the in-progress panel opens. StartJueJin stores the server time in
 * seconds under the chosen option's key and zeros the other two. It then schedules a push from the
 * table row, closes this panel and opens the in-progress view.
 */
using UnityEngine;
using Broadcast;

public class PanelJueJinControler : BaseWin
{
    public UILabel Level;
    public UILabel Jiacheng;

    private int currID;

    public override void Init()
    {
    }

    public override void OnEnable()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), RefreshPlayerUI);
        MainButton.OnGroupButtonClick += OnButtonClick;
        RefreshPlayerUI();

        for (int i = 1; i <= 3; i++)
        {
            // The keys are JueJin1 to JueJin3, and zero means that option is not started.
            if (GameRunningData.LoadData(Pref_Key.JueJin.ToString() + i, 0L) != 0L)
            {
                HudManager.Instance.OpenHud(HudType.PanelJueJining, false, HudType.None, true);
                return;
            }
        }
    }
    public override void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), RefreshPlayerUI);
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    public void OnButtonClick(int Group, int which)
    {
        if (Group != (int)HudType.PanelJueJin)
        {
            return;
        }
        currID = which;
    }

    void RefreshPlayerUI()
    {
        int playLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        Level.text = playLevel.ToString();
        // Level 25 gives 0.25 to ToPercentage.
        Jiacheng.text = Util.ToPercentage((playLevel / 100f));

    }

    public void StartJueJin()
    {
        // currID comes from the last group click; if no click set it, all three keys are zeroed.
        for (int i = 1; i <= 3; i++)
        {
            if (currID == i)
            {
                // Milliseconds divided by 1000 store whole seconds.
                GameRunningData.SaveData(Pref_Key.JueJin.ToString() + i, DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime(false)) / 1000L);
            }
            else
            {
                GameRunningData.SaveData(Pref_Key.JueJin.ToString() + i, 0L);
            }
        }

        JueJinData juejinData = DataManager.JueJinDatas.GetObject(currID);
        CallJavaManager.Instance.SetPushTime(juejinData.PushID, juejinData.NuggetsTime, juejinData.PushText1, juejinData.PushText2);
        
        CloseOwn();
        GameUIControler.m_pIns.InvokeOpenJueJin();
    }

	public void OpenVIPGift()
	{
		if (GameUIControler.m_pIns != null)
        {
			// This uses the same 0.7 second shared cooldown as the HUD buttons.
			if (Time.realtimeSinceStartup - GameUIControler.m_pIns.hudButtonTime < 0.7f)
			{
				return;
			}
			GameUIControler.m_pIns.hudButtonTime = Time.realtimeSinceStartup;
        }
		// Gift 30 is shown; a successful purchase refreshes the level and bonus labels.
		GiftData giftData = DataManager.GiftDatas.GetObject(30);
		((HudManager.Instance.OpenHud(HudType.GiftVip, false, HudType.None, true)).BaseWin as Gift).Show(giftData, BuyGiftSuccess, null);
	}

	void BuyGiftSuccess()
	{
		RefreshPlayerUI();
	}
}
