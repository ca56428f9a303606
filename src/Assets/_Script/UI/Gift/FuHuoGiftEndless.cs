/*
 * Shows a gift popup whose offer is priced in gems and paid for through an in-app package picked
 * from that gem price. The base Show builds the panel first. This class then rewrites the Text1
 * label with the price figures and rewires the Ok button to buy that package. On a successful
 * purchase the package's gems and gold are granted, and OnCanBuyGift then spends the gift's gem
 * price. On a failed purchase the popup just closes.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class FuHuoGiftEndless : FuHuoGift
{
    #region 继承           
    public FuHuoGiftEndless():base()
	{
	}

    public override Transform Show(GiftData _giftData = null, System.Action _sucessCallback = null, System.Action _closeCallback = null)
    {
        buydata = Util.GetBuyDataByGem(_giftData.PriceGem);
        Transform trans = base.Show(_giftData, _sucessCallback, _closeCallback);
        // base.Show sets buydata to null and reloads it only when BuyID is positive, so the
        // package derived from the gem price is assigned again here.
        buydata = Util.GetBuyDataByGem(_giftData.PriceGem);
        for (int i = 0; i < trans.childCount; i++)
        {
            GameObject go = trans.GetChild(i).gameObject;
            // The label is only rewritten when the configured Text1 holds a {0} placeholder. It
            // then shows the gift's gem price, the package price and the package's gem count.
            if (go.name.Equals("Text1") && _giftData.Text1.Contains("{0}"))
            {
                go.GetComponent<UILabel>().text = string.Format("马上过关了，复活需{0}水晶，是否花费{1}元购买{2}水晶，复活后",_giftData.PriceGem,buydata.Price,buydata.Gem);
            }
            else if (go.name.Equals("Ok"))
            {
                List<EventDelegate> onClick = go.GetComponent<UIButton>().onClick;
                // Clearing first stops repeated Show calls from stacking click handlers on the
                // same button.
                onClick.Clear();
                string title = GlobalText.LijiGouMai;
                string priceText = string.Format(GlobalText.BuyPrice, buydata.Price);

                EventDelegate.Add(onClick, delegate()
                {
                    CollectInfoManager.Click_GiftIAP(new string[] { _giftData.TalkingDataID });
                    // This buys the gem-derived package id, not the gift's BuyID as the base
                    // buttons do.
                    PGIAPManager.sharedInstance.BuyItemTrigger(buydata.Id, CallbackBuyGiftSuccess, CallbackBuyFailed);
                });
                if (go.GetComponent<IOSBuyButton>() != null)
                {
                    go.GetComponent<IOSBuyButton>().Show(priceText, title);
                }
            }
        }
        return trans;
    }
    #endregion

    /// <summary>
    /// The package is looked up again by id. If it is missing, the grant is skipped, but
    /// OnCanBuyGift still runs and only proceeds when the gem price is affordable. Example: a price
    /// of 50 gems and a package of 60 gems gives +60, then -50, then the gift's rewards.
    /// </summary>
    protected override void CallbackBuyGiftSuccess(BuyData _item)
    {
        BuyData boughtData = DataManager.GetBuyDataByID(_item.Id);
        if (boughtData != null)
        {
            Util.GetItem(Item_Type.Gem, 0, boughtData.Gem,true,HudType.None,true);
            Util.GetItem(Item_Type.Gold, 0, boughtData.Gold,true,HudType.None,true);
        }
        OnCanBuyGift(_giftData);
    }

    /// <summary>
    /// Unlike the base class, no failure dialog opens. CloseOwn restores the time scale and runs
    /// the close callback.
    /// </summary>
    protected override void CallbackBuyFailed(BuyData _item)
    {
        CloseOwn();
    }
}
