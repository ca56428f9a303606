/*
 * Runs the shop window with its gem, gold and gift tabs. On enable it subscribes to group button
 * clicks, triggers the first tab button and may pop the opening gift. Outside the guide it then
 * offers one gift pop-up, picked by whether the Banjia gift was bought and whether HXController
 * reports that gift's feature open. Tab clicks lead either to RefreshUIGrid, which fills a box
 * with pooled items for the shop rows of one type, or to RefreshGiftGrid, which lays out the
 * active gifts in a row. InvokeOpenVip opens the VIP gift window, with a short debounce against
 * repeated presses.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelShopControler : BaseWin
{
    public Transform boxesRoot;

    public Transform gemBox;
    public Transform goldBox;

    

    Vector2 mItemDeltaPos_Gem = new Vector2(195, 0);
    Vector2 mItemDeltaPos_Gold = new Vector2(182, -159);

    public MainButton[]  mainTabBtn;

    int mcol = 1;

    public Transform GiftBox;

    /// <summary>
    /// Gift items are placed left to right, starting at x = -220 and spaced 160 units apart.
    /// </summary>
    int giftStartX = -220;
    int giftGridWidth = 160;
    int mLashWitch = -1;

    /// <summary>
    /// 检查打开时是否弹出礼包
    /// </summary>
    public override void OnEnable()
    {
        MainButton.OnGroupButtonClick += OnButtonClick;
        // Triggering the first tab button fills a grid through OnButtonClick as the shop opens.
        mainTabBtn[0].OnClick();
        ShowGift();

        // Pop-ups are skipped during the guide. If the Banjia gift is not bought, that gift is
        // offered; otherwise the ExpH gift is offered. Each is shown only when HXController
        // reports its feature open.
        if (!GuideUIControler.IsGuideProcess())
        {
            if (!GameRunningData.Instance.BanjiaGiftIsBuy)
            {
                bool flag = HXController.Instance.CheckFuncIsActive(HXController.HxFuncType.GiftBanJia.GetDescription(), HXController.GiftFuncType.IsOpen);
                if (flag)
                {
                    GiftData gift = DataManager.GiftDatas.GetObject((int)Gifting.Banjia);
                    ((HudManager.Instance.OpenHud(HudType.GiftBanJia, false, HudType.None, true).BaseWin) as Gift).Show(gift);
                }
            }
            else
            {
                bool flag = HXController.Instance.CheckFuncIsActive(HXController.HxFuncType.GiftExp.GetDescription(), HXController.GiftFuncType.IsOpen);
                if (flag)
                {
                    GiftData gift = DataManager.GiftDatas.GetObject((int)Gifting.ExpH);
                    ((HudManager.Instance.OpenHud(HudType.GiftExp, false, HudType.None, true).BaseWin) as Gift).Show(gift);
                }
            }
        }
    }

    public override void OnDisable()
    {
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }
    public void RefreshUIGrid(int shopType, Transform boxTrans, Vector2 itemDeltaPos)
    {
        // boxesRoot is given boxTrans's name, so the box for this tab is the one made active.
        boxesRoot.SetChildActive(boxTrans.name);
        List<ShopData> tempShopDatas = new List<ShopData>();
        foreach( ShopData shopData in DataManager.ShopDatas.Objects)
        {
            if (shopData.Type == shopType)
            {
                tempShopDatas.Add(shopData);
            }
        }

        boxTrans.DestroyAllChild();

        int col = 0;
        foreach (ShopData shopData in tempShopDatas)
        {
            
            Transform tempTransform = PoolManager.Instance.BorrowResource(shopData.ItemPrefab).transform;
            boxTrans.AttachChild(tempTransform, true);
            // ItemFixedPos holds comma-separated coordinates; for example, "120,-40" places the
            // item at (120, -40, 0). An empty value places it at the origin.
            if (!string.IsNullOrEmpty(shopData.ItemFixedPos))
            {
                float[] tempFloatArray = Util.GetFloatArrayFromString(shopData.ItemFixedPos, ',');
                tempTransform.localPosition = new Vector3(tempFloatArray[0], tempFloatArray[1], 0);
            }
            else
            {
                tempTransform.localPosition = new Vector3(0, 0, 0);
            }
            tempTransform.GetComponent<ShopBoxItem>().InitData(shopData);
            col++;
        }
    }


    public void RefreshGiftGrid()
    {
        boxesRoot.SetChildActive(GiftBox.name);
        List<GiftData> tempGiftDatas = new List<GiftData>();
        // Only gifts with ShopSellPrefabType above 0 and IsActive equal to 1 are listed. The four
        // one-time gifts checked below are left out once their bought flag is set.
        foreach (GiftData giftData in DataManager.GiftDatas.Objects)
        {
            /**
             * 如果是首充、武器皮肤、豪华初始套餐、超值大礼包已经购买，不显示
             */
            if (giftData.ShopSellPrefabType > 0 && giftData.IsActive == 1)
            {
                if(giftData.Id == GameConst.SHOUCHONGID2 && GameRunningData.Instance.ShouChongGiftIsBuy){
                    continue;
                }
                if(giftData.Id == GameConst.GIFPID29 && GameRunningData.Instance.GoldWeaponSkinIsBuy){
                    continue;
                }
                if(giftData.Id == GameConst.GIFPID1 && GameRunningData.Instance.LuckyGiftIsBuy){
                    continue;
                }
                if(giftData.Id == GameConst.GIFPID32 && GameRunningData.Instance.BanjiaGiftIsBuy){
                    continue;
                }
                tempGiftDatas.Add(giftData);   
            }
        }

        GiftBox.DestroyAllChild();
        int giftCol = 0;
        foreach (GiftData giftData in tempGiftDatas)
        {
            Transform tempTransform = PoolManager.Instance.BorrowResource(PoolManager.BuyBox_Gift).transform;
            tempTransform.GetComponent<ShopGiftItem>().InitData(giftData);
            GiftBox.AttachChild(tempTransform, true);
            // For example, the third gift (giftCol 2) lands at x = -220 + 160 * 2 = 100.
            tempTransform.localPosition = new Vector3(giftStartX + giftGridWidth * giftCol, 0, 0);
            giftCol++;
        }
    }


    public void OnButtonClick(int Group, int which)
    {
        if (Group != (int)MainButton.MainButton_Type.PanelShopControler)
        {
            return;
        }
        // A repeat of the last tab is ignored. Tab 1 shows shop type 1 in gemBox, tab 2 shows type
        // 2 in goldBox, tab 5 shows the gift grid, and any other value does nothing.
        if(mLashWitch == which)
        {
            return;
        }
        switch (which)
        {
            case 1:
                mcol = 6;
                RefreshUIGrid(1, gemBox, mItemDeltaPos_Gem);
                break;
            case 2:
                mcol = 2;
                RefreshUIGrid(2, goldBox, mItemDeltaPos_Gold);
                break;
            case 5:
                RefreshGiftGrid();
                break;
        }
    }

    private void ShowGift()
    {
        // The opening gift is skipped while the guide panel has a current guide step.
        if (HudManager.Instance.GetOpenHud(HudType.PanelGuide) != null && (HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler).currGuide != null)
        {
            return;
        }

        //首开游戏
        if (PGIAPManager.sharedInstance.ShowOpenGift == 1)
        {
            // When ShowOpenGift is 1, gift 10 is shown. If Util.IsHaveHero is true for gift 10's
            // Gift1ExtraData, gift 9 is shown instead. Either way the pop-up is reported to
            // CollectInfoManager.
            GiftData giftData = DataManager.GiftDatas.GetObject(10);
            if (Util.IsHaveHero(giftData.Gift1ExtraData))
            {
                giftData = DataManager.GiftDatas.GetObject(9);
            }
            GiftControler.Instance.ShowGiftDialog(giftData);
            CollectInfoManager.PopupGift(giftData.TalkingDataID);
        }
    }


    public void InvokeOpenVip()
    {
        if (null != GameUIControler.m_pIns)
        {
            // Presses within 0.7 seconds, in real time, of the last HUD button press are ignored.
            // Otherwise the shared timestamp is updated and the press goes through.
            if (Time.realtimeSinceStartup - GameUIControler.m_pIns.hudButtonTime < 0.7f) return;
            GameUIControler.m_pIns.hudButtonTime = Time.realtimeSinceStartup;
        }

        // Gift 30 is shown in the GiftVip window with BuyGiftSuccess as its callback, and that
        // method's body is empty.
        GiftData gift = DataManager.GiftDatas.GetObject(30);
            ((HudManager.Instance.OpenHud(HudType.GiftVip, true, HudType.PanelShop, true).BaseWin) as Gift).Show(gift, BuyGiftSuccess);
    }

    private void BuyGiftSuccess()
    {
    }

}
