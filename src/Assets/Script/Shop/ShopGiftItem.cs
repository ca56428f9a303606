/*
 * Shows one gift bundle in the shop and runs its purchase. InitData activates the child of
 * GiftRoot picked by the gift's prefab type, shows a real-money price when a buy record is found,
 * and passes the gift to that child's ShopGiftController. BuyGift takes one of several paths: a
 * store purchase for gifts with a buy record, a direct gem spend when the player can afford it,
 * opening the gem shop on iOS, or elsewhere buying a gem pack whose success handler credits the
 * pack and then runs the stored buyCallback to retry the gem spend. Both success paths end in
 * GetGiftSuccess, which grants the gift's five reward slots.
 */
using UnityEngine;
using System;
using LitJson;

public class ShopGiftItem : MonoBehaviour{

    public Transform GiftRoot;
    public UILabel Price;
    private GiftData _giftData;
    private BuyData _buyData;
    private Transform _shopGift;

    /// <summary>
    /// Holds the deferred gem spend set on the gem-pack path; CallbackBuyGoldGemSuccess runs it
    /// once and clears it, so a later gem-pack success does not repeat the gift purchase.
    /// </summary>
    protected System.Action buyCallback;

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
    public void InitData(GiftData giftData)
    {
        _giftData = giftData;
        // The child name is "ShopGift" plus the prefab type, e.g. type 2 gives "ShopGift2"; the
        // returned transform is used at the end to initialize its controller.
        _shopGift = GiftRoot.SetChildActive("ShopGift" + _giftData.ShopSellPrefabType);
        // A BuyID above zero marks a real-money gift; otherwise _buyData is not looked up and
        // BuyGift takes the gem-priced path.
        if (_giftData.BuyID > 0)
        {
            _buyData = DataManager.GetBuyDataByID(_giftData.BuyID);
            if (_buyData != null)
            {
                Price.text = string.Format(GlobalText.RmbDesc1, _buyData.Price);
            }
        }
        _shopGift.GetComponent<ShopGiftController>().InitData(_giftData);
    }

    void SucessCallback()
    {

    }

    public void BuyGift()
    {
        // Nothing can be bought before InitData has run.
        if (_giftData == null) return;
        if (_buyData != null)
        {
            CollectInfoManager.Click_GiftIAP(_giftData.TalkingDataID);
            PGIAPManager.sharedInstance.BuyItemTrigger(_giftData.BuyID, new EventResultWithPayItem(CallbackBuyGiftSuccess), new EventResultWithPayItem(CallbackBuyFailed));
        }
        else
        {
            CollectInfoManager.Click_GiftIAP(_giftData.TalkingDataID);
            // Affordability is checked here to choose the path and checked again inside
            // OnCanBuyGift.
            if (Util.CanBuy(0, _giftData.PriceGem))
            {
                OnCanBuyGift(_giftData);
            }
            else
            {
                if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS)
                {
                    if (GameUIControler.m_pIns != null)
                        GameUIControler.m_pIns.InvokeOpenShopGem();
                }
                else
                {
                    // The lambda reads the _giftData field when it runs, so it buys whatever gift
                    // this item holds at callback time.
                    this.buyCallback = () =>
                    {
                        OnCanBuyGift(_giftData);
                    };
                    // Picks a gem pack for the gem price; its Id is the store item actually
                    // purchased.
                    BuyData buyData = Util.GetBuyDataByGem(_giftData.PriceGem);
                    PGIAPManager.sharedInstance.BuyItemTrigger(buyData.Id, new EventResultWithPayItem(CallbackBuyGoldGemSuccess), new EventResultWithPayItem(CallbackBuyFailed));
                }
            }
        }
    }

    /// <summary>
    /// Resolves the gift from the returned store item rather than this item's field (the local
    /// _giftData shadows it); certain IDs map to fixed gift records and set one-time purchase
    /// flags.
    /// </summary>
    protected virtual void CallbackBuyGiftSuccess(BuyData _item)
    {
        GiftData _giftData = null;
        if (_item.Id == 12)
        {
            _giftData = DataManager.GiftDatas.GetObject(1);
            GameRunningData.Instance.LuckyGiftIsBuy = true;
        }
        else if (_item.Id == 10)
        {
            GameRunningData.Instance.FuHuoGiftIsBuy = true;
            _giftData = DataManager.GiftDatas.GetObject(4);
        }
        else if (_item.Id == 14)
        {
            GameRunningData.Instance.ShouChongGiftIsBuy = true;
            _giftData = DataManager.GiftDatas.GetObject(5);
        }
        else if (_item.Id == 27)
        {
            GameRunningData.Instance.BanjiaGiftIsBuy = true;
            _giftData = DataManager.GiftDatas.GetObject(32);
        }
        else if (_item.Id == 23)
        {
            GameRunningData.Instance.GoldWeaponSkinIsBuy = true;
            // Every hero returned by GetAllBuyHeroData(100) gets the gold weapon skin marked as
            // equipped.
            foreach (HeroData d in HeroControler.Instance.GetAllBuyHeroData(100))
            {
                GameRunningData.Instance.GoldWeaponSkinEquip[d.Id] = true;
            }
            _giftData = DataManager.GiftDatas.GetObject(29);
            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(string.Format(GlobalText.GiftGoldWeaponSuccess));
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
        }
        else
        {
            // Any other ID takes the first gift whose BuyID matches.
            foreach (GiftData d in DataManager.GiftDatas.Objects)
            {
                if (_item.Id == d.BuyID)
                {
                    _giftData = d;
                    break;
                }
            }
        }
        // An unmatched store item grants nothing and skips the shop refresh.
        if (_giftData == null) return;
        HudBase _shopHud = HudManager.Instance.GetHud(HudType.PanelShop);
        if (_shopHud != null && _shopHud.BaseWin != null)
        {
            (_shopHud.BaseWin as PanelShopControler).RefreshGiftGrid();
        }
        GetGiftSuccess(_giftData);
        SucessCallback();
    }

    /// <summary>
    /// Shared failure handler for both the gift purchase and the gem-pack purchase.
    /// </summary>
    protected virtual void CallbackBuyFailed(BuyData _item)
    {
        Debug.Log("CallbackBuyFailed:" + _item.ToString());
        HudBase _hud = HudManager.Instance.OpenHud(HudType.PanelDialog);
        (_hud.BaseWin as DialogUIControl).ShowBuyFail(GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);
    }

    protected void OnCanBuyGift(GiftData _giftData)
    {
        // Re-checked because this also runs after a gem-pack purchase; if still short, nothing is
        // granted and no message is shown.
        bool b = Util.CanBuy(0, _giftData.PriceGem);
        if (b)
        {
            // A negative gem amount deducts the price before the rewards are granted.
            Util.GetGoldAndGem(0, -_giftData.PriceGem);
            GetGiftSuccess(_giftData);
            SucessCallback();
        }
    }

    protected void CallbackBuyGoldGemSuccess(BuyData _buyData)
    {
        if (_buyData != null)
        {
            // The pack is credited before the deferred purchase runs, so the re-check in
            // OnCanBuyGift sees the new balance.
            Util.GetItem(Item_Type.Gem, 0, _buyData.Gem, true);
            Util.GetItem(Item_Type.Gold, 0, _buyData.Gold, true);
        }
        if (this.buyCallback != null)
        {
            this.buyCallback();
            this.buyCallback = null;
        }
        UnityEngine.Debug.Log("CallbackBuyGoldGemSuccess:" + _buyData);
    }

    /// <summary>
    /// Slots 1 and 2 pass their extra data; slots 3 to 5 always pass 0.
    /// </summary>
    protected virtual void GetGiftSuccess(GiftData _giftData)
    {
        CollectInfoManager.Finish_GiftIAP(_giftData.TalkingDataID);
        Util.GetItem((Item_Type)_giftData.Gift1Type, _giftData.Gift1ExtraData, _giftData.Gift1Amount, true);
        Util.GetItem((Item_Type)_giftData.Gift2Type, _giftData.Gift2ExtraData, _giftData.Gift2Amount, true);
        Util.GetItem((Item_Type)_giftData.Gift3Type, 0, _giftData.Gift3Amount, true);
        Util.GetItem((Item_Type)_giftData.Gift4Type, 0, _giftData.Gift4Amount, true);
        Util.GetItem((Item_Type)_giftData.Gift5Type, 0, _giftData.Gift5Amount, true);
    }
}
