/*
 * Drives one shop entry cell. InitData stores the entry data and callbacks, and RefreshUI builds
 * the price and fills children found by name. Click buys through in-app purchase when the entry
 * has buy data, otherwise spends gold and gems if the player can afford them, and otherwise runs
 * the close callback and switches the open shop panel to the tab for the missing currency.
 * GetSuccess grants both gifts, records the first "golds5" purchase, reports gold purchases and
 * redraws. Subclasses override RefreshUI, Click and GetSuccess to add their own display and
 * bookkeeping.
 */
using UnityEngine;
using System;

public class ShopBoxItem : MonoBehaviour
{
    protected ShopData mShopData;
    /// <summary>
    /// Run after a successful purchase; the direct-currency paths clear it after one call, the
    /// in-app path in BuyCallback does not.
    /// </summary>
    public Action mBuyCallback;
    public Action mCloseCallback;
    protected BuyData mBuyData;

    public PriceItem priceItem;

    virtual public void InitData(ShopData shopData, Action buyCallback = null, Action closeCallback = null)
    {
        mBuyCallback = buyCallback;
        mCloseCallback = closeCallback;

        mShopData = shopData;
        RefreshUI();


    }

    virtual public void RefreshUI()
    {
        // After the first "golds5" purchase has been recorded, that entry's second gift is blanked
        // on mShopData so it is neither shown nor granted again.
        if (mShopData.Name.Equals("golds5") && GameRunningData.Instance.First_BuyMaxGold)
        {
            mShopData.Gift2Type = -1;
            mShopData.Gift2Amount = 0;
            mShopData.Gift2Text = string.Empty;
        }

        // The price starts from the data's gold, gem and money values; a BuyID above 0 replaces
        // the money with the buy record's price and sets mBuyData, which sends Click through
        // in-app purchase.
        priceItem = new PriceItem(mShopData.PriceGold, mShopData.PriceGem, mShopData.Pricemoney);
        if (mShopData.BuyID > 0)
        {
            mBuyData = DataManager.GetBuyDataByID(mShopData.BuyID);

            priceItem.Money = mBuyData.Price;
        }

        for (int i = 0; i < this.transform.childCount; i++)
        {
            GameObject _go = this.transform.GetChild(i).gameObject;
            if (_go.name.Equals("Gift1Text"))
            {
                _go.GetComponent<UILabel>().text = mShopData.Gift1Text;
            }
            else if (_go.name.Equals("Gift2Text"))
            {
                // The second gift label is always hidden in this cell.
                _go.SetActive(false);
            }
            else if (_go.name.Equals("Root"))
            {
                // Shows the child of Root whose name equals the entry's name.
                _go.transform.SetChildActive(mShopData.Name);
            }
            else if (_go.name.Equals("Price"))
            {
                PriceIconNew _PriceIcon = _go.GetComponent<PriceIconNew>();
                if (_PriceIcon == null)
                {
                    Debug.LogError("Find no PriceIconNew Script On the ShopBoxItem");
                    continue;
                }

                _go.SetActive(true);
                _PriceIcon.UpdatePrice(priceItem);


            }
        }
    }

    virtual public void Click()
    {
        AudioManager.PlaySound(AudioManager.Switch1FilePath);
        if (mBuyData != null)
        {
            PGIAPManager.sharedInstance.BuyItemTrigger(mBuyData.Id, CallbackBuyGoldGemSuccess, CallbackBuyFailed);
        }
        else if (Util.CanBuy(priceItem.GoldSize, priceItem.GemSize))
        {
            Util.GetGoldAndGem(-priceItem.GoldSize, -priceItem.GemSize);
            GetSuccess();
            if (mBuyCallback != null)
            {
                mBuyCallback();
                mBuyCallback = null;
            }
        }
        else
        {
            if (mCloseCallback != null)
            {
                mCloseCallback();
            }
            // When the player cannot afford the entry, a positive gold price opens shop tab 1 and
            // any other price opens tab 0; this expects the shop panel to be open.
            if (priceItem.GoldSize > 0)
            {
                ((HudManager.Instance.GetOpenHud(HudType.PanelShop).BaseWin as PanelShopControler).mainTabBtn[1]).OnClick();
            }
            else
            {
                ((HudManager.Instance.GetOpenHud(HudType.PanelShop).BaseWin as PanelShopControler).mainTabBtn[0]).OnClick();
            }
        }
    }

    protected void CallbackBuyGoldGemSuccess(BuyData _buyData)
    {
        // Gifts and the paying-user flag are only applied when the purchase manager passes a buy
        // record; the log line runs either way.
        if (_buyData != null)
        {
            GetSuccess();
            BuyCallback();
        }
        Debug.Log("CallbackBuyGoldGemSuccess:" + _buyData);
    }

    protected void OnCanBuyItem()
    {
        // Entries of the WeaponInEndless type are granted without spending gold or gems here.
        if (Util.GetOriginalID(mShopData.Type) == (int)Item_Type.WeaponInEndless)
        {
        }
        else
        {
            Util.GetGoldAndGem(-priceItem.GoldSize, -priceItem.GemSize);
        }

        GetSuccess();
        if (mBuyCallback != null)
        {
            mBuyCallback();
            mBuyCallback = null;
        }
    }

    virtual protected void GetSuccess()
    {
        // Both gifts are granted; after the "golds5" rule the second one has type -1 and amount 0.
        Util.GetItem((Item_Type)mShopData.Gift1Type, mShopData.Gift1ExtraData, mShopData.Gift1Amount);
        Util.GetItem((Item_Type)mShopData.Gift2Type, mShopData.Gift2ExtraData, mShopData.Gift2Amount);

        if (mShopData.Name.Equals("golds5") && !GameRunningData.Instance.First_BuyMaxGold)
        {
            GameRunningData.Instance.First_BuyMaxGold = true;
            GameRunningData.Save();
        }

        // Entries of type 2 are reported to CollectInfoManager by name.
        if (mShopData.Type == 2)
        {
            CollectInfoManager.Shop_BuyGoldSuccess(mShopData.Name);
        }

        // Redrawing after the grant shows changes such as the blanked "golds5" second gift at
        // once.
        RefreshUI();
    }

    void BuyCallback()
    {
        // The paying-user flag is set and saved once; later purchases skip the save.
        if (!GameRunningData.Instance.UniquePayingUser)
        {
            GameRunningData.Instance.UniquePayingUser = true;
            GameRunningData.Save();
        }
        if (mBuyCallback != null)
        {
            mBuyCallback();
        }
    }

    protected void CallbackBuyFailed(BuyData _item)
    {
        Debug.Log("CallbackBuyFailed:" + _item.ToString());
        HUD _hudDialog = HudManager.Instance.OpenHud(HudType.PanelDialog);
        (_hudDialog.BaseWin as DialogUIControl).ShowBuyFail(GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);
    }
}
