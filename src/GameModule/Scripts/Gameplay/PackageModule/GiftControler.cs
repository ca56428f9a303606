/*
 * Chooses which purchasable gift packs from DataManager.GiftDatas to offer and opens the HUD
 * window for them. List builders scan every gift record and prefer gifts whose hero or weapon the
 * player does not own yet, according to Util.IsHaveHero and Util.IsHaveWeapon, falling back to the
 * whole category. Other methods pick fixed gift ids, coin flips, or a weighted roll over
 * GiftPopData for the current level's zone. Every window goes through ShowGiftDialog, which maps
 * the gift Id to a HudType and forwards the success and close callbacks to Gift.Show. Purchase
 * state is read from GameRunningData. The only state the class holds is its lazily created
 * singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftControler
{
    public GiftControler()
    {
    }

    /// <summary>
    /// Backing field for Instance. The getter creates a controller on first use and again after the
    /// setter stores null.
    /// </summary>
    static GiftControler m_pIns = null;
    public static GiftControler Instance
    {
        set
        {
            m_pIns = value;
        }
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new GiftControler();
            }

            return m_pIns;
        }
    }
	
    /// <summary>
    /// Returns gifts of type Opportunity.Hero, limited to heroType unless it is -1. If any of them
    /// grant a hero the player lacks, only those are returned; otherwise all of them are. Example:
    /// three matching gifts with one unowned hero gives a list of one. No matches gives an empty
    /// list.
    /// </summary>
    public List<GiftData> GetHeroGift(int heroType = -1)
    {
        List<GiftData> allHeroGiftData = new List<GiftData>();
        List<GiftData> notHaveGiftData = new List<GiftData>();

        foreach (GiftData gift in DataManager.GiftDatas.Objects)
        {
            if (gift.Type == (int)Opportunity.Hero)
            {
                int heroId = gift.Gift1ExtraData;
                HeroData heroData = DataManager.GetBaseHeroData(heroId);

                // heroData is dereferenced only when a type filter is given.
                if (heroType != -1 && heroData.Type != heroType)
                {
                    continue;
                }

                if (!Util.IsHaveHero(heroId))
                {
                    notHaveGiftData.Add(gift);
                }

                allHeroGiftData.Add(gift);
            }
        }

        if (notHaveGiftData.Count > 0)
            return notHaveGiftData;
        return allHeroGiftData;
    }

    /// <summary>
    /// Collects weapon offers: UnLock gifts for unowned weapons, plus Strengthen gifts whose weapon
    /// is unowned. The Lucky gift is appended while unbought. As a result, the all-Strengthen
    /// fallback is returned only once Lucky is bought and no weapon offer is left.
    /// </summary>
    public List<GiftData> GetWeaponGift()
    {
        List<GiftData> allWeaponGiftData = new List<GiftData>();
        List<GiftData> notHaveGiftData = new List<GiftData>();

        foreach (GiftData gift in DataManager.GiftDatas.Objects)
        {
            if (gift.Type == (int)Opportunity.UnLock && gift.Gift1Type == (int)ItemType.Weapon && !Util.IsHaveWeapon(gift.Gift1ExtraData))
            {
                notHaveGiftData.Add(gift);
            }

            if (gift.Type == (int)Opportunity.Strengthen)
            {
                allWeaponGiftData.Add(gift);

                // A Strengthen gift can end up in both lists.
                if (gift.Gift1Type == (int)ItemType.Weapon && !Util.IsHaveWeapon(gift.Gift1ExtraData))
                {
                    notHaveGiftData.Add(gift);
                }
            }
        }

        if (!GameRunningData.Instance.LuckyGiftIsBuy)
        {
            GiftData lucky = DataManager.GiftDatas.GetObject((int)Gifting.Lucky);
            notHaveGiftData.Add(lucky);
        }

        if (notHaveGiftData.Count > 0)
            return notHaveGiftData;
        return allWeaponGiftData;
    }

    /// <summary>
    /// Same filter as GetHeroGift but with no fallback, so the result holds only unowned heroes and
    /// may be empty.
    /// </summary>
    public List<GiftData> ShowHeroNotBuy(int heroType = -1)
    {
        List<GiftData> allHeroGiftData = new List<GiftData>();

        foreach (GiftData gift in DataManager.GiftDatas.Objects)
        {
            if (gift.Type == (int)Opportunity.Hero)
            {
                int heroId = gift.Gift1ExtraData;
                HeroData heroData = DataManager.GetBaseHeroData(heroId);

                if (heroType != -1 && heroData.Type != heroType)
                {
                    continue;
                }

                if (!Util.IsHaveHero(heroId))
                {
                    allHeroGiftData.Add(gift);
                }
            }
        }

        return allHeroGiftData;
    }

    /// <summary>
    /// Returns the Lucky gift while it is unbought. Once it is bought, a not-enough-gold tip opens
    /// and null is returned, and ShowGiftDialog then ignores the null even when show is true.
    /// </summary>
    public GiftData GetXinShouTeHui(bool show = false, Action _sucessCallback = null, Action _closeCallback = null)
    {
        GiftData gift = null;

        if (!GameRunningData.Instance.LuckyGiftIsBuy)
        {
            gift = DataManager.GiftDatas.GetObject((int)Gifting.Lucky);
        }
        else
        {
            SimpleDialog sd = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None).BaseWin as SimpleDialog;
            sd.ShowTips(GlobalText.Not_Enough_Gold);
        }

        if (show)
             ShowGiftDialog(gift, _sucessCallback, _closeCallback);
        return gift;
    }

    public GiftData ShowHeroGift(int heroType = -1, Action _sucessCallback = null, Action _closeCallback = null)
    {
        GiftData gift = null;
        // Only TYPE_HERO maps to Jianshi; every other value, including the default -1, falls to
        // gift id 12.
        if (heroType == HeroData.TYPE_HERO)
        {
            gift = DataManager.GiftDatas.GetObject((int)Gifting.Jianshi);
        }
        else
        {
            gift = DataManager.GiftDatas.GetObject(12);
        }
        ShowGiftDialog(gift, _sucessCallback, _closeCallback);

        return gift; 
    }

    public GiftData ShowWeaponGift(Action _sucessCallback = null, Action _closeCallback = null)
    {
        GiftData gift = null;
        // Random.value is uniform in [0, 1], so each of the two gifts is chosen about half the
        // time.
        float p = UnityEngine.Random.value;
        if (p < 0.5f)
             gift = DataManager.GiftDatas.GetObject(9);
        else
             gift = DataManager.GiftDatas.GetObject((int)Gifting.Wuqi);

        ShowGiftDialog(gift, _sucessCallback, _closeCallback);

        return gift;

    }

    /// <summary>
    /// Picks a gift without opening a window. A hero counts as unowned only when the gift's
    /// Gift1Type is also ItemType.Hero.
    /// </summary>
    public GiftData ShowAllGift()
    {
        GiftData gift = null;
        List<GiftData> heroGiftDatas = new List<GiftData>();
        List<GiftData> strengthenGiftDatas = new List<GiftData>();
        List<GiftData> weaponNotHaveGiftDatas = new List<GiftData>();
        List<GiftData> heroNotHaveGiftDatas = new List<GiftData>();
      
        foreach (GiftData g in DataManager.GiftDatas.Objects)
        {
            if (g.Type == (int)Opportunity.UnLock && g.Gift1Type == (int)ItemType.Weapon && !Util.IsHaveWeapon(g.Gift1ExtraData))
            {
                weaponNotHaveGiftDatas.Add(g);
            }
            if (g.Type == (int)Opportunity.Strengthen)
            {
                strengthenGiftDatas.Add(g);
                if (g.Gift1Type == (int)ItemType.Weapon && !Util.IsHaveWeapon(g.Gift1ExtraData))
                {
                    weaponNotHaveGiftDatas.Add(g);
                }
            }
			else if (g.Type == (int)Opportunity.Hero)
			{
				heroGiftDatas.Add(g);
                if (g.Gift1Type == (int)ItemType.Hero && !Util.IsHaveHero(g.Gift1ExtraData))
                {
                    heroNotHaveGiftDatas.Add(g);
                }
			}
        }

        if (heroNotHaveGiftDatas.Count > 0 && weaponNotHaveGiftDatas.Count > 0)
        {
            // With both kinds available it is a coin flip, except that weapons are always chosen
            // while the UI guide flag is set.
            if (UnityEngine.Random.value < 0.5f || (GameUIControler.m_pIns != null && GameUIControler.m_pIns.guideFlag))
                gift = weaponNotHaveGiftDatas[UnityEngine.Random.Range(0, weaponNotHaveGiftDatas.Count)];
            else
                gift = heroNotHaveGiftDatas[UnityEngine.Random.Range(0, heroNotHaveGiftDatas.Count)];
        }
        else if (heroNotHaveGiftDatas.Count > 0 && weaponNotHaveGiftDatas.Count == 0)
        {
            gift = heroNotHaveGiftDatas[UnityEngine.Random.Range(0, heroNotHaveGiftDatas.Count)];
        }
        else if (heroNotHaveGiftDatas.Count == 0 && weaponNotHaveGiftDatas.Count > 0)
        {
            gift = weaponNotHaveGiftDatas[UnityEngine.Random.Range(0, weaponNotHaveGiftDatas.Count)];
        }
        else
        {
            // With nothing unowned, it flips between any hero gift and any Strengthen gift. The
            // integer Random.Range excludes its maximum, so the index stays inside a non-empty
            // list.
            if(UnityEngine.Random.value < 0.5f)
                gift = heroGiftDatas[UnityEngine.Random.Range(0, heroGiftDatas.Count)];
            else
                gift = strengthenGiftDatas[UnityEngine.Random.Range(0, strengthenGiftDatas.Count)];
        }

        return gift;
    }

    public void ShowGiftDialogByID(int giftId, Action _sucessCallback = null, Action _closeCallback = null)
    {
        ShowGiftDialog(DataManager.GiftDatas.GetObject(giftId), _sucessCallback, _closeCallback);
    }

    /// <summary>
    /// Dispatches on gift Id to a dedicated window, with ExpH and ExpL sharing one. Any other Id
    /// opens nothing and never invokes the callbacks.
    /// </summary>
    public void ShowGiftDialog(GiftData giftData, Action _sucessCallback = null, Action _closeCallback = null)
    {
        if (giftData==null)
            return;

        if (giftData.Id == (int)Gifting.Lucky)
        {
            Gift gf = HudManager.Instance.OpenHud(HudType.GiftFirst, false, HudType.None).BaseWin as Gift;
            gf.Show(giftData, _sucessCallback, _closeCallback);
        }
        else if (giftData.Id == (int)Gifting.ShouChong)
        {
            Gift gf = HudManager.Instance.OpenHud(HudType.GiftShouChong, false, HudType.None).BaseWin as Gift;
            gf.Show(giftData, _sucessCallback, _closeCallback);
        }
        else if (giftData.Id == (int)Gifting.Wuqi)
        {
            Gift gf = HudManager.Instance.OpenHud(HudType.GiftWeapon, false, HudType.None).BaseWin as Gift;
            gf.Show(giftData, _sucessCallback, _closeCallback);
        }
        else if (giftData.Id == (int)Gifting.Jianshi)
        {
            Gift gf = HudManager.Instance.OpenHud(HudType.GiftJueSe, false, HudType.None).BaseWin as Gift;
            gf.Show(giftData, _sucessCallback, _closeCallback);
        }
        else if (giftData.Id == (int)Gifting.ExpH || giftData.Id == (int)Gifting.ExpL)
        {
            Gift gf = HudManager.Instance.OpenHud(HudType.GiftExp, false, HudType.None).BaseWin as Gift;
            gf.Show(giftData, _sucessCallback, _closeCallback);
        }
        else if (giftData.Id == (int)Gifting.Banjia)
        {
            Gift gf = HudManager.Instance.OpenHud(HudType.GiftBanJia, false, HudType.None).BaseWin as Gift;
            gf.Show(giftData, _sucessCallback, _closeCallback);
        }
        else if (giftData.Id == (int)Gifting.Zunxiang)
        {
            Gift gf = HudManager.Instance.OpenHud(HudType.GiftZunXiang, false, HudType.None).BaseWin as Gift;
            gf.Show(giftData, _sucessCallback, _closeCallback);
        }
    }

    //开始游戏弹出礼包
    public bool ShowGiftWhenOpen()
    {

        // ShouChong is the default. Only when its weapon is already owned is it replaced by a
        // weighted pick among GiftPopData of type Ornament.Shop in the current level's zone.
        // Example: weights 1 and 3 give a total of 4, and a roll of 2.5 lands in the second
        // entry's span from 1 to 4. If the roll equals the total, no entry matches and ShouChong
        // stays.
        int giftId = (int)Gifting.ShouChong;
        if (Util.IsHaveWeapon(DataManager.GiftDatas.GetObject(giftId).Gift1ExtraData))
        {
            float weaponTotal = 0;
            List<GiftPopData> giftPops = new List<GiftPopData>();
            LevelData ldata = DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel);
            // Without level data nothing is shown and false is returned. Every other path returns
            // true, even when the gift id is not found.
            if (ldata == null)
                return false;
            int zoneId = ldata.ZoneId;

            foreach (GiftPopData gp in DataManager.GiftPopDatas.Objects)
            {
                if (gp.Type == (int)Ornament.Shop && zoneId == gp.LevelZone)
                {
                    giftPops.Add(gp);
                    weaponTotal += gp.Probability;
                }
            }

            float weaponRand = UnityEngine.Random.value * weaponTotal;
            float weaponTemp = 0;
            for (int i = 0; i < giftPops.Count; ++i)
            {
                GiftPopData temp = giftPops[i];
                weaponTemp += temp.Probability;
                if (weaponRand < weaponTemp)
                {
                    giftId = temp.GiftID;
                    break;
                }
            }
        }

        GiftData giftData = DataManager.GiftDatas.GetObject(giftId);
        if (giftData != null)
        {
            // On levels 3, 5 and 8 the chosen gift is passed as the success callback of the
            // BuildingAd dialog, so it is shown and logged only if that callback runs.
            if(GameRunningData.Instance.CurrLevel == 3 || GameRunningData.Instance.CurrLevel == 5|| GameRunningData.Instance.CurrLevel == 8)
            {
                ShowGiftDialog(DataManager.GiftDatas.GetObject((int)Gifting.BuildingAd), () =>
                {
                    ShowGiftDialog(giftData, null, null);
                    // Reports the popup to CollectInfoManager using the gift's TalkingDataID.
                    CollectInfoManager.PopupGift(giftData.TalkingDataID);
                } );
            }
            else
            {
                ShowGiftDialog(giftData, null, null);
                CollectInfoManager.PopupGift(giftData.TalkingDataID);
            }
            
        }
        return true;
    }

    //开始游戏弹出武器礼包
    public bool ShowWeaponGiftWhenOpen()
    {
        // Same selection as ShowGiftWhenOpen, but it filters on OrnamentEquip.Shop and shows the
        // gift directly, without the BuildingAd step.
        int giftId = (int)Gifting.ShouChong;
        if (Util.IsHaveWeapon(DataManager.GiftDatas.GetObject(giftId).Gift1ExtraData))
        {
            float weaponTotal = 0;
            List<GiftPopData> giftPops = new List<GiftPopData>();
            LevelData ldata = DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel);
            if (ldata == null)
                return false;
            int zoneId = ldata.ZoneId;

            foreach (GiftPopData gp in DataManager.GiftPopDatas.Objects)
            {
                if (gp.Type == (int)OrnamentEquip.Shop && zoneId == gp.LevelZone)
                {
                    giftPops.Add(gp);
                    weaponTotal += gp.Probability;
                }
            }

            float weaponRand = UnityEngine.Random.value * weaponTotal;
            float weaponTemp = 0;
            for (int i = 0; i < giftPops.Count; ++i)
            {
                GiftPopData temp = giftPops[i];
                weaponTemp += temp.Probability;
                if (weaponRand < weaponTemp)
                {
                    giftId = temp.GiftID;
                    break;
                }
            }
        }

        GiftData giftData = DataManager.GiftDatas.GetObject(giftId);
        if (giftData != null)
        {
            ShowGiftDialog(giftData, null, null);
            CollectInfoManager.PopupGift(giftData.TalkingDataID);
        }
        return true;
    }

    //开始游戏弹出经验礼包
    public void ShowExpGift()
    {
        int giftId = (int)Gifting.ExpH;
        int giftIdH = (int)Gifting.ExpH;
        int giftIdL = (int)Gifting.ExpH;

        // Player level is read from saved data, defaulting to 1 when nothing is stored.
        int level = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        if(level>24)
        {
            giftIdH = (int)Gifting.ExpH;
            giftIdL = (int)Gifting.ExpH;
        }

        float r = UnityEngine.Random.value;

        if (r < 0.8f)
            giftId = giftIdH;
        else
            giftId = giftIdL;

        GiftData giftData = DataManager.GiftDatas.GetObject(giftId);
        ShowGiftDialog(giftData, null, null);
        CollectInfoManager.PopupGift(giftData.TalkingDataID);
    }

    //复活弹出礼包
    public void ShowFuHuoGift(Action _sucessCallback = null, Action _closeCallback = null)
    {
        // In boss levels, once heroDieTime exceeds 3, no gift is offered and the resurrection
        // purchase is reported as failed straight away.
        if (BattleScene.Instance.levelData.Type == BattleScene.LEVEL_TYPE_BOSS && BattleScene.Instance.heroDieTime > 3)
        {
            BattleScene.Instance.CallbackBuyRseurrectionFailed(null);
            return;
        }

        GiftData giftData = DataManager.GiftDatas.GetObject((int)Gifting.Fuhuo);

        // Endless levels always use their own window with the Fuhuo gift, whatever the platform or
        // purchase state.
        if (BattleScene.Instance.levelData.Type == LevelData.TYPE_ENDLESS)
        {
            FuHuoGiftEndless fhge = HudManager.Instance.OpenHud(HudType.GiftFuHuoEndless, false, HudType.None).BaseWin as FuHuoGiftEndless;
            fhge.Show(giftData, _sucessCallback, _closeCallback);
            return;
        }

        // On iOS, FuhuoFirst is offered until FuHuoGiftIsBuy is set, then Fuhuo. Other platforms
        // follow the same first and repeat rule, except that boss levels always get Fuhuo.
        if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS)
        {
            if (GameRunningData.Instance.FuHuoGiftIsBuy)
            {
                giftData = DataManager.GiftDatas.GetObject((int)Gifting.Fuhuo);
                FuHuoGift fhg = HudManager.Instance.OpenHud(HudType.GiftFuHuo, false, HudType.None).BaseWin as FuHuoGift;
                fhg.Show(giftData, _sucessCallback, _closeCallback);
            }
            else
            {
                giftData = DataManager.GiftDatas.GetObject((int)Gifting.FuhuoFirst);
                FuHuoGift fhg = HudManager.Instance.OpenHud(HudType.GiftFuHuoFirst, false, HudType.None).BaseWin as FuHuoGift;
                fhg.Show(giftData, _sucessCallback, _closeCallback);
            }
        }
        else
        {
            giftData = DataManager.GiftDatas.GetObject((int)Gifting.Fuhuo900);

            if (BattleScene.Instance.levelData.Type == BattleScene.LEVEL_TYPE_BOSS)
            {
                giftData = DataManager.GiftDatas.GetObject((int)Gifting.Fuhuo);
                FuHuoGift fhgb = HudManager.Instance.OpenHud(HudType.GiftFuHuo, false, HudType.None).BaseWin as FuHuoGift;
                fhgb.Show(giftData, _sucessCallback, _closeCallback);
                return;
            }

            if (GameRunningData.Instance.FuHuoGiftIsBuy)
            {
                giftData = DataManager.GiftDatas.GetObject((int)Gifting.Fuhuo);
                FuHuoGift fhg = HudManager.Instance.OpenHud(HudType.GiftFuHuo, false, HudType.None).BaseWin as FuHuoGift;
                fhg.Show(giftData, _sucessCallback, _closeCallback);
            }
            else
            {
                giftData = DataManager.GiftDatas.GetObject((int)Gifting.FuhuoFirst);
                FuHuoGift fhg = HudManager.Instance.OpenHud(HudType.GiftFuHuoFirst, false, HudType.None).BaseWin as FuHuoGift;
                fhg.Show(giftData, _sucessCallback, _closeCallback);
            }
        }
    }

    //金币不足弹出武器礼包
    public void ShowWUQIGift(Action _sucessCallback = null, Action _closeCallback = null)
    {
        // Offers a random Strengthen gift whose weapon is not owned. When there is none, nothing
        // opens and neither callback runs.
        List<GiftData> giftList = new List<GiftData>();
        foreach (GiftData gift in DataManager.GiftDatas.Objects)
        {
            if (gift.Type == (int)Opportunity.Strengthen)
            {
                if (!Util.IsHaveWeapon(gift.Gift1ExtraData))
                {
                    giftList.Add(gift);
                }
            }
        }

        if (giftList.Count > 0)
            ShowGiftDialog(giftList[UnityEngine.Random.Range(0, giftList.Count)], _sucessCallback, _closeCallback);
    }

    /// <summary>
    /// Builds a priority list and shows its first entry. The order is Lucky (when unbought and
    /// needGold is at most 6000), then ShouChong and Banjia (each when unbought), then Zunxiang
    /// whenever it exists. Example: needGold 8000, Lucky unbought, ShouChong bought and Banjia
    /// unbought shows Banjia.
    /// </summary>
    public void GetGiftTip(int needGold, Action _sucessCallback = null, Action _closeCallback = null)
    {
        List<GiftData> giftList = new List<GiftData>();
        foreach (GiftData gift in DataManager.GiftDatas.Objects)
        {
            if (gift.Id == (int)Gifting.Lucky && !GameRunningData.Instance.LuckyGiftIsBuy && needGold <= 6000)
            {
                giftList.Add(gift);
                break;
            }
        }

        // Each loop stops at its first matching record, so each gift is added at most once.
        foreach (GiftData gift in DataManager.GiftDatas.Objects)
        {
            if (gift.Id == (int)Gifting.ShouChong && !GameRunningData.Instance.ShouChongGiftIsBuy)
            {
	                giftList.Add(gift);
	                break;
            }
        }
	
		foreach (GiftData gift in DataManager.GiftDatas.Objects)
        {
            if (gift.Id == (int)Gifting.Banjia && !GameRunningData.Instance.BanjiaGiftIsBuy)
            {
	                giftList.Add(gift);
	                break;
            }
        }
		
		foreach (GiftData gift in DataManager.GiftDatas.Objects)
        {
            if (gift.Id == (int)Gifting.Zunxiang)
            {
                giftList.Add(gift);
                break;
	        }
		}

        GiftData giftData = giftList[0];

        if (giftData == null)
        {
            SimpleDialog sd = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None).BaseWin as SimpleDialog;
            sd.ShowTips(GlobalText.Not_Enough_Gold);

            return;
        }
      
        ShowGiftDialog(giftData, _sucessCallback, _closeCallback);
    }
}
