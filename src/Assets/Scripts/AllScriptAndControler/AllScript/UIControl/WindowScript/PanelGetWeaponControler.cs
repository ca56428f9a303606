/*
 * Fills a weapon detail panel with the weapon's name, stars, stats, fragment count and a pooled
 * weapon prefab, then wires buttons that send the player to places where that weapon's fragments
 * drop or can be bought. InitUI stores the weapon and optional hero, then runs RefreshParameter
 * for the display and RefreshGetWays for the source buttons; both read those stored fields, so
 * InitUI has to run before either is called alone. Each source button's onClick list is cleared
 * and refilled on every refresh, so repeated refreshes do not stack handlers. RefreshGetWays0 is a
 * second layout that scans named children of getWaysRoot and stacks up to four visible rows.
 * Clicks mostly close this panel and open another HUD through HudManager, or show a tip dialog
 * when the target is still locked.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PanelGetWeaponControler : BaseWin
{
    public UILabel weaponName;
    public UILabel weaponFragmentName;

    /// <summary>
    /// Star row for the weapon's current star level; the extension call keeps a number of children
    /// active that matches the level id passed in.
    /// </summary>
    public Transform stars;
    /// <summary>
    /// Background row sized to the weapon's maximum star count, so the gap between this and the
    /// stars row shows how many stars remain.
    /// </summary>
    public Transform starBg;

    public Transform weaponRoot;

    public Transform getWaysRoot;

    public UILabel attackText;
    public UILabel rangeText;
    public UILabel rateText;
    public UILabel features;
    public UILabel fighting;
    public UILabel fragmentCount;
    /// <summary>
    /// Holds one child per attack type, named after the AttackType enum value; only the child whose
    /// name matches is left active.
    /// </summary>
    public Transform AttributeRestraint;

    /// <summary>
    /// Used by RefreshGetWays in fixed order: index 0 is the lottery button, 1 the first level
    /// button, 2 the second level button, so the array needs at least three entries.
    /// </summary>
    public Transform[] GetWays;

    /// <summary>
    /// Set by InitUI and read by every refresh and click handler; all of them assume it is not
    /// null.
    /// </summary>
    WeaponData _weaponData;
    /// <summary>
    /// Optional; when null the stats are computed with the skin flag false instead of the hero's
    /// equipped skin.
    /// </summary>
    HeroData _heroData;

    /// <summary>
    /// These three are reassigned from GetWays at the start of each RefreshGetWays call.
    /// </summary>
    Transform _btnLottery;
    Transform _btnLevel1;
    Transform _btnLevel2;

    /// <summary>
    /// Entry point for the panel. The data must be stored before the two refreshes because both
    /// read _weaponData and _heroData rather than taking parameters.
    /// </summary>
    public void InitUI(WeaponData weaponData, HeroData heroData = null)
    {
        _weaponData = weaponData;
        _heroData = heroData;
        RefreshParameter();
        RefreshGetWays();
    }

    /// <summary>
    /// Writes every display label and rebuilds the weapon preview. All numbers come from
    /// WeaponControler so the panel shows the same final values as the rest of the game.
    /// </summary>
    void RefreshParameter()
    {
        weaponName.text = _weaponData.Name;
        weaponFragmentName.text = _weaponData.Name;

        // The current max star id is converted by GetWeaponHeroLevelID before it drives the star
        // row, so the row reflects that mapped level and not the raw id.
        var starID = Util.GetCurMaxStarID(true, _weaponData.Id);
        starID = Util.GetWeaponHeroLevelID(starID);
        stars.SetChildActiveForStar(starID);
        
        starBg.SetChildActiveForStar(_weaponData.MaxStar);
        AttributeRestraint.SetChildActive(_weaponData.AttackType.ToString());


        // With a hero, the skin flag stored for that hero's id in GoldWeaponSkinEquip is passed so
        // damage and overall power include it; without a hero the flag is false.
        if (_heroData != null)
        {
            attackText.text = WeaponControler.Instance.GetCurDisplayFinalDamage(_weaponData, GameRunningData.Instance.GoldWeaponSkinEquip[_heroData.Id]).ToString();
            fighting.text = WeaponControler.Instance.GetCurDisplayFinalOveall(_weaponData.Id, true, GameRunningData.Instance.GoldWeaponSkinEquip[_heroData.Id]).ToString();
        }
        else
        {
            attackText.text = WeaponControler.Instance.GetCurDisplayFinalDamage(_weaponData, false).ToString();
            fighting.text = WeaponControler.Instance.GetCurDisplayFinalOveall(_weaponData.Id, true, false).ToString();
        }
            
        // A capacity of zero or less is treated as unlimited and shows fixed text instead of a
        // number; otherwise the final ammo value is asked from WeaponControler, not the raw
        // capacity.
        var rangeNum = _weaponData.AmmoCapacity;
        rangeText.text = rangeNum <= 0 ? "无限" : WeaponControler.Instance.GetCurDisplayFinalAmmo(_weaponData).ToString();
        rateText.text = WeaponControler.Instance.GetCurDisplayFinalRate(_weaponData).ToString();

        features.text = _weaponData.DisplayFeature;
        var curFragment = FragmentUtils.GetWeaponFragment(_weaponData.Id);
        // Looks up the star-upgrade row for the current max star id; its Fragment value is the
        // count needed for the next step, shown against the owned count.
        var csv = WeaponControler.Instance.GetWeaponStarUpgradesData(Util.GetCurMaxStarID(true, _weaponData.Id));
        // The label format takes owned fragments first and required fragments second, e.g. 12
        // owned and 30 required fill the two slots of LevelText in that order.
        fragmentCount.text = string.Format(GlobalText.LevelText, FragmentUtils.GetWeaponFragment(_weaponData.Id), csv.Fragment);

        // Old previews are destroyed before a new one is borrowed, so reopening the panel never
        // shows two weapons at once.
        weaponRoot.DestroyAllChild();
        var weapon = PoolManager.Instance.BorrowResource(_weaponData.IconPrefab).transform;
        weaponRoot.AttachChild(weapon);
        weapon.localPosition = Vector3.zero;
        weapon.localScale = Vector3.one;
        // The preview is not tied to any hero, so heroData is cleared and updateUI gets null for
        // its second argument.
        weapon.GetComponent<Weapon_Hero>().heroData = null;
        weapon.GetComponent<Weapon>().updateUI(_weaponData, null);

        // Each 2D sprite in the preview is raised by 3 depth steps so it draws above panel widgets
        // that sit at lower depth in the same NGUI panel.
        foreach (UI2DSprite sprite in weapon.GetComponentsInChildren<UI2DSprite>())
        {
            sprite.depth += 3;
        }
    }

    /// <summary>
    /// Sets up three source buttons: lottery, the nearest reachable normal level that drops this
    /// fragment, and an earlier reachable one. Also called without InitUI, in which case the stored
    /// weapon from the last InitUI is used.
    /// </summary>
    public void RefreshGetWays()
    {
        _btnLottery = GetWays[0];
        _btnLevel1 = GetWays[1];
        _btnLevel2 = GetWays[2];

        // Level rewards are matched by fragment id, not weapon id, so the weapon id is converted
        // first.
        var fragmentId = FragmentUtils.GetFragmentIDByHeroMechID(_weaponData.Id);

        //_btnLottery
        _btnLottery.gameObject.SetActive(true);
        // Clearing the list before adding keeps one handler even when this method runs many times
        // on the same button.
        var onClickDelegate = _btnLottery.GetComponent<UIButton>().onClick;
        onClickDelegate.Clear();
        EventDelegate.Add(onClickDelegate, () =>
        {
            // Closes the role, this panel and the main level panel before opening the wheel, so
            // the wheel is opened on its own.
            HudManager.Instance.CloseHud(HudType.PanelRole, true);
            HudManager.Instance.CloseHud(HudType.PanelGetWeapon, true);
            HudManager.Instance.CloseHud(HudType.Level_PanelMain, true);
            HudManager.Instance.OpenHud(HudType.PanelBig_Wheel);
        });
        // The button is shown above only so its handler can be wired; its final visibility depends
        // on whether the lottery feature is active.
        _btnLottery.gameObject.SetActive(HXController.Instance.CheckFuncIsActive(HXController.HxFuncType.Lottery));

        // Collects rewards from normal levels in unlocked zones with a positive id that drop this
        // fragment, kept in the order DataManager lists them.
        List<LevelRewardData> levelRewards = new List<LevelRewardData>();
        foreach (LevelRewardData levelRewward in DataManager.LevelRewads.Objects)
        {
            LevelData data = DataManager.Levels.GetObject(levelRewward.LevelId);
            if (data.Type != (int)LevelType.Normal)
                continue;

            if(Util.ZoneIsLock(data.ZoneId))
                continue;

            if (data.Id <= 0)
                continue;

            if (levelRewward.LootWeaponFragment == fragmentId)
            {
                levelRewards.Add(levelRewward);
            }
        }
        bool isFinished = false;
        if (levelRewards != null && levelRewards.Count > 0)
        {
            int unFinishedLevelID = -1;
            // Walks the list until the first level past CurrLevel + 1, the furthest level the
            // player may enter. Example: drops at 3, 7, 12 with CurrLevel 6 give a limit of 7; 3
            // and 7 pass and set the id to 7 with isFinished true, then 12 stops the walk. With
            // CurrLevel 1 the limit is 2, so 3 is taken at once, isFinished stays false and the
            // loop ends.
            for (int i = 0; i < levelRewards.Count; i++)
            {
                if (levelRewards[i].LevelId > GameRunningData.Instance.CurrLevel + 1)
                {
                    // Only when no reachable level was seen is the first locked level kept, so the
                    // first button points at the next level to unlock.
                    if (unFinishedLevelID == -1)
                    {
                        unFinishedLevelID = levelRewards[i].LevelId;
                        isFinished = false;
                    }
                    break;
                }

                unFinishedLevelID = levelRewards[i].LevelId;
                isFinished = true;
            }

            _btnLevel1.gameObject.SetActive(true);
            // The first button always shows, either on the last reachable drop level or on the
            // first locked one.
            SetBtnLevelInfo(_btnLevel1, unFinishedLevelID);

            int finishedLevelID = -1;
            _btnLevel2.gameObject.SetActive(true);
            // A second button is only meaningful when the first one points at a reachable level;
            // it then shows another reachable drop level.
            if (isFinished)
            {
                // Keeps the last reachable level other than the first button's one. In the 3, 7,
                // 12 example with CurrLevel 6, 3 is kept, 7 is skipped as equal, and 12 ends the
                // walk, so the second button shows level 3.
                for (int i = 0; i < levelRewards.Count; i++)
                {
                    if (levelRewards[i].LevelId > GameRunningData.Instance.CurrLevel + 1)
                        break;

                    if (unFinishedLevelID != levelRewards[i].LevelId)
                        finishedLevelID = levelRewards[i].LevelId;
                }

                // With only one reachable drop level nothing differs from the first button, so the
                // id stays -1 and the second button hides.
                if (finishedLevelID != -1)
                {
                    SetBtnLevelInfo(_btnLevel2, finishedLevelID);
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
            // No normal level drops this fragment, so both level buttons are hidden and only the
            // lottery button may remain.
            _btnLevel1.gameObject.SetActive(false);
            _btnLevel2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Labels a button with the level's zone index and wires its click. The open flag is computed
    /// now and captured by the handler, so it reflects progress at refresh time, not at click time.
    /// </summary>
    void SetBtnLevelInfo(Transform btnTransform, int showLevelId)
    {
        var levelData = DataManager.Levels.GetObject(showLevelId);
        // A level counts as open when its id is at most one past the current level, the same limit
        // used when choosing the ids.
        var open = levelData.Id <= GameRunningData.Instance.CurrLevel + 1;
        btnTransform.gameObject.GetComponentInChildren<UILabel>().text = string.Format(GlobalText.FragmentWay_NormalLevel, levelData.ZoneId_Index);
        var onClickDelegate = btnTransform.gameObject.GetComponent<UIButton>().onClick;
        onClickDelegate.Clear();
        EventDelegate.Add(onClickDelegate, () =>
        {
            if (open)
            {
                // This panel is closed before the quest panel opens, and the opened window is cast
                // to QuestUIControler to pass it the level.
                CloseOwn();
                var ql = HudManager.Instance.OpenHud(HudType.PanelQuest).BaseWin as QuestUIControler;
                ql.InitData(levelData);
            }
            else
            {
                var simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
                simpleDialog.ShowTips(GlobalText.LevelNotOpened);
            }
        });
    }

    /// <summary>
    /// Builds the source list from getWaysRoot's children, matched by name. Each visible row is
    /// stacked by a running index at y = 68.5 - index * 46, giving 68.5, 22.5, -23.5 and -69.5 for
    /// the four slots.
    /// </summary>
    public void RefreshGetWays0()
    {
        var index = 0;


        var fragmentId = FragmentUtils.GetFragmentIDByHeroMechID(_weaponData.Id);

        getWaysRoot.SetChildActive(string.Empty);

        // Children are visited in hierarchy order, so that order decides which sources fill the
        // four slots.
        for (int i = 0; i < getWaysRoot.childCount; i++)
        {
            var child = getWaysRoot.GetChild(i);
            if (child.name.Equals("Lst_TuJing1"))
            {
                List<GiftData> giftDatas = DataManager.GiftDatas.Objects;
                GiftData giftData = null;
                // There is no break, so when several gifts match, the last one in the list is the
                // one used.
                foreach (GiftData gift in giftDatas)
                {
                    if (gift.Gift1Type == (int)ItemType.Fragment_Weapon)
                    {
                        // Only gifts whose Type is 5 or 4 are considered, and the gift's extra
                        // data is compared to the weapon id, not the fragment id.
                        if (gift.Type == 5 || gift.Type == 4)
                        {
                            if (gift.Gift1ExtraData == _weaponData.Id)
                            {
                                giftData = gift;
                            }
                        }
                    }
                }

                if (giftData != null)
                {
                    child.gameObject.SetActive(true);
                    child.localPosition = new Vector3(0, 68.5f - index * 46, 0);
                    index++;
                    child.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Gift;
                    var onClickDelegate = child.GetComponent<UIButton>().onClick;
                    onClickDelegate.Clear();
                    EventDelegate.Add(onClickDelegate, () =>
                    {
                        // The gift found above is captured by the handler; a successful purchase
                        // closes the panel and broadcasts the weapon id.
                        GiftControler.Instance.ShowGiftDialog(giftData, () =>
                        {
                            BuyGiftSuccess();    
                        });
                    });
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
            else if (child.name.Equals("Lst_TuJing3"))
            {
                List<LevelRewardData> levelRewards = new List<LevelRewardData>();
                foreach (LevelRewardData levelRewward in DataManager.LevelRewads.Objects)
                {
                    LevelData data = DataManager.Levels.GetObject(levelRewward.LevelId);
                    // Only levels of type TJL count here, with no zone lock check.
                    if (data.Type != (int)LevelType.TJL)
                        continue;
                    if (levelRewward.LootWeaponFragment == fragmentId)
                    {
                        levelRewards.Add(levelRewward);
                    }
                }

                if (levelRewards != null && levelRewards.Count > 0)
                {
                    child.gameObject.SetActive(true);
                    child.localPosition = new Vector3(0, 68.5f - index * 46, 0);
                    index++;

                    // The first matching TJL level is the one shown and opened.
                    LevelData tJLlevelData  = DataManager.Levels.GetObject(levelRewards[0].LevelId);

                    int currLevelID = GameRunningData.Instance.CurrLevel;
                    // Whether that level is reached is fixed now; the hud open level is checked
                    // again on every click.
                    bool open = tJLlevelData.OpenLevel <= currLevelID;
                    child.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_TJL;
                    var onClickDelegate = child.GetComponent<UIButton>().onClick;
                    onClickDelegate.Clear();
                    EventDelegate.Add(onClickDelegate, () =>
                    {
                        // The TJL panel's own unlock level comes from the hud table; below it, a
                        // tip names the zone index of that level.
                        int tjlLevel =  DataManager.HudCsvDatas.GetObject(HudType.PanelTJL.ToString()).OpenLevel;
                        if (GameRunningData.Instance.CurrLevel < tjlLevel)
                        {
                            SimpleDialog sd = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
                            sd.ShowTips(string.Format(GlobalText.UnLockTips,DataManager.Levels.GetObject(tjlLevel).ZoneId_Index));
                        }
                        else
                        {
                            if (open)
                            {
                                CloseOwn();
                                var tjlQuest = HudManager.Instance.OpenHud(HudType.PanelTJLQuest).BaseWin as QuestTJLUIControler;
                                // The quest panel gets the level id and its id modulo 100, e.g.
                                // 305 gives 5.
                                tjlQuest.InitData(tJLlevelData.Id, tJLlevelData.Id % 100);
                            }
                            else
                            {
                                SimpleDialog sd = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
                                sd.ShowTips(GlobalText.LevelNotOpened);
                            }
                        }
                    });
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
            else if (child.name.Equals("Lst_TuJing4"))
            {
                // Same filter as normal levels but for HardLevel type, and progress is read from
                // CurrLevel_Hard instead of CurrLevel.
                List<LevelRewardData> hardLevelRewards = new List<LevelRewardData>();
                foreach (LevelRewardData levelRewward in DataManager.LevelRewads.Objects)
                {
                    LevelData data = DataManager.Levels.GetObject(levelRewward.LevelId);
                    if (data.Type != (int)LevelType.HardLevel)
                        continue;

                    if (Util.ZoneIsLock(data.ZoneId))
                        continue;
                    
                    if (levelRewward.LootWeaponFragment == fragmentId)
                    {
                        hardLevelRewards.Add(levelRewward);
                    }
                }

                if (hardLevelRewards != null && hardLevelRewards.Count > 0)
                {
                    child.gameObject.SetActive(true);
                    child.localPosition = new Vector3(0, 68.5f - index * 46, 0);
                    index++;
                    int unFinishedLevelID = -1;
                    // Same walk as in RefreshGetWays: the last hard level within CurrLevel_Hard +
                    // 1, or the first one beyond it when none is within reach.
                    for (int j = 0; j < hardLevelRewards.Count; j++)
                    {
                        if (hardLevelRewards[j].LevelId > GameRunningData.Instance.CurrLevel_Hard + 1)
                        {
                            if (unFinishedLevelID == -1)
                            {
                                unFinishedLevelID = hardLevelRewards[j].LevelId ;
                            }
                            break;
                        }
                        unFinishedLevelID = hardLevelRewards[j].LevelId;
                    }

                    LevelData levelData = DataManager.Levels.GetObject(unFinishedLevelID);
                    var open = levelData.Id <= GameRunningData.Instance.CurrLevel_Hard + 1;
                    child.GetComponentInChildren<UILabel>().text = string.Format(GlobalText.FragmentWay_HardLevel, levelData.ZoneId_Index);
                    var onClickDelegate = child.GetComponent<UIButton>().onClick;
                    onClickDelegate.Clear();
                    EventDelegate.Add(onClickDelegate, () =>
                    {
                        // Before anything else the click requires CurrLevel of at least 100; below
                        // that a not-opened tip is shown whatever the hard progress is.
                        if (GameRunningData.Instance.CurrLevel < 100)
                        {
                            var simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
                            simpleDialog.ShowTips(GlobalText.HardLevelNotOpened);
                        }
                        else
                        {
                            if (open)
                            {
                                CloseOwn();
                                var ql = HudManager.Instance.OpenHud(HudType.PanelQuest).BaseWin as QuestUIControler;
                                ql.InitData(levelData);
                            }
                            else
                            {
                                var simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
                                simpleDialog.ShowTips(GlobalText.LevelNotOpened);
                            }
                        }
                    });
                }
                else
                {
                    child.gameObject.SetActive(false);
                }

            }
            else if (child.name.Equals("Lst_TuJing5"))
            {
                // Same filter and walk as the first level button of RefreshGetWays, shown as a
                // single row here.
                List<LevelRewardData> levelRewards = new List<LevelRewardData>();
                foreach (LevelRewardData levelRewward in DataManager.LevelRewads.Objects)
                {
                    LevelData data = DataManager.Levels.GetObject(levelRewward.LevelId);
                    if (data.Type != (int)LevelType.Normal)
                        continue;

                    if (Util.ZoneIsLock(data.ZoneId))
                        continue;

                    if (data.Id <= 0)
                        continue;

                    if (levelRewward.LootWeaponFragment == fragmentId)
                    {
                        levelRewards.Add(levelRewward);
                    }
                }

                if (levelRewards != null && levelRewards.Count > 0)
                {
                    child.gameObject.SetActive(true);
                    child.localPosition = new Vector3(0, 68.5f - index * 46, 0);
                    index++;
                    int unFinishedLevelID = -1;
                    for (int j = 0; j < levelRewards.Count; j++)
                    {
                        if (levelRewards[j].LevelId > GameRunningData.Instance.CurrLevel + 1)
                        {
                            if (unFinishedLevelID == -1)
                            {
                                unFinishedLevelID = levelRewards[j].LevelId;
                            }
                            break;
                        }
                        unFinishedLevelID = levelRewards[j].LevelId;
                    }

                    LevelData levelData = DataManager.Levels.GetObject(unFinishedLevelID);
                    var open = levelData.Id <= GameRunningData.Instance.CurrLevel + 1;
                    child.GetComponentInChildren<UILabel>().text = string.Format(GlobalText.FragmentWay_NormalLevel, levelData.ZoneId_Index);
                    var onClickDelegate = child.GetComponent<UIButton>().onClick;
                    onClickDelegate.Clear();
                    EventDelegate.Add(onClickDelegate, () =>
                    {
                        if (open)
                        {
                            CloseOwn();
                            var ql = HudManager.Instance.OpenHud(HudType.PanelQuest).BaseWin as QuestUIControler;
                            ql.InitData(levelData);
                        }
                        else
                        {
                            var simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
                            simpleDialog.ShowTips(GlobalText.LevelNotOpened);
                        }
                    });
                }
                else
                {
                    child.gameObject.SetActive(false);
                }

            }
            else if (child.name.Equals("Lst_TuJing2"))
            {
                bool isCanBuy = false;
                List<ShopData> shopDatas = DataManager.ShopDatas.Objects;
                // The stored login day is folded into a 1 to 7 cycle: day 1 gives 1, day 7 gives
                // 7, day 8 gives 1 and day 10 gives 3. The shop type is 400 plus that, so day 10
                // looks for type 403.
                int sevenDayFrist = GameRunningData.LoadData(Pref_Key.LoginDay.ToString(), 1);
                sevenDayFrist = ((sevenDayFrist - 1) % 7) + 1;
                int type = 400 + sevenDayFrist;
                foreach (ShopData shopData in shopDatas)
                {
                    // Rows are matched by the hero fragment item type and the exact fragment id.
                    if (shopData.Type == type
                        && shopData.Gift1Type == (int)ItemType.Fragment_Hero
                        && shopData.Gift1ExtraData == fragmentId)
                    {
                        isCanBuy = true;
                    }
                }

                if (isCanBuy)
                {
                    child.gameObject.SetActive(true);
                    child.localPosition = new Vector3(0, 68.5f - index * 46, 0);
                    index++;
                    child.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Shop;
                    var onClickDelegate = child.GetComponent<UIButton>().onClick;
                    onClickDelegate.Clear();
                    EventDelegate.Add(onClickDelegate, () =>
                    {
                        GameUIControler.m_pIns.InvokeOpenShopFragment();
                    });
                }
                else
                {
                    child.gameObject.SetActive(false);
                }

            }
            else if (child.name.Equals("Lst_TuJing7"))
            {
                bool isCanBuy = false;
                List<ShopData> shopDatas = DataManager.ShopDatas.Objects;
                int sevenDayFrist = GameRunningData.LoadData(Pref_Key.LoginDay.ToString(), 1);
                sevenDayFrist = ((sevenDayFrist - 1) % 7) + 1;
                // Same day cycle as the row above but with a base of 500, and ids are compared
                // through GetOriginalIDEqual instead of plain equality.
                int type = 500 + sevenDayFrist;
                foreach (ShopData shopData in shopDatas)
                {
                    if (shopData.Type == type
                        && shopData.Gift1Type == (int)ItemType.Fragment_Weapon
                        && WeaponUtils.GetOriginalIDEqual(shopData.Gift1ExtraData, fragmentId))
                    {
                        isCanBuy = true;
                    }
                }

                if (isCanBuy)
                {
                    child.gameObject.SetActive(true);
                    child.localPosition = new Vector3(0, 68.5f - index * 46, 0);
                    index++;
                    child.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Shop2;
                    var onClickDelegate = child.GetComponent<UIButton>().onClick;
                    onClickDelegate.Clear();
                    EventDelegate.Add(onClickDelegate, () =>
                    {
                        GameUIControler.m_pIns.InvokeOpenShopWeapon();
                    });
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
            else if (child.name.Equals("Lst_TuJing6"))
            {
                // On iOS the slot row is hidden unless ActiveDeclaration equals the approved
                // state; continue skips the rest of the loop body for this child without using a
                // slot.
                if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS 
                    && PGIAPManager.sharedInstance.ActiveDeclaration != (int)PGIAPManager.AlbumApprovalState.Approved)
                {
                    child.gameObject.SetActive(false);
                    continue;
                }
                List<SlotData> slotDatas = new List<SlotData>();
                foreach (SlotData slotData in DataManager.SlotDatas.Objects)
                {
                    if (slotData.Type == (int)ItemType.Fragment_Hero
                        && slotData.ExtraData == fragmentId)
                    {
                        slotDatas.Add(slotData);
                    }
                }

                if (slotDatas != null && slotDatas.Count > 0)
                {
                    child.gameObject.SetActive(true);
                    child.localPosition = new Vector3(0, 68.5f - index * 46, 0);
                    index++;
                    child.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Slot;
                    var onClickDelegate = child.GetComponent<UIButton>().onClick;
                    onClickDelegate.Clear();
                    EventDelegate.Add(onClickDelegate, () =>
                    {
                        // The slot view needs CurrLevel of at least 2; below that the tip shows
                        // the zone index of level 2.
                        int slotViewOpenLevelID = 2;
                        if(GameRunningData.Instance.CurrLevel < slotViewOpenLevelID)
                        {
                            var simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
                            simpleDialog.ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(slotViewOpenLevelID).ZoneId_Index));
                        }
                        else
                        {
                            CloseOwn();
                            // All HUDs are closed back to the main screen before the slot panel
                            // opens with Level_PanelMain passed alongside it.
                            GameUIControler.m_pIns.CloseAllHudToMain();
                            HudManager.Instance.OpenHud(HudType.PanelSlot, true, HudType.Level_PanelMain);
                        }
                    });
                }
                else
                {
                    child.gameObject.SetActive(false);
                }

            }
            else if (child.name.Equals("Lst_TuJing8"))
            {
                bool isCanBuy = false;
                List<ShopData> shopDatas = DataManager.ShopDatas.Objects;
                // Unlike the two shop rows above, this shop type is fixed and does not depend on
                // the login day.
                int type = 600;
                foreach (ShopData shopData in shopDatas)
                {
                    if (shopData.Type == type
                        && shopData.Gift1Type == (int)ItemType.Fragment_Hero
                        && WeaponUtils.GetOriginalIDEqual(shopData.Gift1ExtraData, fragmentId))
                    {
                        isCanBuy = true;
                    }
                }

                if (isCanBuy)
                {
                    child.gameObject.SetActive(true);
                    child.localPosition = new Vector3(0, 68.5f - index * 46, 0);
                    index++;
                    child.GetComponentInChildren<UILabel>().text = GlobalText.FragmentWay_Shop3;
                    var onClickDelegate = child.GetComponent<UIButton>().onClick;
                    onClickDelegate.Clear();
                    EventDelegate.Add(onClickDelegate, () =>
                    {
                        // The endless panel's unlock level comes from the hud table; only past it
                        // are the endless panel and its shop opened, in that order.
                        if (GameRunningData.Instance.CurrLevel < DataManager.HudCsvDatas.GetObject(HudType.PanelEndLess.ToString()).OpenLevel)
                        {
                            var simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
                            simpleDialog.ShowTips(GlobalText.EndlessNotOpened);
                        }
                        else
                        {
                            CloseOwn();
                            GameUIControler.m_pIns.CloseAllHudToMain();
                            HudManager.Instance.OpenHud(HudType.PanelEndLess, true, HudType.Level_PanelMain);
                            HudManager.Instance.OpenHud(HudType.PanelEndlessShop);
                        }
                    });
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }


            // Stops after four visible rows so the list never goes past the fourth slot; children
            // after that keep whatever active state they had.
            if (index >= 4)
            {
                break;
            }

        }
    }

    /// <summary>
    /// Runs after a gift purchase; closes this panel first, then broadcasts WEAPON_BUY_SUCCESS with
    /// the weapon id so listeners can react.
    /// </summary>
    void BuyGiftSuccess()
    {
        CloseOwn();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.WEAPON_BUY_SUCCESS.ToString(), _weaponData.Id);
    }

    /// <summary>
    /// Grants the stored weapon through Util.GetItem and then closes the panel; it relies on InitUI
    /// having set _weaponData.
    /// </summary>
    public void Invoke_GetWeapon()
    {
        Util.GetItem(Item_Type.Weapon, _weaponData.Id);
        CloseOwn();
    }
}
