/*
 * Lists the heroes or partners of one character type as a grid of icons, owned ones first, and
 * drives the Team, Buy and Get-hero buttons from whichever icon is selected. InitHeros rebuilds
 * the whole grid and then re-clicks the remembered selection. The click comes back through the
 * SELECTED_HERO_IN_PANELHERO broadcast to OnHeroSelected, which stores the selection and sets the
 * buttons. Buy-success and team-position broadcasts, and a gift bought through the Buy button, all
 * rebuild the grid with the stored type. Each rebuild may also pop up a one-time gift offer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
using Random = UnityEngine.Random;

/// <summary>
/// Icon order in heroIconList matches the index handed to each icon, so currId can be used as a
/// list position.
/// </summary>
public class PanelHeroSelControler : BaseWin
{
    public Transform heroUIGrid;
    public static bool initHeroFlag = false;
    public List<HeroData> heroDatas_own;
    public List<HeroData> heroDatas_notOwn;
    public List<HeroIconScript> heroIconList;
    public int currId;
    public Transform BtnTeam;
    public Transform BtnBuy;
    public Transform BtnOpenGetHero;

    /// <summary>
    /// Set only by InitHeros; every later rebuild reuses it, so InitHeros must run once before any
    /// refresh broadcast arrives.
    /// </summary>
    int mCharacterType;

    /// <summary>
    /// Survives rebuilds, so a refresh keeps the same hero highlighted.
    /// </summary>
    HeroData _heroDataSelected;
    /// <summary>
    /// Listeners are added here and released in OnDisable with the same handlers, so a hidden panel
    /// never rebuilds itself.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_BUY_SUCCESS.ToString(), RefreshAllHero);
        BroadcastMsg.Instance.AddListener<HeroData>(MSG_HUD.SELECTED_HERO_IN_PANELHERO.ToString(), OnHeroSelected);
        // The same rebuild is reached through two overloads, one matching the int-carrying buy
        // message and one matching the parameterless team message.
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TEAM_POS.ToString(), RefreshAllHero);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_BUY_SUCCESS.ToString(), RefreshAllHero);
        BroadcastMsg.Instance.ReleaseListener<HeroData>(MSG_HUD.SELECTED_HERO_IN_PANELHERO.ToString(), OnHeroSelected);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TEAM_POS.ToString(), RefreshAllHero);
    }

    /// <summary>
    /// Splits the heroes by ownership, recreates the grid, and re-selects one icon so the buttons
    /// reflect the current data.
    /// </summary>
    public void InitHeros(int heroType)
    {
        mCharacterType = heroType;
        if (mCharacterType == HeroData.TYPE_TEAMMATE)
            GameUIControler.SetTitle(GlobalText.Partner);
        else if (mCharacterType == HeroData.TYPE_HERO)
            GameUIControler.SetTitle(GlobalText.Hero);

        heroIconList = new List<HeroIconScript>();
        heroDatas_own = new List<HeroData>();
        heroDatas_notOwn = new List<HeroData>();
        var herosShouldShow = HeroControler.Instance.GetAllHeroDataShouldShow(heroType);
        for (int i = 0; i < herosShouldShow.Count; i++)
        {
            var heroData = herosShouldShow[i];
			// Ownership is checked on the original ID, so a hero is sorted by its base entry.
			var mechId = Util.GetOriginalID(heroData.Id);

            if (Util.IsHaveHero(mechId))
                heroDatas_own.Add(heroData);
            else
                heroDatas_notOwn.Add(heroData);
        }

        // Old icons are removed first, or each refresh would stack another copy of the list.
        heroUIGrid.DestroyAllChild();

        // The counter continues across both loops. For example, 3 owned and 2 unowned heroes get
        // indices 0–4.
        int index = 0;
        for (int i = 0; i < heroDatas_own.Count; i++)
        {
            HeroData heroData = heroDatas_own[i];
			var item = PoolManager.Instance.BorrowResource(PoolManager.HeroIconScrollViewFilePath).transform;
			item.name = heroData.Id.ToString();
            heroUIGrid.AttachChild(item, true);
            HeroIconScript heroIconScript = item.GetComponent<HeroIconScript>();
            heroIconList.Add(heroIconScript);

            heroIconScript.InitData(index, heroData);
            index++;
        }

       // Unowned heroes are only listed when the current HUD is the hero panel.
       if (heroDatas_notOwn.Count > 0 && HudBase.HudType == HudType.PanelHero)
        {
            for (int i = 0; i < heroDatas_notOwn.Count; i++)
            {
                HeroData heroData = heroDatas_notOwn[i];
				var item = PoolManager.Instance.BorrowResource(PoolManager.HeroIconScrollViewFilePath).transform;
				item.name = heroData.Id.ToString();
                heroUIGrid.AttachChild(item, true);
                HeroIconScript heroIconScript = item.GetComponent<HeroIconScript>();
                heroIconList.Add(heroIconScript);

                heroIconScript.InitData(index, heroData);
                index++;
            }
        }

        // With no earlier choice, the first child is clicked, which needs at least one icon in the
        // grid. Otherwise the icon with the same Id is clicked, and if none matches, nothing is
        // selected.
        if (_heroDataSelected == null)
        {
            heroUIGrid.GetChild(0).GetComponent<HeroIconScript>().OnClick();
        }
        else
        {


            foreach (Transform heroIcon in heroUIGrid)
            {
                HeroIconScript script = heroIcon.GetComponent<HeroIconScript>();
                if (script.mCharacterData.Id == _heroDataSelected.Id)
                {
                    script.OnClick();
                    break;
                }
            }
        }


        ShowGift();
    }

    /// <summary>
    /// Re-initialises only the icon at currId, leaving the rest of the grid untouched.
    /// </summary>
    public void RefreshHeroIcon(HeroData heroData)
    {
        HeroIconScript script = heroIconList[currId];
        script.InitData(currId, heroData);
    }

    public void RefreshAllHero(int heroID)
    {
        InitHeros(mCharacterType);
    }

    public void RefreshAllHero()
    {
        InitHeros(mCharacterType);
    }
    
    /// <summary>
    /// Each early return skips the offer: the hero panel is not open, a guide step is running, or
    /// this type's offer was already shown.
    /// </summary>
    private void ShowGift()
    {
        if(HudManager.Instance.GetOpenHud(HudType.PanelHero) == null)
        {
            return;
        }
        
        if(HudManager.Instance.GetOpenHud(HudType.PanelGuide) != null)
        {
            var guideControl = HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler;
            
            // The cast result is used without a check, so an open guide HUD is expected to carry a
            // GuideUIControler.
            if(guideControl.currGuide != null)
            {
                return;
            }
        }
        
        if(mCharacterType == HeroData.TYPE_TEAMMATE && GameUIControler.m_pIns.mShowPartnerGift)
        {
            return;
        }
        
        if(mCharacterType == HeroData.TYPE_HERO && GameUIControler.m_pIns.mShowHeroGift)
        {
            return;
        }

        // Setting the shown flag right after picking the gift limits each type to one offer while
        // the flag stays set on GameUIControler.
        if(PGIAPManager.sharedInstance.ShowOpenGift == 1)
        {
            GiftData giftData = null;
            if(mCharacterType == HeroData.TYPE_TEAMMATE)
            {
                giftData = DataManager.GiftDatas.GetObject(12);
                GameUIControler.m_pIns.mShowPartnerGift = true;
            }
            else if(mCharacterType == HeroData.TYPE_HERO)
            {
                // Gift 10 is the default first choice. If the hero named by either gift's extra
                // data is owned, the two are swapped, so 11 becomes the first choice.
                int index = 10;
                int index_1 = 10;
                int index_2 = 11;
                
                if (Util.IsHaveHero(DataManager.GiftDatas.GetObject(index_1).Gift1ExtraData))
                {
                    index_1 = 11;
                    index_2 = 10;
                }
                
                if (Util.IsHaveHero(DataManager.GiftDatas.GetObject(index_2).Gift1ExtraData))
                {
                    index_1 = 11;
                    index_2 = 10;
                }
                
                // Random.value is in [0,1]. Below 0.8 the first choice wins, so with no swap gift
                // 10 appears about 80% of the time and gift 11 about 20%.
                float r = UnityEngine.Random.value;
                
                if (r < 0.8f)
                    index = index_1;
                else
                    index = index_2;
                
                giftData = DataManager.GiftDatas.GetObject(index);
                GameUIControler.m_pIns.mShowHeroGift = true;
            }
            
            if (giftData != null)
            {
                GiftControler.Instance.ShowGiftDialog(giftData, null ,null);
                CollectInfoManager.PopupGift(giftData.TalkingDataID);
            }
        }
    }

    /// <summary>
    /// Opens the team-position panel for the first selected icon found; with no selected icon it
    /// does nothing.
    /// </summary>
    public void OnClickTeam()
    {
        foreach (Transform heroIcon in heroUIGrid)
        {
            HeroIconScript script = heroIcon.GetComponent<HeroIconScript>();
            if (script.IsSelected)
            {
                (HudManager.Instance.OpenHud(HudType.PanelTeamPos, false, HudType.None, true).BaseWin as PanelHeroTeamPosController).InitUI(script.mCharacterData);
                break;
            }
        }

    }

    /// <summary>
    /// Looks for a gift of type 6 whose first item is also type 6 and whose extra data equals the
    /// selected hero's Id; if several match, the last one is used.
    /// </summary>
    public void OnClickBuy()
    {
        var allGift = DataManager.GiftDatas.Objects;
        GiftData currGift = null;
        foreach (var gift in allGift)
        {
            if (gift.Gift1Type == 6 && gift.Type == 6 && gift.Gift1ExtraData == _heroDataSelected.Id)
            {
                currGift = gift;
            }
        }

        if (currGift != null)
        {
            BtnBuy.gameObject.SetActive(true);
            if (currGift.Type == 6)
            {
                (HudManager.Instance.OpenHud(HudType.GiftJueSe,false, HudType.PanelHero, true).BaseWin as Gift).Show(currGift, BuyGiftSuccess, null);
            }
        }
    }

    /// <summary>
    /// Opens the buy-role panel only while some icon is selected; the panel is not given the hero.
    /// </summary>
    public void OnClickOpenGetHero()
    {
        foreach (Transform heroIcon in heroUIGrid)
        {
            HeroIconScript script = heroIcon.GetComponent<HeroIconScript>();
            if (script.IsSelected)
            {
                (HudManager.Instance.OpenHud(HudType.PanelBuyRole, false, HudType.None, true).BaseWin as PanelBuyRoleController).ShowInfo();
                break;
            }
        }
    }

    /// <summary>
    /// Every button is hidden first, so only the rules below decide what shows for this hero.
    /// </summary>
    private void OnHeroSelected(HeroData heroData)
    {
        _heroDataSelected = heroData;
        BtnTeam.gameObject.SetActive(false);
        BtnBuy.gameObject.SetActive(false);
        BtnOpenGetHero.gameObject.SetActive(false);

        if (Util.IsHaveHero(heroData.Id))
        {
            BtnTeam.gameObject.SetActive(true);
            // An owned hero can be added to the team unless it is already the team leader.
            if (HeroControler.Instance.GetHeroTeamPos(heroData.Id) == HeroControler.TeamPos.TeamLeader)
            {
                BtnTeam.gameObject.SetActive(false);
            }
        }
        else
        {
            BtnBuy.gameObject.SetActive(false);
            BtnOpenGetHero.gameObject.SetActive(false);
            
            // Unowned heroes only get a button for Id 2 (Buy) or Id 4 (Get hero); any other
            // unowned hero shows none.
            if (heroData.Id == 2)
            {
                BtnBuy.gameObject.SetActive(true);
            }

            if (heroData.Id == 4)
            {
                BtnOpenGetHero.gameObject.SetActive(true);
            }
        }
    }

    void BuyGiftSuccess()
    {
        InitHeros(mCharacterType);
    }
}
