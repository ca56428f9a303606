/*
 * Fills the end-of-battle window. InitAllData shows the player's level and experience, gold and
 * gems, and total fighting power. It also builds cards for the hero and, when present, the Hero00
 * slot with their visible weapons. Finally it decides whether the next-level button appears.
 * OnEnable subscribes to refresh messages and then runs InitAllData; an experience refresh reruns
 * the whole fill. NextLevel and Again both go through OpenLevel, which checks the zone lock and
 * the remaining attempts, stores the level id and loads the battle scene. Closing the window loads
 * the level scene instead.
 */
using UnityEngine;
using DataTableStruct;
using Broadcast;

public class BattleOverUpgrade : BaseWin
{
    public UILabel fighting;
    public PriceIcon m_Price;
    public UILabel experienceText;

    public UILabel playerLevel;
    public UILabel playerLevel2;

    public Transform heroRoot;
    /// <summary>
    /// Filled from index 0 upward, one root per shown weapon, so at most three are used.
    /// </summary>
    public Transform[] heroWeaponRoot;

    public Transform heroRoot0;
    public Transform[] heroWeaponRoot0;

    public Transform[] partnerRoot;
    public Transform[] partnerWeaponRoot;

    public GameObject btn_NextLevel;

    public void InitAllData()
    {
        // With nothing saved, the level defaults to 1 and experience to 0.
        int _Player_Level = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        int _Player_Exp = GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0);

        RefreshGoldAndGem();
        RefreshFighting();

        PlayerUpgradesData _PlayerUpgradesData = null;
        // Upgrade rows are read up to 69 at most. Level 12 shows progress against row 12's
        // Experience, while level 75 uses row 69.
        if (_Player_Level >= 70)
            _PlayerUpgradesData = DataManager.PlayerUpgrades.GetObject(69);
        else
            _PlayerUpgradesData = DataManager.PlayerUpgrades.GetObject(_Player_Level);

        experienceText.text = string.Format(GlobalText.LevelText, _Player_Exp, _PlayerUpgradesData.Experience);
        playerLevel.text = _Player_Level.ToString();
        playerLevel2.text = _Player_Level.ToString();

        // The Hero slot is indexed directly, so the team must contain it; Hero00 below is checked
        // first.
        BattleHeroData heroData = GameRunningData.Instance.BattleHeroTeam[(int)FightPos.Hero];
        GameObject item = PoolManager.Instance.BorrowResource(PoolManager.BattleOverUpgradeItemFilePath);
        // Old children are destroyed before the new card is attached, so the repeated fills from
        // experience refreshes don't stack cards.
        heroRoot.DestroyAllChild();
        heroRoot.AttachChild(item.transform);
        item.GetComponent<BattleOverUpgradeItem>().InitData(false, heroData.HeroId);
        HeroData _HeroData = DataManager.GetBaseHeroData(heroData.HeroId);
        // This hero level, derived from Util.GetCurrMaxID, gates the second weapon below.
        int _heroLevel = Util.GetLevel(Util.GetCurrMaxID(false,_HeroData.Id));
        int _index = 0;
        // _index advances only when a weapon is shown, so skipped slots leave no gaps. For
        // example, slots [A, locked Weapon2, C] fill roots 0 and 1 with A and C.
        for (int i = 0; i < 3; i++)
        {
            BattleWeapon _BattleWeapon = heroData.Weapons[i];

            // The hero's Weapon2ID weapon stays hidden until the hero level reaches
            // Weapon2OpenLevel.
            if (_BattleWeapon != null && _BattleWeapon.WeaponId == _HeroData.Weapon2ID && _heroLevel < _HeroData.Weapon2OpenLevel)
            {
                continue;
            }


            // An empty slot, or one with WeaponId 0, shows nothing.
            if (_BattleWeapon == null || _BattleWeapon.WeaponId == 0)
                continue;

            heroWeaponRoot[_index].DestroyAllChild();
            GameObject _item = PoolManager.Instance.BorrowResource(PoolManager.BattleOverUpgradeItemFilePath);
            heroWeaponRoot[_index].AttachChild(_item.transform);
            _item.GetComponent<BattleOverUpgradeItem>().InitData(true, _BattleWeapon.WeaponId);
            _index++;
        }

        // The same card and weapon fill runs for the Hero00 slot, but only when the team has it;
        // otherwise heroRoot0 is left untouched.
        if (GameRunningData.Instance.BattleHeroTeam.ContainsKey((int)FightPos.Hero00))
        {
            BattleHeroData heroData0 = GameRunningData.Instance.BattleHeroTeam[(int)FightPos.Hero00];
            GameObject item0 = PoolManager.Instance.BorrowResource(PoolManager.BattleOverUpgradeItemFilePath);
            heroRoot0.DestroyAllChild();
            heroRoot0.AttachChild(item0.transform);
            item0.GetComponent<BattleOverUpgradeItem>().InitData(false, heroData0.HeroId);
            HeroData _HeroData0 = DataManager.GetBaseHeroData(heroData0.HeroId);
            int _heroLevel0 = Util.GetLevel(Util.GetCurrMaxID(false, _HeroData0.Id));
            int _index0 = 0;
            for (int i = 0; i < 3; i++)
            {
                BattleWeapon _BattleWeapon0 = heroData0.Weapons[i];

                if (_BattleWeapon0 != null && _BattleWeapon0.WeaponId == _HeroData0.Weapon2ID && _heroLevel0 < _HeroData0.Weapon2OpenLevel)
                {
                    continue;
                }

                if (_BattleWeapon0 == null || _BattleWeapon0.WeaponId == 0)
                    continue;

                heroWeaponRoot0[_index0].DestroyAllChild();
                GameObject _item0 = PoolManager.Instance.BorrowResource(PoolManager.BattleOverUpgradeItemFilePath);
                heroWeaponRoot0[_index0].AttachChild(_item0.transform);
                _item0.GetComponent<BattleOverUpgradeItem>().InitData(true, _BattleWeapon0.WeaponId);
                _index0++;
            }
        }


        bool _BtnNextVisible = true;
        bool _BtnAgainVisible = true;
        string _RedText = string.Empty;

        // When LastResult is false, the next-level button is hidden.
        if (!GameRunningData.Instance.LastResult)
        {
            _BtnNextVisible = false;
            _BtnAgainVisible = true;
        }
        else
        {
            LevelData _LevelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);

            // Type-2 levels never show Next, and Again depends on the attempts left in their
            // Util.GetTJLType group. Type 4 below works the same way using group 8.
            if (_LevelData.Type == 2)
            {
                _BtnNextVisible = false;
                _BtnAgainVisible = GameRunningData.GetTJLTypeCount(Util.GetTJLType(_LevelData.Id)) > 0;
            }
            else if (_LevelData.Type == 4)
            {
                _BtnNextVisible = false;
                _BtnAgainVisible = GameRunningData.GetTJLTypeCount(8) > 0;
            }
            else if (_LevelData.Type == 1)
            {
                // For type 1, if CurrLevel is above the saved Last_Level, an unlock title is
                // looked up in the PlayerUpgrades row keyed by LevelId.
                int _Last_Level = GameRunningData.LoadData(Pref_Key.Last_Level.ToString(), 1);
                if (_Last_Level < GameRunningData.Instance.CurrLevel)
                {
                    PlayerUpgradesData _PlayerUpgrades = DataManager.PlayerUpgrades.GetObject(GameRunningData.Instance.LevelId);
                    if (_PlayerUpgrades != null && !string.IsNullOrEmpty(_PlayerUpgrades.UnLockTitle))
                    {
                        _RedText = string.Format(GlobalText.BattleOverUpgrade_Unlock, _PlayerUpgrades.UnLockTitle);
                    }
                }

                // The next level is the one with id LevelId + 1; if it doesn't exist or its zone
                // is locked, Next is hidden.
                LevelData _NextLevelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId + 1);
                if (_NextLevelData == null || Util.ZoneIsLock(_NextLevelData.ZoneId))
                {
                    _BtnNextVisible = false;
                }
            }
            else if (_LevelData.Type == 3)
            {
                // For type 3, Again needs attempts left on this level. Next needs the following
                // level to exist, to be unlocked and to have attempts of its own.
                _BtnAgainVisible = GameRunningData.GetHardLevelCount(_LevelData.Id) > 0;

                LevelData _NextLevelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId + 1);
                if (_NextLevelData == null || Util.ZoneIsLock(_NextLevelData.ZoneId))
                {
                    _BtnNextVisible = false;
                }
                else
                {
                    _BtnNextVisible = GameRunningData.GetHardLevelCount(_LevelData.Id + 1) > 0;
                }
            }
        }
        
        // Next also needs a finished quest and a living hero with life above 0.
        btn_NextLevel.gameObject.SetActive(_BtnNextVisible && BattleScene.Instance.quest.isFinished && BattleScene.Instance.hero.life > 0);    
    }

    public override void OnEnable()
    {
        base.OnEnable();

        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshGoldAndGem);
        // An experience change reruns the full fill, rebuilding every card.
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), InitAllData);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_FIGHTING.ToString(), RefreshFighting);

        InitAllData();
    }

    public override void OnDisable()
    {
        base.OnDisable();

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), InitAllData);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshGoldAndGem);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_FIGHTING.ToString(), RefreshFighting);
    }

    void RefreshGoldAndGem()
    {
        m_Price.UpdatePrice();
    }

    void RefreshFighting()
    {
        fighting.text = FightingControler.GetAllFighting().ToString();
    }

    public void NextLevel()
    {
        // The next level is the one with id LevelId + 1; OpenLevel handles it being missing.
        OpenLevel(DataManager.Levels.GetObject(GameRunningData.Instance.LevelId + 1));
    }

    public void Again()
    {
        LevelData _LevelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
        OpenLevel(_LevelData);
    }

    void OpenLevel(LevelData m_LevelData)
    {
        // A missing or zone-locked level shows the LevelNotOpened tip and loads nothing.
        if (m_LevelData == null || Util.ZoneIsLock(m_LevelData.ZoneId))
        {
            SimpleDialog Panel_SimpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            Panel_SimpleDialog.ShowTips(GlobalText.LevelNotOpened);
            return;
        }

        // Type 3 checks attempts for this level, and type 2 checks its Util.GetTJLType group. With
        // zero left, the NotEnoughTimes tip shows and nothing loads.
        if (m_LevelData.Type == 3)
        {
            if (GameRunningData.GetHardLevelCount(m_LevelData.Id) <= 0)
            {
                SimpleDialog Panel_SimpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
                Panel_SimpleDialog.ShowTips(GlobalText.NotEnoughTimes);
                return;
            }
        }
        else if (m_LevelData.Type == 2)
        {
            if (GameRunningData.GetTJLTypeCount(Util.GetTJLType(m_LevelData.Id)) <= 0)
            {
                SimpleDialog Panel_SimpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
                Panel_SimpleDialog.ShowTips(GlobalText.NotEnoughTimes);
                return;
            }
        }

        // LevelId changes only after every check passes, so a rejected level leaves the current id
        // intact.
        GameRunningData.Instance.LevelId = m_LevelData.Id;

        CollectInfoManager.LevelStart(new string[] { GameRunningData.Instance.LevelId.ToString() });

        AudioManager.PlaySound(AudioManager.ClickFilePath, 0.1f, 1);

        // LastResult is reset to true before the battle scene loads.
        GameRunningData.Instance.LastResult = true;
        Loading Panel_Loading = HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading;
        Panel_Loading.ApplicationLoadLevel(SceneName.Battle);
    }

    public override void CloseOwn()
    {
        base.CloseOwn();
        // Closing the window returns to the Level scene through the loading panel.
        Loading Panel_Loading = HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading;
        Panel_Loading.ApplicationLoadLevel(SceneName.Level);
    }
}
