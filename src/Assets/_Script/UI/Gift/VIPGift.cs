/*
 * Shows the VIP gift page and its once-a-day gem reward. RefreshData picks which buttons, prices
 * and titles are visible from the saved VIP flag and the saved date of the last daily claim,
 * compared with today's server date. It runs on Show and whenever VIP_REFRESH is broadcast while
 * enabled. GetVipDailyReward grants the gems, saves today's date and switches the buttons, so a
 * second claim that day is hidden.
 */
using UnityEngine;
using Broadcast;


public class VIPGift : Gift
{
    public Transform btnBuyGiftA;
    public Transform btnBuyGiftB;
    public Transform PriceA;
    public Transform PriceB;
    public Transform lblPriceDesc;
    public Transform btnVipDailyReward;
    public Transform btnVipDailyRewardFinish;
    public Transform Title1;
    public Transform Title2;
    /// <summary>
    /// Gems granted by each daily VIP claim.
    /// </summary>
    private int _dailyRewardGem = 20;

    #region 继承
    public override void OnEnable()
    {
        base.OnEnable();
        BroadcastMsg.Instance.AddListener(MSG_HUD.VIP_REFRESH.ToString(), RefreshData);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.VIP_REFRESH.ToString(), RefreshData);
    }

    private void RefreshData()
    {
        bool isVip = GameRunningData.LoadData(Pref_Key.HasVIP.ToString(), false);
        if (isVip)
        {
            string service = GameRunningData.LoadData<string>(Pref_Key.VipRewardReceiveDate.ToString(), string.Empty);
            string localTimeDate = Util.ToDateString(ServerTime.Instance.GetTime().Date);
            // A claim saved for any other day, or no saved date at all, shows the claim button;
            // today's date shows the finished button instead.
            if (service != localTimeDate)
            {
                btnVipDailyReward.gameObject.SetActive(true);
                btnVipDailyRewardFinish.gameObject.SetActive(false);
            }
            else
            {
                btnVipDailyReward.gameObject.SetActive(false);
                btnVipDailyRewardFinish.gameObject.SetActive(true);
            }
            // VIP holders see no purchase buttons or prices, only the price description and the
            // second title.
            btnBuyGiftA.gameObject.SetActive(false);
            btnBuyGiftB.gameObject.SetActive(false);
            PriceA.gameObject.SetActive(false);
            PriceB.gameObject.SetActive(false);
            lblPriceDesc.gameObject.SetActive(true);           
            Title1.gameObject.SetActive(false);
            Title2.gameObject.SetActive(true);
        }
        else
        {            
            // This branch leaves the buy buttons and prices as they already are.
            lblPriceDesc.gameObject.SetActive(false);
            btnVipDailyReward.gameObject.SetActive(false);
            btnVipDailyRewardFinish.gameObject.SetActive(false);            
            Title1.gameObject.SetActive(true);
            Title2.gameObject.SetActive(false);
        }
    }

    public override Transform Show(GiftData _giftData, System.Action _sucessCallback = null, System.Action _closeCallback = null)
    {
        Transform trans = base.Show(_giftData, _sucessCallback, _closeCallback);
        RefreshData();
        return trans;
    }

    protected override void GetGiftSuccess(GiftData _giftData)
    {
        CollectInfoManager.Finish_GiftIAP(new string[] { _giftData.TalkingDataID });
        int time = 5;
        // After logging the completed purchase, grants the VIP item with time 5 and count 1.
        Util.GetItem(Item_Type.VIP, time, 1, true, HudType.None, true);
        RefreshUI(_giftData);
    }
    #endregion

    #region vip
    public void GetVipDailyReward()
    {
        AudioManager.PlaySound(AudioManager.GainGemsFilePath);
        Util.GetItem(Item_Type.Gem, 0, _dailyRewardGem, true, HudType.None, true);


        // RefreshData compares against this saved server date, so the claim button stays hidden
        // until the date changes.
        GameRunningData.SaveData(Pref_Key.VipRewardReceiveDate.ToString(), Util.ToDateString(ServerTime.Instance.GetTime().Date));
        btnVipDailyReward.gameObject.SetActive(false);
        btnVipDailyRewardFinish.gameObject.SetActive(true);

        // Tells listeners to refresh the top VIP display.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_TOP_VIP.ToString());
    }
    #endregion
}
