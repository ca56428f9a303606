/*
 * Base window for gift offers. Show stores the gift and its callbacks, pauses battle time and
 * lifts the panel above an open dialog. It then picks the A or B variant of the price, close and
 * buy children from HXController flags, and wires each buy button either to an in-app purchase or
 * to a gem payment. Both payment paths end the same way: clear closeCallback, close the window,
 * grant rewards through GetGiftSuccess and fire the success callback once. CloseOwn undoes the
 * pause and runs the close callback at most once.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class Gift : BaseWin
{
    /// <summary>
    /// Set by Show and read later by the click handlers and the purchase callbacks.
    /// </summary>
    public GiftData _giftData;
    /// <summary>
    /// Reset on each Show. It is non-null only when the gift has a positive BuyID, and that choice
    /// decides between the in-app and gem button paths.
    /// </summary>
    public BuyData buydata;
    /// <summary>
    /// CloseOwn invokes this once. The success paths null it first, so a close caused by a purchase
    /// does not also report a plain close.
    /// </summary>
    protected System.Action closeCallback;
    protected System.Action sucessCallback;
    protected System.Action buyCallback;
    /// <summary>
    /// Time scale saved by InitUI before pausing, and restored by CloseOwn.
    /// </summary>
    public float beforeTime;
    /// <summary>
    /// In these four fields, the first letter after Pos picks the button variant. The second letter
    /// is A when the CloseBtnPos flag is active and B when it is not.
    /// </summary>
    public Vector3 CloseBtnPosAA;
    public Vector3 CloseBtnPosAB;
    public Vector3 CloseBtnPosBA;
    public Vector3 CloseBtnPosBB;
    /// <summary>
    /// When false, Show skips the pause, the depth change and the sound, and CloseOwn skips
    /// restoring time and base.CloseOwn.
    /// </summary>
    public bool dialogFlag = true;
    #region show
    /// <summary>
    /// Time is only paused inside a battle scene, so outside battle beforeTime keeps its previous
    /// value and CloseOwn does not touch time either.
    /// </summary>
    private void InitUI()
    {
        if (BattleScene.Instance != null)
        {
            beforeTime = TimeManager.GetTimeScale();
            TimeManager.SetTimeScale(0f);
        }
        // With a dialog panel open, the shared depth gets a floor of 600 and is then incremented,
        // so successive popups stack above it. Example: 300 becomes 600 and then 601; 650 becomes
        // 651.
        if (HudManager.Instance.GetOpenHud(HudType.PanelDialog) != null)
        {
            if (DialogUIControl.currMaxDepth < 600)
            {
                DialogUIControl.currMaxDepth = 600;
            }
            DialogUIControl.currMaxDepth++;
            HudBase.Level = DialogUIControl.currMaxDepth;
            HudBase.GetComponent<UIPanel>().depth = DialogUIControl.currMaxDepth;
            HudBase.GetComponent<UIPanel>().sortingOrder = DialogUIControl.currMaxDepth;
            HudBase.GetComponent<UIPanel>().sortingLayerName = "DialogUI";
        }
    }
    /// <summary>
    /// Callers must pass a gift, because its fields are read immediately by ShowGirlTip.
    /// </summary>
    public virtual Transform Show(GiftData _giftData = null, System.Action _sucessCallback = null, System.Action _closeCallback = null)
    {
        this._giftData = _giftData;
        ShowGirlTip();
        if (dialogFlag)
        {
            InitUI();
            AudioManager.PlaySound(AudioManager.Switch1FilePath);
        }
        // Clearing the package stops one from an earlier Show being reused for a gift without a
        // BuyID.
        buydata = null;
        buyCallback = null;

        sucessCallback = _sucessCallback;
        closeCallback = _closeCallback;
    
        if (_giftData.BuyID > 0)
        {
            buydata = DataManager.GetBuyDataByID(_giftData.BuyID);
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject go = transform.GetChild(i).gameObject;
            // Exactly one price variant stays visible: Jiage_A when MoneyNumClear is active,
            // Jiage_B otherwise.
            if (go.name.Equals("Jiage_A") || go.name.Equals("Jiage_B"))
            {
                bool isActive = HXController.Instance.CheckFuncIsActive(gameObject.name, HXController.GiftFuncType.MoneyNumClear);                
                if (go.name.Equals("Jiage_A"))
                {
                    go.SetActive(isActive);
                }else{
                    go.SetActive(!isActive);
                }
            }
            else if (go.name.Equals("CloseButton_A") || go.name.Equals("CloseButton_B"))
            {
                // The clear flag picks which close button is visible. The position flag picks
                // between each button's two configured positions.
                bool isClearActive = HXController.Instance.CheckFuncIsActive(gameObject.name, HXController.GiftFuncType.CloseBtnClear);
                bool isPosActive = HXController.Instance.CheckFuncIsActive(gameObject.name, HXController.GiftFuncType.CloseBtnPos);
                if (go.name.Equals("CloseButton_A"))
                {
                    go.SetActive(isClearActive);
                    if (isPosActive)
                    {
                        go.transform.localPosition = CloseBtnPosAA;
                    }else{
                        go.transform.localPosition = CloseBtnPosAB;
                    }
                }
                else
                {
                    go.SetActive(!isClearActive);
                    if (isPosActive)
                    {
                        go.transform.localPosition = CloseBtnPosBA;
                    }
                    else
                    {
                        go.transform.localPosition = CloseBtnPosBB;
                    }
                }
            }
            else if (go.name.Equals("Ok_A") || go.name.Equals("Ok_B"))
            {
                bool isEffectActive = HXController.Instance.CheckFuncIsActive(gameObject.name, HXController.GiftFuncType.BuyBtnEffect);
                // The finger effect is looked up by child name. It is only borrowed from the pool
                // when absent, and destroyed when the flag is off.
                Transform fingerGo = go.transform.FindChild("Gift_Fnger");
                if (isEffectActive)
                {
                    if (fingerGo == null)
                    {
                        Transform goTrans = PoolManager.Instance.BorrowResource(PoolManager.Gift_FngerFilePath).transform;
                        go.transform.AttachChild(goTrans);                        
                    }
                }else{
                    if (fingerGo != null)
                    {
                        Destroy(fingerGo.gameObject);
                        fingerGo = null;
                    }
                }
                bool isClearBuy = HXController.Instance.CheckFuncIsActive(gameObject.name, HXController.GiftFuncType.ShowBuyClear);
                if (go.name.Equals("Ok_A"))
                {
                    go.SetActive(isClearBuy);
                }else{
                    go.SetActive(!isClearBuy);
                }

                // Handlers are cleared before new ones are added, so reshowing does not leave
                // duplicate purchase triggers.
                List<EventDelegate> onClick = go.GetComponent<UIButton>().onClick;
                onClick.Clear();
                // The in-app path buys the gift's BuyID, and the result arrives in
                // CallbackBuyGiftSuccess or CallbackBuyFailed.
                if (buydata != null)
                {  
                    EventDelegate.Add(onClick, delegate() {
                        CollectInfoManager.Click_GiftIAP(new string[] { _giftData.TalkingDataID });
                        PGIAPManager.sharedInstance.BuyItemTrigger(_giftData.BuyID, CallbackBuyGiftSuccess, CallbackBuyFailed);
                    });
                    
                }
                else
                {
                    // The gem path pays at once when affordable. Otherwise iOS opens the gem shop,
                    // and other platforms show a buy-gems dialog whose callback retries
                    // OnCanBuyGift.
                    EventDelegate.Add(onClick, delegate() {
                        CollectInfoManager.Click_GiftIAP(new string[] { _giftData.TalkingDataID });
                        if (Util.CanBuy(0, _giftData.PriceGem))
                        {
                            OnCanBuyGift(_giftData);
                        }
                        else if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS)
                        {
                            if(GameUIControler.m_pIns != null){
                                GameUIControler.m_pIns.InvokeOpenShopGem();
                            }
                        }
                        else
                        {
                            DialogUIControl.ShowBuyGemsDialog(true, 0, _giftData.PriceGem, delegate()
                            {
                                OnCanBuyGift(_giftData);
                            });
                        }
                    });
                }
            }
        }
        return transform;
    }

    /// <summary>
    /// The girl tip is cleared with an empty string. closeCallback is copied and nulled before the
    /// call, so a close triggered from inside the callback does not run it again.
    /// </summary>
    public override void CloseOwn()
    {
        Broadcast.BroadcastMsg.Instance.Broadcast<string>(MSG_HUD.SHOW_GIRL_TIP.ToString(), string.Empty);

        if (dialogFlag && BattleScene.Instance != null)
        {
            TimeManager.SetTimeScale(beforeTime);
        }
        if (closeCallback != null)
        {
            System.Action tempCallback = closeCallback;
            closeCallback = null;
            tempCallback();
        }
        if (dialogFlag)
        {
            base.CloseOwn();
        }
    }
    #endregion

    #region sure
    /// <summary>
    /// Affordability is checked again here. If the player cannot pay, nothing happens and the popup
    /// stays open. Payment is a negative gem delta of PriceGem.
    /// </summary>
    protected void OnCanBuyGift(GiftData _giftData)
    {
        if (Util.CanBuy(0, _giftData.PriceGem))
        {
            Util.GetGoldAndGem(0, -_giftData.PriceGem);
            if (_giftData.Id == 35)
            {
                GameRunningData.Instance.FreeGiftIsBuy = true;
            }
            closeCallback = null;
            CloseOwn();
            GetGiftSuccess(_giftData);
            
            if (sucessCallback != null)
            {
                sucessCallback();
                sucessCallback = null;
            }

        }
    }

    /// <summary>
    /// Grants the five reward slots, passing extra data only for the first two. It then broadcasts
    /// a refresh and saves the running data.
    /// </summary>
    protected virtual void GetGiftSuccess(GiftData _giftData)
    {
        CollectInfoManager.Finish_GiftIAP(new string[] { _giftData.TalkingDataID });
        Util.GetItem((Item_Type)_giftData.Gift1Type, _giftData.Gift1ExtraData, _giftData.Gift1Amount,true,HudType.None,true);
        Util.GetItem((Item_Type)_giftData.Gift2Type, _giftData.Gift2ExtraData, _giftData.Gift2Amount,true,HudType.None,true);
        Util.GetItem((Item_Type)_giftData.Gift3Type, 0, _giftData.Gift3Amount,true,HudType.None,true);
        Util.GetItem((Item_Type)_giftData.Gift4Type, 0, _giftData.Gift4Amount,true,HudType.None,true);
        Util.GetItem((Item_Type)_giftData.Gift5Type, 0, _giftData.Gift5Amount,true,HudType.None,true);
       
        RefreshUI(_giftData);
        GameRunningData.Save();
    }

    /// <summary>
    /// A few package ids map to fixed gift entries and set their bought flags. Any other id takes
    /// the first gift whose BuyID matches. If nothing matches, the method returns without closing
    /// or granting anything.
    /// </summary>
    protected virtual void CallbackBuyGiftSuccess(BuyData _item)
    {   
        GiftData boughtGift = null;
        if (_item.Id == 12)
        {
            boughtGift = DataManager.GiftDatas.GetObject(1);
            GameRunningData.Instance.LuckyGiftIsBuy = true;
        }
        else if (_item.Id == 10)
        {
            GameRunningData.Instance.FuHuoGiftIsBuy = true;
            boughtGift = DataManager.GiftDatas.GetObject(4);
        }
        else if (_item.Id == 14)
        {
            GameRunningData.Instance.ShouChongGiftIsBuy = true;
            boughtGift = DataManager.GiftDatas.GetObject(5);
        }
        else if (_item.Id == 27)
        {
            GameRunningData.Instance.BanjiaGiftIsBuy = true;
            boughtGift = DataManager.GiftDatas.GetObject(32);
        }
        else if (_item.Id == 23)
        {
            GameRunningData.Instance.GoldWeaponSkinIsBuy = true;
            // Every hero returned for argument 100 is marked as equipping the skin. The fighting
            // HUD is then told to refresh.
            List<HeroData> buyList = HeroControler.Instance.GetAllBuyHeroData(100);
            foreach (HeroData hero in buyList)
            {
                GameRunningData.Instance.GoldWeaponSkinEquip[hero.Id] = true;
            }
            boughtGift = DataManager.GiftDatas.GetObject(29);
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
        }
        else
        {
            foreach (GiftData giftData in DataManager.GiftDatas.Objects)
            {
                if (_item.Id == giftData.BuyID)
                {
                    boughtGift = giftData;
                    break;
                }
            }
        }

        if (boughtGift == null)
        {
            return;
        }

        closeCallback = null;
        CloseOwn();
        GetGiftSuccess(boughtGift);
        if (sucessCallback != null)
        {
            sucessCallback();
            sucessCallback = null;
        }
    }

    /// <summary>
    /// Grants the package's gems and gold. It then runs the pending buyCallback once, or broadcasts
    /// a gift refresh when there is none.
    /// </summary>
    protected void CallbackBuyGoldGemSuccess(BuyData _buyData)
    {
        if (_buyData != null)
        {
            Util.GetItem(Item_Type.Gem, 0, _buyData.Gem,true,HudType.None,true);
            Util.GetItem(Item_Type.Gold, 0, _buyData.Gold,true,HudType.None,true);
        }
        if (buyCallback != null)
        {
            buyCallback();
            buyCallback = null;
        }
        else
        {
            RefreshUI();
        }
        Debug.Log("CallbackBuyGoldGemSuccess:" + _buyData);
    }

    /// <summary>
    /// The popup stays open and a dialog reports the failure, so the player can try the purchase
    /// again.
    /// </summary>
    protected virtual void CallbackBuyFailed(BuyData _item)
    {
        Debug.Log("CallbackBuyFailed:" + _item.ToString());
        DialogUIControl dialog = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
        dialog.ShowBuyFail(GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);
    }

    protected virtual void RefreshUI(GiftData _giftData = null)
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GIFT.ToString());
    }
    #endregion

    /// <summary>
    /// The tip is cleared first, so gifts other than ids 32, 5 and 29 show no tip. Those three ids
    /// each get a sound and text: the first two share one tip, and 29 has its own.
    /// </summary>
    private void ShowGirlTip()
    {
        Broadcast.BroadcastMsg.Instance.Broadcast<string>(MSG_HUD.SHOW_GIRL_TIP.ToString(), string.Empty);

        if (_giftData.Id == 32 || _giftData.Id == 5)
        {
            AudioManager.PlaySound2(AudioManager.GirlTip1025);
            Broadcast.BroadcastMsg.Instance.Broadcast<string>(MSG_HUD.SHOW_GIRL_TIP.ToString(), GlobalText.TipGirlGift1);

        }
        else if (_giftData.Id == 29)
        {
            AudioManager.PlaySound2(AudioManager.GirlTip1024);
            Broadcast.BroadcastMsg.Instance.Broadcast<string>(MSG_HUD.SHOW_GIRL_TIP.ToString(), GlobalText.TipGirlGift2);
        }
    }
}
