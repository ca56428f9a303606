/*
 * Shows a hero's fragment progress and the places where more fragments for that hero can be
 * earned. InitUI stores the hero and must run first, because every other method reads mHeroData.
 * RefreshGetWays drives three fixed buttons from GetWays: a lottery shortcut and up to two
 * main-line levels that drop the fragment, chosen against the player's current level.
 * RefreshGetWays0 instead walks the named children of getWaysRoot, shows each one that has a
 * matching source, stacks the shown rows top-down and stops once four are visible. Clicking a row
 * closes this panel and opens the target HUD, or shows a tip when the target is not open yet.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class PanelGetHeroControler : BaseWin
{
    /// <summary>
    /// Parent for the hero icon; it is emptied before each new icon is attached.
    /// </summary>
    public Transform heroRoot;
    /// <summary>
    /// Its children are matched by name in RefreshGetWays0, so renaming a child silently drops that
    /// row.
    /// </summary>
    public Transform getWaysRoot;
    public UILabel heroFragmentName;
    public UILabel fragmentCount;
    /// <summary>
    /// Set only by InitUI and read by every other method, so those methods depend on InitUI having
    /// run.
    /// </summary>
    private HeroData mHeroData;
    /// <summary>
    /// Must hold at least three entries: index 0 is the lottery button, 1 and 2 are the two level
    /// buttons.
    /// </summary>
    public Transform[] GetWays;
    private Transform _btnLottery;
    private Transform _btnLevel1;
    private Transform _btnLevel2;

    /// <summary>
    /// Fills the header first, then the get-way buttons; both steps read the hero stored here.
    /// </summary>
    public void InitUI(HeroData heroData)
    {
        mHeroData = heroData;
        RefreshParameter();
        RefreshGetWays();
    }
    
    private void RefreshParameter()
    {
        heroFragmentName.text = mHeroData.Name;

        // The owned count is shown against the Fragment value of the star-upgrade row returned for
        // this hero.
        int currNum = FragmentUtils.GetHeroFragment(mHeroData.Id);
        int curStarId = Util.GetCurMaxStarID(false, mHeroData.Id);
        fragmentCount.text = string.Format(GlobalText.LevelText, currNum.ToString(),
            DataManager.HeroStarUpgrades.GetObject(curStarId).Fragment);
        // Clearing first keeps repeated InitUI calls from stacking several icons under heroRoot.
        heroRoot.DestroyAllChild();
        var getHeroIcon = PoolManager.Instance.BorrowResource(PoolManager.HeroIconScrollViewFilePath).transform;
        // The icon object is named after the hero id.
        getHeroIcon.name = mHeroData.Id.ToString();
        heroRoot.AttachChild(getHeroIcon);
        var iconControler = getHeroIcon.GetComponent<HeroIconScript>();
        // The icon is populated from the same HeroData shown in the header.
        iconControler.InitData(0, mHeroData);
    }

    /// <summary>
    /// Each call re-reads the tables and player progress, so it can be called again to refresh the
    /// buttons.
    /// </summary>
    public void RefreshGetWays()
    {
        //抽奖按钮
        _btnLottery = GetWays[0];
        //普通关卡按钮
        _btnLevel1 = GetWays[1];
        _btnLevel2 = GetWays[2];
        
        // Level rewards name the fragment item, not the hero, so the hero id is mapped to its
        // fragment id for the comparisons below.
        int fragmentId = FragmentUtils.GetFragmentIDByHeroMechID(mHeroData.Id);
        _btnLottery.gameObject.SetActive(true);
        List<EventDelegate> _onClick = _btnLottery.GetComponent<UIButton>().onClick;
        // Clearing before adding keeps repeated refreshes from stacking duplicate click handlers.
        _onClick.Clear();
        // Closes the role, this panel and the level main HUDs before opening the wheel panel.
        EventDelegate.Add(_onClick, () =>
        {
            HudManager.Instance.CloseHud(HudType.PanelRole);
            HudManager.Instance.CloseHud(HudType.PanelGetHero);
            HudManager.Instance.CloseHud(HudType.Level_PanelMain);
            HudManager.Instance.OpenHud(HudType.PanelBig_Wheel);
        });
        // The final visibility comes from this check; the click handler is wired either way.
        _btnLottery.gameObject.SetActive(HXController.Instance.CheckFuncIsActive(HXController.HxFuncType.Lottery));

        //主线关卡
        List<LevelRewardData> levelRewardDatas = new List<LevelRewardData>();
        // Keeps only type 1 levels in unlocked zones with a positive id that drop this fragment;
        // the scans below treat the table order as progression order.
        foreach (LevelRewardData levelRewardData in DataManager.LevelRewads.Objects)
        {
            LevelData levelData = DataManager.Levels.GetObject(levelRewardData.LevelId);
            if (levelData.Type != 1) continue;//只查看普通关
            if (Util.ZoneIsLock(levelData.ZoneId)) continue; //没有解锁地图
            if (levelData.Id <= 0) continue;
            
            if (levelRewardData.LootHeroFragment == fragmentId)
            {
                levelRewardDatas.Add(levelRewardData);
            }
        }

        bool _hasComplete = false;
        if (levelRewardDatas != null && levelRewardDatas.Count > 0)
        {
            //取最靠前的两个
            int levelId_01 = -1;
            // Picks the last entry whose level is at most CurrLevel + 1; if even the first entry
            // is beyond that, it picks that first entry and marks it unreached. Example: CurrLevel
            // 10 with ids 3, 7, 15 gives 7 and true; ids 15, 20 give 15 and false.
            for (int i = 0; i < levelRewardDatas.Count; i++)
            {
                if (levelRewardDatas[i].LevelId > GameRunningData.Instance.CurrLevel + 1)
                {
                    if (levelId_01 == -1)
                    {
                        levelId_01 = levelRewardDatas[i].LevelId;
                        // An unreached first level means there is no second reachable level to
                        // offer.
                        _hasComplete = false;
                    }

                    break;
                }

                levelId_01 = levelRewardDatas[i].LevelId;
                _hasComplete = true;
            }

            _btnLevel1.gameObject.SetActive(true);
            
            // The first button is shown whenever any drop level exists, reachable or not.
            SetBtnLevelInfo(_btnLevel1,levelId_01);
            int levelId_02 = -1;
            _btnLevel2.gameObject.SetActive(true);
            // The second button is only filled when the first level is reachable.
            if (_hasComplete)
            {
                // Takes the last reachable level that differs from the first. With ids 3, 7, 15
                // and CurrLevel 10, id 3 is stored, 7 is skipped as equal and 15 stops the loop,
                // so the second button shows 3.
                for (int i = 0; i < levelRewardDatas.Count; i++)
                {
                    if (levelRewardDatas[i].LevelId > GameRunningData.Instance.CurrLevel + 1)
                    {
                        break;
                    }

                    if (levelId_01 != levelRewardDatas[i].LevelId)
                    {
                        levelId_02 = levelRewardDatas[i].LevelId;
                    }
                }

                // Stays -1 when only one distinct reachable level exists, which hides the second
                // button.
                if (levelId_02 != -1)
                {
                    SetBtnLevelInfo(_btnLevel2,levelId_02);
                }
                else
                {
                    _btnLevel2.gameObject.SetActive(false);
                }
            }
            else
            {
                _btnLevel2.gameObject.SetActive(false);
            }
        }
        else
        {
            // No level drops this fragment, so neither level button is shown.
            _btnLevel1.gameObject.SetActive(false);
            _btnLevel2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Labels a level button with the zone index of the level and wires its click to open that
    /// level's quest panel.
    /// </summary>
    private void SetBtnLevelInfo(Transform btnTransform, int showLevelId)
    {
        var levelData = DataManager.Levels.GetObject(showLevelId);
        // Open is computed here when the button is set up, not when it is clicked, so it reflects
        // progress at the last refresh.
        bool open = levelData.Id <= GameRunningData.Instance.CurrLevel + 1;
        btnTransform.gameObject.GetComponentInChildren<UILabel>().text = string.Format(GlobalText.FragmentWay_NormalLevel,
            levelData.ZoneId_Index);
        List<EventDelegate> _onClick = btnTransform.gameObject.GetComponent<UIButton>().onClick;
        // Clearing prevents handlers from earlier refreshes pointing at a different level.
        _onClick.Clear();
        EventDelegate.Add(_onClick, () =>
        {
            if (open)
            {
                // This panel is closed before the quest panel is opened and initialized with the
                // level.
                CloseOwn();
                ((QuestUIControler) HudManager.Instance.OpenHud(HudType.PanelQuest).BaseWin).InitData(levelData);
            }
            else
            {
                ((SimpleDialog) HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(GlobalText.LevelNotOpened);
            }
        });
    }
    
    /// <summary>
    /// Rows are laid out in child order, and each shown row moves the next one down.
    /// </summary>
    public void RefreshGetWays0()
    {
        // Counts shown rows; row n sits at y = 68.5 - 46 * n, so the third shown row is at -23.5.
        int showWaysCount = 0;
        int fragmentId = FragmentUtils.GetFragmentIDByHeroMechID(mHeroData.Id);
        getWaysRoot.SetChildActive(string.Empty);
        for (int i = 0; i < getWaysRoot.childCount; i++)
        {
            Transform childTrans = getWaysRoot.GetChild(i);
            //这款英雄独占的礼包
            if (childTrans.name.Equals("Lst_TuJing1"))
            {
                List<GiftData> giftDatas = DataManager.GiftDatas.Objects;
                GiftData giftData = null;
                foreach (GiftData data in giftDatas)
                {
                    // No break here, so when several gifts match the hero the last one in the
                    // table is used.
                    if (data.Gift1Type == 6 && data.Type == 6 && data.Gift1ExtraData == mHeroData.Id)
                    {
                        giftData = data;
                    }
                }

                if (giftData != null)
                {
                    childTrans.gameObject.SetActive(true);
                    childTrans.localPosition = new Vector3(0, 68.5f - (showWaysCount * 46), 0);
                    showWaysCount++;
                    childTrans.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Gift;
                    List<EventDelegate> _onClick = childTrans.GetComponent<UIButton>().onClick;
                    _onClick.Clear();
                    EventDelegate.Add(_onClick, () =>
                    {
                        // BuyGiftSuccess runs as the callback after the gift is bought.
                        GiftControler.Instance.ShowGiftDialog(giftData, BuyGiftSuccess);
                    });
                }
                else
                {
                    childTrans.gameObject.SetActive(false);
                }
            }
            //天境路
            else if (childTrans.name.Equals("Lst_TuJing3"))
            {
                // Type 2 levels are collected without the zone-lock filter the other level rows
                // use.
                List<LevelRewardData> levelRewardDatas = new List<LevelRewardData>();
                foreach (LevelRewardData levelRewardData in DataManager.LevelRewads.Objects)
                {
                    LevelData levelData = DataManager.Levels.GetObject(levelRewardData.LevelId);
                    if (levelData.Type != 2) continue;//只查看天境路
                    if (levelRewardData.LootHeroFragment == fragmentId)
                    {
                        levelRewardDatas.Add(levelRewardData);
                    }
                }

                if (levelRewardDatas != null && levelRewardDatas.Count > 0)
                {
                    childTrans.gameObject.SetActive(true);
                    childTrans.localPosition = new Vector3(0, 68.5f - (showWaysCount * 46), 0);
                    showWaysCount++;
                    
                    // Only the first matching entry is used, and it counts as open once its
                    // OpenLevel is at most the current level.
                    LevelData leveData = DataManager.Levels.GetObject(levelRewardDatas[0].LevelId);
                    int curLevel = GameRunningData.Instance.CurrLevel;
                    bool open = leveData.OpenLevel <= curLevel;
                    childTrans.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_TJL;
                    List<EventDelegate> _onClick = childTrans.GetComponent<UIButton>().onClick;
                    _onClick.Clear();
                    EventDelegate.Add(_onClick, () =>
                    {
                        // This unlock check reads the current level at click time, unlike open,
                        // which was fixed at setup.
                        var openLevel = DataManager.HudCsvDatas.GetObject(HudType.PanelTJL.ToString()).OpenLevel;
                        if (GameRunningData.Instance.CurrLevel < openLevel)
                        {
                            ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(
                                string.Format(GlobalText.UnLockTips,
                                    DataManager.Levels.GetObject(openLevel).ZoneId_Index));
                            return;
                        }

                        if (open)
                        {
                            CloseOwn();
                            ((QuestTJLUIControler) HudManager.Instance.OpenHud(HudType.PanelTJLQuest).BaseWin).InitData(
                                leveData.Id, leveData.Id%100);
                        }
                        else
                        {
                            ((SimpleDialog) HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(
                                GlobalText.LevelNotOpened);
                        }
                    });
                }
                else
                {
                    childTrans.gameObject.SetActive(false);
                }
            }
            //噩梦关卡
            else if (childTrans.name.Equals("Lst_TuJing4"))
            {
                List<LevelRewardData> levelRewardDatas = new List<LevelRewardData>();
                foreach (LevelRewardData levelRewardData in DataManager.LevelRewads.Objects)
                {
                    LevelData levelData = DataManager.Levels.GetObject(levelRewardData.LevelId);
                    if (levelData.Type != 3) continue;//只查看噩梦关卡
                    // Hard levels count only when their zone is unlocked.
                    if (!Util.ZoneIsLock(levelData.ZoneId)) //没有解锁地图
                    {
                        if (levelRewardData.LootHeroFragment == fragmentId)
                        {
                            levelRewardDatas.Add(levelRewardData);
                        }
                    }
                }

                if (levelRewardDatas != null && levelRewardDatas.Count > 0)
                {
                    childTrans.gameObject.SetActive(true);
                    childTrans.localPosition = new Vector3(0, 68.5f - (showWaysCount * 46), 0);
                    showWaysCount++;
                    int levelId = -1;
                    // Same pick as the main-line row, but against the hard-mode progress: the last
                    // reachable entry, or the first entry if none is reachable.
                    for (int j = 0; j < levelRewardDatas.Count; j++)
                    {
                        if (levelRewardDatas[j].LevelId > GameRunningData.Instance.CurrLevel_Hard + 1)
                        {
                            if (levelId == -1)
                            {
                                levelId = levelRewardDatas[j].LevelId;
                            }

                            break;
                        }

                        levelId = levelRewardDatas[j].LevelId;
                    }

                    // levelId is always set here, because the list has at least one entry.
                    var levelData = DataManager.Levels.GetObject(levelId);
                    bool open = levelData.Id <= GameRunningData.Instance.CurrLevel_Hard + 1;
                    childTrans.GetComponentInChildren<UILabel>().text = string.Format(
                        GlobalText.FragmentWay_HardLevel,
                        levelData.ZoneId_Index);
                    List<EventDelegate> _onClick = childTrans.GetComponent<UIButton>().onClick;
                    _onClick.Clear();
                    EventDelegate.Add(_onClick, () =>
                    {
                        // Hard levels cannot be entered while the main-line level is below 100,
                        // whatever open says.
                        if (GameRunningData.Instance.CurrLevel < 100)
                        {
                            ((SimpleDialog) HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(
                                GlobalText.HardLevelNotOpened);
                            return;
                        }

                        if (open)
                        {
                            CloseOwn();
                            ((QuestUIControler) HudManager.Instance.OpenHud(HudType.PanelQuest).BaseWin).InitData(
                                levelData);
                        }
                        else
                        {
                            ((SimpleDialog) HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(
                                GlobalText.LevelNotOpened);
                        }
                    });
                }
                else
                {
                    childTrans.gameObject.SetActive(false);
                }
            }
            //主线关卡
            else if (childTrans.name.Equals("Lst_TuJing5"))
            {
                // Same filter as in RefreshGetWays: type 1 levels in unlocked zones with a
                // positive id.
                List<LevelRewardData> levelRewardDatas = new List<LevelRewardData>();
                foreach (LevelRewardData levelRewardData in DataManager.LevelRewads.Objects)
                {
                    LevelData levelData = DataManager.Levels.GetObject(levelRewardData.LevelId);
                    if (levelData.Type != 1) continue;//只查看普通关
                    if (Util.ZoneIsLock(levelData.ZoneId)) continue; //没有解锁地图
                    if (levelData.Id <= 0) continue;
                    
                    if (levelRewardData.LootHeroFragment == fragmentId)
                    {
                        levelRewardDatas.Add(levelRewardData);
                    }
                }

                if (levelRewardDatas != null && levelRewardDatas.Count > 0)
                {
                    childTrans.gameObject.SetActive(true);
                    childTrans.localPosition = new Vector3(0, 68.5f - (showWaysCount * 46), 0);
                    showWaysCount++;
                    // Picks the last entry at most CurrLevel + 1, falling back to the first entry
                    // when none is reachable.
                    int levelId = -1;
                    for (int j = 0; j < levelRewardDatas.Count; j++)
                    {
                        if (levelRewardDatas[j].LevelId > GameRunningData.Instance.CurrLevel + 1)
                        {
                            if (levelId == -1)
                            {
                                levelId = levelRewardDatas[j].LevelId;
                            }

                            break;
                        }

                        levelId = levelRewardDatas[j].LevelId;
                    }

                    var levelData = DataManager.Levels.GetObject(levelId);
                    // Fixed at setup; the click handler captures this value.
                    bool open = levelData.Id <= GameRunningData.Instance.CurrLevel + 1;
                    childTrans.GetComponentInChildren<UILabel>().text = string.Format(GlobalText.FragmentWay_NormalLevel,
                        levelData.ZoneId_Index);
                    List<EventDelegate> _onClick = childTrans.GetComponent<UIButton>().onClick;
                    _onClick.Clear();
                    EventDelegate.Add(_onClick, () =>
                    {
                        if (open)
                        {
                            CloseOwn();
                            ((QuestUIControler) HudManager.Instance.OpenHud(HudType.PanelQuest).BaseWin).InitData(
                                levelData);
                        }
                        else
                        {
                            ((SimpleDialog) HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(
                                GlobalText.LevelNotOpened);
                        }
                    });
                }
                else
                {
                    childTrans.gameObject.SetActive(false);
                }
            }
            //商店
            else if (childTrans.name.Equals("Lst_TuJing2"))
            {
                bool hasCrystailShop = false;
                List<ShopData> shopDatas = DataManager.ShopDatas.Objects;
                //当前第几天登陆
                int loginDay = GameRunningData.LoadData(Pref_Key.LoginDay.ToString(), 1);
                // Wraps the day into 1 to 7; day 9 gives ((9 - 1) % 7) + 1 = 2.
                loginDay = ((loginDay - 1) % 7) + 1;
                // The shop type for today is the gift item type offset by the weekday.
                int type = (int)Item_Type.Gift + loginDay;
                foreach (ShopData data in shopDatas)
                {
                    // A matching entry must be of today's type, have Gift1Type 2 and offer this
                    // fragment.
                    if (data.Type == type && data.Gift1Type == 2 && data.Gift1ExtraData == fragmentId)
                    {
                        hasCrystailShop = true;
                    }
                }

                if (hasCrystailShop)
                {
                    childTrans.gameObject.SetActive(true);
                    childTrans.localPosition = new Vector3(0, 68.5f - (showWaysCount * 46), 0);
                    showWaysCount++;
                    childTrans.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Shop;
                    List<EventDelegate> _onClick = childTrans.GetComponent<UIButton>().onClick;
                    _onClick.Clear();
                    // The shop row does not close this panel; it delegates to the main UI
                    // controller.
                    EventDelegate.Add(_onClick, () => { GameUIControler.m_pIns.InvokeOpenShopFragment(); });
                }
                else
                {
                    childTrans.gameObject.SetActive(false);
                }
            }
            //寻宝
            else if (childTrans.name.Equals("Lst_TuJing6"))
            {
                // On iOS this row is hidden unless ActiveDeclaration is 1.
                if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS && PGIAPManager.sharedInstance.ActiveDeclaration != 1)
                {
                    childTrans.gameObject.SetActive(false);
                    // This continue also skips the four-row check below, which is harmless because
                    // no row was added.
                    continue;
                }
                List<SlotData> slotDatas = new List<SlotData>();
                foreach (var slotData in DataManager.SlotDatas.Objects)
                {
                    // Only type 2 slot entries whose ExtraData is this fragment count.
                    if (slotData.Type == 2 && slotData.ExtraData == fragmentId)
                    {
                        slotDatas.Add(slotData);
                    }
                }

                if (slotDatas != null && slotDatas.Count > 0)
                {
                    childTrans.gameObject.SetActive(true);
                    childTrans.localPosition = new Vector3(0, 68.5f - (showWaysCount * 46), 0);
                    showWaysCount++;
                    childTrans.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Slot;
                    List<EventDelegate> _onClick = childTrans.GetComponent<UIButton>().onClick;
                    _onClick.Clear();
                    EventDelegate.Add(_onClick, () =>
                    {
                        // Blocked below level 2; the tip shows the zone index of level 2.
                        if (GameRunningData.Instance.CurrLevel < 2)
                        {
                            ((SimpleDialog)HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin).ShowTips(
                                string.Format(GlobalText.UnLockTips,
                                    DataManager.Levels.GetObject(2).ZoneId_Index));
                            return;
                        }

                        CloseOwn();
                        // All HUDs are closed back to the main screen before the slot panel opens,
                        // with Level_PanelMain passed to OpenHud.
                        GameUIControler.m_pIns.CloseAllHudToMain();
                        HudManager.Instance.OpenHud(HudType.PanelSlot, true, HudType.Level_PanelMain);
                    });
                }
                else
                {
                    childTrans.gameObject.SetActive(false);
                }
            }

            // Once four rows are shown, the remaining children are not processed.
            if (showWaysCount >= 4)
            {
                return;
            }
        }
        
    }

    /// <summary>
    /// Runs after a gift purchase: closes the panel and broadcasts HERO_BUY_SUCCESS with the hero
    /// id.
    /// </summary>
    private void BuyGiftSuccess()
    {
        CloseOwn();
        BroadcastMsg.Instance.Broadcast(MSG_HUD.HERO_BUY_SUCCESS.ToString(),mHeroData.Id);
    }

    /// <summary>
    /// Grants one character item for this hero through Util.GetItem, then closes the panel.
    /// </summary>
    public void Invoke_GetHero()
    {
        Util.GetItem(Item_Type.Character,mHeroData.Id,1,true,HudType.None);
        CloseOwn();
    }
}
