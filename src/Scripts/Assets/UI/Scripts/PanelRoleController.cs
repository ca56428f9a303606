/*
 * Drives a hero detail panel with a role tab and four weapon tabs. InitData loads the selected
 * hero's current and next upgrade and star records into fields. The tab handlers record whether a
 * role or a weapon is shown and call RefreshRoleInfo or ShowWeaponInfo, and OnButtonClick,
 * subscribed to MainButton.OnGroupButtonClick while the panel is enabled, switches the right-hand
 * pane between upgrade, star-up and skin views. Purchase handlers spend gold, gems or fragments,
 * write the new record ids into GameRunningData, save, broadcast refresh messages and reload the
 * panel through InitData or ShowWeaponInfo. The hero model is spawned by a coroutine only once
 * HeroRoot is active, which OnWinAnimEnd does after the window animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Linq.Expressions;
using System;

public class PanelRoleController : BaseWin
{
    /// <summary>
    /// InitData passes the current hero's PrefabName to SetChildActive on every root listed here.
    /// </summary>
    public Transform[] RoleInfos;//hero root

    /// <summary>
    /// Selection marker that each tab handler moves vertically. Its parent also holds the five tab
    /// backgrounds, which SetLeftTabWidth resizes by path.
    /// </summary>
    public Transform TipSelected;
    public UILabel Name;
    public UILabel Name2;
    public UILabel Lv;
    public UILabel OverallNum;
    public Transform StarRoot;
    public Transform HeroRoot;

    public Transform RoleInfoRoot;//右边2个
    public Transform WeaponInfoRoot;
    public Transform BtnTabs;
    public GameObject BtnUpgrade;
    public GameObject BtnUpStar;
    public GameObject BtnSkin;

    public Transform HeroPropertyRoot;//英雄属性
    public Transform WeaponSkinRoot;
    

    public Transform UpgradeOp;
    public Transform UpStarOp;

    public UILabel HealthText1;
    public UILabel SpeedText1;
    public UILabel ArmorText1;
    public UILabel DamageText1;

    public UILabel HealthText2;
    public UILabel SpeedText2;
    public UILabel ArmorText2;
    public UILabel DamageText2;

    /// <summary>
    /// Shared price widget. ShowNextInfoInLevel fills it with the hero upgrade cost, and
    /// ShowWeaponUpgradeInfo fills it with the weapon upgrade cost or hides it at the top level.
    /// </summary>
    public PriceIconNew UpLevel_price;

    /// <summary>
    /// Shared by hero and weapon star-up. Its text shows owned fragments against required
    /// fragments, coloured green when there are enough and red otherwise.
    /// </summary>
    public UILabel FragmentNum;


    public Transform WeaponRoot;
    public Transform WeaponSkin1;
    public Transform WeaponSkin2;
    public Transform BtnSkinEquip;

    public Transform Weapon2Root;
    public Transform UniqueSkillRoot;

    public Transform WeaponUpgradeRoot;
    public Transform WeaponUpstarRoot;

    /// <summary>
    /// Shown only when the current weapon has a next level. ShowWeaponInfo picks its A and B child
    /// variants from HXController flags.
    /// </summary>
    public Transform WeaponOneKeyToTopLv;

    public UILabel Weapon2OpenLevelDesc;
    public UILabel UniqueSkillOpenLevelDesc;

    public Transform BtnHeroPre;
    public Transform BtnHeroNext;

    /// <summary>
    /// Decides whether OnButtonClick, OnUpgradeClick and OnUpstarClick act on the hero or on the
    /// current weapon.
    /// </summary>
    PanelRoleShowType _currentShowType = PanelRoleShowType.Role;//当前界面类型

    HeroData _heroData;//当前选中的英雄
    /// <summary>
    /// Current owned upgrade record for the hero. When its ToId is not above zero,
    /// ShowNextInfoInLevel treats the hero as being at the top level and hides the upgrade
    /// controls.
    /// </summary>
    HeroUpgrades _heroUpgradeData;
    /// <summary>
    /// Supplies the stats previewed for the next level in ShowNextInfoInLevel.
    /// </summary>
    HeroUpgrades _toHeroUpgradeData;
    /// <summary>
    /// Null when the hero is at its maximum star. That hides the star-up preview and button, and
    /// makes OnUpstarHero do nothing.
    /// </summary>
    HeroStarUprades _heroStarUpgradData;
    HeroStarData _heroStarData;
    HeroStarData _toHeroStarData;
    /// <summary>
    /// Remembered so that refresh paths such as BuyGiftSuccess, OnClickSkinEquip and the weapon
    /// purchase handlers redraw the same weapon tab.
    /// </summary>
    int _currentWeaponId;

    WeaponData _weaponData;
    WeaponUpgrades _weaponUpgradeData;
    WeaponUpgrades _toWeaponUpgrades;
    WeaponStarData _weaponUpstarData;
    WeaponStarData _toWeaponUpstarData;
    /// <summary>
    /// Null, together with _toWeaponUpstarData, when the weapon's star level has reached
    /// Util.GetMaxStar. ShowWeaponUpstarInfo and OnUpstarWeapon key off this null.
    /// </summary>
    WeaponStarUpgrades _weaponStarUpgradesData;


    /// <summary>
    /// Stays false until the first InitData call, and OnButtonClick ignores every event until then.
    /// It is set even when InitData receives null.
    /// </summary>
    bool _mInitFlag = false;

    /// <summary>
    /// Display scale for the spawned hero model, keyed by prefab name. ShowHeroRoot reads it with
    /// the indexer, so every hero that gets shown needs an entry here.
    /// </summary>
    Dictionary<string,Vector3> _heroRootScale = new Dictionary<string, Vector3>()
    {
        {"LongYi",new Vector3(160f,160f,1f)},
        {"WeiFuZi",new Vector3(135f,135f,1f)},
        {"LongKe",new Vector3(130f,130f,1f)},
    };

    /// <summary>
    /// Key of the last hero model requested: the hero id followed by the gold skin flag. For
    /// example, id 1001 with the flag false gives "1001False". RefreshRoleInfo respawns the model
    /// only when this key changes.
    /// </summary>
    string _showHeroPreStr;

    public override void OnEnable()
    {
        base.OnEnable();
        // Added here and removed in OnDisable, so a disabled panel receives no group button
        // events.
        MainButton.OnGroupButtonClick += OnButtonClick;

        // The model root stays hidden until OnWinAnimEnd, so RefreshRoleInfo skips spawning while
        // the window animation runs.
        HeroRoot.gameObject.SetActive(false);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    /// <summary>
    /// Loads all hero-side state for heroData and can open the role tab. Callers that redraw the
    /// role pane themselves, such as OnUpstarHero, pass isOnClickRole as false so the upgrade tab
    /// is not reselected.
    /// </summary>
    public void InitData(HeroData heroData,bool isOnClickRole=true)
    {
        _mInitFlag = true;
        _heroData = heroData;

        if (_heroData == null)
        {
            return;
        }
        // Guarantees an entry for this hero. Later code reads GoldWeaponSkinEquip[_heroData.Id]
        // through the indexer without checking for the key.
        if (!GameRunningData.Instance.GoldWeaponSkinEquip.ContainsKey(_heroData.Id))
        {
            GameRunningData.Instance.GoldWeaponSkinEquip[_heroData.Id] = false;
        }

        foreach (Transform item in RoleInfos)
        {
            item.SetChildActive(_heroData.PrefabName);
        }
        // Lock captions show the level at which the second weapon and the unique skill open.
        Weapon2OpenLevelDesc.text =string.Format( GlobalText.LockDesc1, _heroData.Weapon2OpenLevel);
        UniqueSkillOpenLevelDesc.text =string.Format( GlobalText.LockDesc1, _heroData.UniqueSkillOpenLevel);
        //当前等级最大的已拥有   或者最最低级的
        _heroUpgradeData = HeroControler.Instance.GetOwnMaxHeroOtherData(_heroData.Id);
        //这个等级的下一级没有拥有
        if(_heroUpgradeData.ToId>0)
        {
            // With a next level, its record is fetched by ToId with false as the second argument.
            // At the top level the else branch fetches with the hero id and true instead, so
            // _toHeroUpgradeData is reassigned on both paths.
            _toHeroUpgradeData = HeroControler.Instance.GetOwnMaxHeroOtherData(_heroUpgradeData.ToId, false);
        }
        else
        {
            _toHeroUpgradeData = HeroControler.Instance.GetOwnMaxHeroOtherData(_heroData.Id, true);
        }

        // starId is the hero's current maximum star id. When its level reaches GetMaxStar, the
        // star upgrade record becomes null; otherwise both that record and the target star data
        // are looked up.
        int starId = Util.GetCurMaxStarID(false, _heroData.Id);
        _heroStarData = DataManager.HeroStars.GetObject(starId);
        if (Util.GetLevel(starId) >= Util.GetMaxStar(false, _heroData.Id))
        {
            _heroStarUpgradData = null;
        }
        else
        {
            _heroStarUpgradData = DataManager.HeroStarUpgrades.GetObject(starId);
            _toHeroStarData = DataManager.HeroStars.GetObject(_heroStarUpgradData.ToId);
        }

        if (isOnClickRole)
        {
            OnClickRole();
        }

        //是否显示切换英雄箭头
        CheckHeroArrow();
    }

    /// <summary>
    /// Resets all five tab backgrounds to width 115, then widens the one picked by type to 142. The
    /// order is 0 role, 1 favorite weapon, 2 weapon one, 3 weapon two, 4 unique skill, matching the
    /// five click handlers; any other value leaves all five at 115. The children are found by path,
    /// so renaming them in the prefab makes Find return null here.
    /// </summary>
    void SetLeftTabWidth(int type)
    {
        //横版时宽度
        TipSelected.parent.Find("Btn_Role/Btn_RoleBg").GetComponent<UIWidget>().width =115;
        TipSelected.parent.Find("Btn_Weapon1/Btn_Weapon1Bg").GetComponent<UIWidget>().width = 115;
        TipSelected.parent.Find("Btn_Weapon2/Btn_Weapon2Bg").GetComponent<UIWidget>().width = 115;
        TipSelected.parent.Find("Btn_Weapon3/Btn_Weapon3Bg").GetComponent<UIWidget>().width = 115;
        TipSelected.parent.Find("Btn_Weapon4/Btn_Weapon4Bg").GetComponent<UIWidget>().width = 115;
        switch (type)
        {
            case 0:
                //横版宽度
                TipSelected.parent.Find("Btn_Role/Btn_RoleBg").GetComponent<UIWidget>().width = 142;
                break;

            case 1:
                //横版宽度
                TipSelected.parent.Find("Btn_Weapon1/Btn_Weapon1Bg").GetComponent<UIWidget>().width = 142;
                break;

            case 2:
                //横版宽度
                TipSelected.parent.Find("Btn_Weapon2/Btn_Weapon2Bg").GetComponent<UIWidget>().width = 142;
                break;

            case 3:
                //横版宽度
                TipSelected.parent.Find("Btn_Weapon3/Btn_Weapon3Bg").GetComponent<UIWidget>().width = 142;
                break;

            case 4:
                //横版宽度
                TipSelected.parent.Find("Btn_Weapon4/Btn_Weapon4Bg").GetComponent<UIWidget>().width = 142;
                break;

        }
    }

    public void OnClickRole()
    {
        _currentShowType = PanelRoleShowType.Role;

        // Marker and tab strip move before the null check, so the tab visuals change even when no
        // hero is loaded. RefreshRoleInfo(true) then also selects the upgrade pane.
        TipSelected.localPosition = new Vector3(TipSelected.localPosition.x, 146f);
        BtnTabs.localPosition = new Vector3(0f, BtnTabs.localPosition.y);
        SetLeftTabWidth(0);
        if (_heroData == null)
        {
            return;

        }
        
        RefreshRoleInfo(true);
    }

    /// <summary>
    /// 最爱的武器
    /// </summary>
    public void OnClickFavoriteWeapon()
    {
        // Same pattern as OnClickRole, but for the favorite weapon. The marker goes to y 72 and
        // the tab strip shifts 80 units left; this is the only tab that moves the strip off x 0.
        _currentShowType = PanelRoleShowType.Weapon;

        TipSelected.localPosition = new Vector3(TipSelected.localPosition.x, 72f);
        BtnTabs.localPosition = new Vector3(0f- 80f, BtnTabs.localPosition.y);
        SetLeftTabWidth(1);
        if (_heroData == null)
        {
            return;

        }
        ShowWeaponInfo(_heroData.FavoriteWeaponID,true);
    }

    public void OnClickWeapon1()
    {
        // The weapon tabs differ only in marker height (-3, -75, -147), their SetLeftTabWidth
        // index, and which of the hero's weapon ids they pass to ShowWeaponInfo.
        _currentShowType = PanelRoleShowType.Weapon;

        TipSelected.localPosition = new Vector3(TipSelected.localPosition.x, -3f);
        BtnTabs.localPosition = new Vector3(0f, BtnTabs.localPosition.y);
        SetLeftTabWidth(2);
        if (_heroData == null)
        {
            return;
        }
        ShowWeaponInfo(_heroData.Weapon1ID,true);
    }

    public void OnClickWeapon2()
    {
        _currentShowType = PanelRoleShowType.Weapon;

        TipSelected.localPosition = new Vector3(TipSelected.localPosition.x, -75f);
        BtnTabs.localPosition = new Vector3(0f, BtnTabs.localPosition.y);
        SetLeftTabWidth(3);
        if (_heroData == null)
        {
            return;
        }
        ShowWeaponInfo(_heroData.Weapon2ID,true);

    }

    public void OnClickUniqueSkill()
    {
        _currentShowType = PanelRoleShowType.Weapon;

        TipSelected.localPosition = new Vector3(TipSelected.localPosition.x, -147f);
        BtnTabs.localPosition = new Vector3(0f, BtnTabs.localPosition.y);
        SetLeftTabWidth(4);
        if (_heroData == null)
        {
            return;
        }
        ShowWeaponInfo(_heroData.UniqueSkillWeaponID,true);
    }


    IEnumerator ShowHeroRoot()
    {
        // Clears the previous model and waits 0.1 seconds of scaled time. It then spawns the hero
        // holding its favorite weapon under HeroRoot.
        HeroRoot.DestroyAllChild();
        yield return new WaitForSeconds(0.1f);
        Transform trans = Util.ShowHero(_heroData, _heroData.FavoriteWeaponID, HeroRoot,false);
            
        // The spawned transform must carry a BoxCollider2D; it is disabled here.
        trans.GetComponent<BoxCollider2D>().enabled = false;
        // Scale comes from _heroRootScale by prefab name and is applied to the root, not to the
        // model.
        HeroRoot.localScale = _heroRootScale[_heroData.PrefabName];
    }

    void RefreshRoleInfo(bool isShowUpgrade=true)
    {
        // Fills the role pane from live data rather than the cached records. Level comes from
        // Util.GetCurrMaxID, overall and stats come from HeroControler, and stars come from the
        // current star id.
        RoleInfoRoot.gameObject.SetActive(true);
        WeaponInfoRoot.gameObject.SetActive(false);
        // The skin button is hidden and its MainButton state cleared, because the skin tab exists
        // only for the favorite weapon.
        BtnSkin.SetActive(false);

        BtnSkin.GetComponent<MainButton>().Set(false);

        Name.text = _heroData.Name;
        Name2.text = _heroData.Name;
        //形象
        if (_showHeroPreStr != _heroData.Id.ToString()+ GameRunningData.Instance.GoldWeaponSkinEquip[_heroData.Id])
        {
            // The model is respawned only when the hero or its gold skin flag changed. If HeroRoot
            // is still hidden, the key below is updated anyway and OnWinAnimEnd does the spawn.
            if(HeroRoot.gameObject.activeSelf)
            {
                StartCoroutine(ShowHeroRoot());
            }
            _showHeroPreStr = _heroData.Id.ToString() + GameRunningData.Instance.GoldWeaponSkinEquip[_heroData.Id];
        }

        //等级
        int heroLv= Util.GetLevel(Util.GetCurrMaxID(false, _heroData.Id));
        Lv.text = heroLv.ToString();

        //总览
        OverallNum.text = HeroControler.Instance.GetCurFinalOverall(_heroData).ToString();

        int heroStarId = Util.GetCurMaxStarID(false, _heroData.Id);
        // Stars shows the count derived from the current star id, and StarBg shows the hero's
        // maximum star count.
        TransformExtension.SetChildActiveForStar(StarRoot.Find("Stars"),Util.GetWeaponHeroLevelID(heroStarId));
        TransformExtension.SetChildActiveForStar(StarRoot.Find("StarBg"), _heroData.MaxStar);

        //属性
        DamageText1.text = HeroControler.Instance.GetCurDisplayFinalDamage(_heroData).ToString();
        HealthText1.text = HeroControler.Instance.GetCurDisplayFinalLife(_heroData).ToString();
        ArmorText1.text = HeroControler.Instance.GetCurDisplayFinalArmor(_heroData).ToString();
        SpeedText1.text = HeroControler.Instance.GetCurDisplayFinalSpeed(_heroData).ToString();

        //左侧2武器
        if (heroLv >= _heroData.Weapon2OpenLevel)
        {
            // The second weapon unlocks at Weapon2OpenLevel: the lock overlay hides and the tab
            // collider turns on so it can be clicked. Below that level the collider is off. The
            // unlock is reported to CollectInfoManager on each refresh where the level meets the
            // threshold.
            Weapon2Root.Find("Lock").gameObject.SetActive(false);
            Weapon2Root.GetComponent<BoxCollider2D>().enabled = true;
            CollectInfoManager.WeaponUnlockSuccess(new string[] { _heroData.Weapon2ID.ToString() });
        }
        else
        {
            Weapon2Root.Find("Lock").gameObject.SetActive(true);
            Weapon2Root.GetComponent<BoxCollider2D>().enabled = false;
        }
        //武器技能
        if (heroLv >= _heroData.UniqueSkillOpenLevel)
        {
            // Same unlock rule for the unique skill tab, using UniqueSkillOpenLevel.
            UniqueSkillRoot.Find("Lock").gameObject.SetActive(false);
            UniqueSkillRoot.GetComponent<BoxCollider2D>().enabled = true;
            CollectInfoManager.WeaponUnlockSuccess(new string[] { _heroData.UniqueSkillWeaponID.ToString() });
        }
        else
        {
            UniqueSkillRoot.Find("Lock").gameObject.SetActive(true);
            UniqueSkillRoot.GetComponent<BoxCollider2D>().enabled = false;
        }

        //显示右边升级
        if (isShowUpgrade)
        {
            // Skipped when isShowUpgrade is false, as after a hero star-up where the star pane
            // must stay open.
            BtnUpgrade.GetComponent<MainButton>().OnClick();
        }

    }

    void ShowNextInfoInLevel()
    {
        // Previews the next level's stats by combining the next upgrade record with the current
        // star data, the reverse of ShowNextInfoInStar. At the top level, toLevel falls back to
        // the level of FromId and the second stat column is hidden, though its text is still
        // written below.
        int toLevel=0;//下个级别等级

        if (_heroUpgradeData.ToId > 0)
        {
            toLevel = Util.GetLevel(_heroUpgradeData.ToId);

            UpLevel_price.UpdatePrice(new PriceItem(_heroUpgradeData.Gold, _heroUpgradeData.Gems, 0));
            UpgradeOp.Find("TopTip").gameObject.SetActive(false);
            UpgradeOp.Find("Btn_Upgrade").gameObject.SetActive(true);
            UpgradeOp.Find("Price").gameObject.SetActive(true);
            DamageText2.gameObject.SetActive(true);
            HealthText2.gameObject.SetActive(true);
            ArmorText2.gameObject.SetActive(true);
            SpeedText2.gameObject.SetActive(true);
        }
        else
        {
            toLevel = Util.GetLevel(_heroUpgradeData.FromId);

            UpgradeOp.Find("TopTip").gameObject.SetActive(true);
            UpgradeOp.Find("Btn_Upgrade").gameObject.SetActive(false);
            UpgradeOp.Find("Price").gameObject.SetActive(false);
            DamageText2.gameObject.SetActive(false);
            HealthText2.gameObject.SetActive(false);
            ArmorText2.gameObject.SetActive(false);
            SpeedText2.gameObject.SetActive(false);
        }

        // Util.ParameterFormula gets the level, the upgrade and star display values, and the
        // star's fixed growth. Its result is cast to int, which drops the fraction toward zero;
        // for example, 152.9 shows as 152.
        DamageText2.text = ((int)Util.ParameterFormula(toLevel, _toHeroUpgradeData.DisplayDamage, _heroStarData.DisplayDamage, _heroStarData.DamageFixedGrowth, false)).ToString();
        HealthText2.text = ((int)Util.ParameterFormula(toLevel, _toHeroUpgradeData.DisplayHealth, _heroStarData.DisplayHealth, _heroStarData.LifeFixedGrowth, false)).ToString();
        ArmorText2.text = ((int)Util.ParameterFormula(toLevel, _toHeroUpgradeData.DisplayArmor, _heroStarData.DisplayArmor, _heroStarData.ArmorFixedGrowth, false)).ToString();
        SpeedText2.text = ((int)Util.ParameterFormula(toLevel, _toHeroUpgradeData.DisplaySpeed, _heroStarData.DisplaySpeed, _heroStarData.MoveSpeedFixedGrowth, false)).ToString();
    }

    void ShowNextInfoInStar()
    {
        // Previews the next star at the unchanged current level by pairing _heroUpgradeData with
        // _toHeroStarData. A null star upgrade record means maximum star, so only the top tip is
        // shown.
        if (_heroStarUpgradData != null)
        {
            DamageText2.gameObject.SetActive(true);
            HealthText2.gameObject.SetActive(true);
            ArmorText2.gameObject.SetActive(true);
            SpeedText2.gameObject.SetActive(true);
            int heroLv = Util.GetLevel(Util.GetCurrMaxID(false, _heroData.Id));
            DamageText2.text = ((int)Util.ParameterFormula(heroLv, _heroUpgradeData.DisplayDamage, _toHeroStarData.DisplayDamage, _toHeroStarData.DamageFixedGrowth, false)).ToString();
            HealthText2.text = ((int)Util.ParameterFormula(heroLv, _heroUpgradeData.DisplayHealth, _toHeroStarData.DisplayHealth, _toHeroStarData.LifeFixedGrowth, false)).ToString();
            ArmorText2.text = ((int)Util.ParameterFormula(heroLv, _heroUpgradeData.DisplayArmor, _toHeroStarData.DisplayArmor, _toHeroStarData.ArmorFixedGrowth, false)).ToString();
            SpeedText2.text = ((int)Util.ParameterFormula(heroLv, _heroUpgradeData.DisplaySpeed, _toHeroStarData.DisplaySpeed, _toHeroStarData.MoveSpeedFixedGrowth, false)).ToString();
            // Green when the owned hero fragments cover the requirement, red otherwise.
            if (FragmentUtils.GetHeroFragment(_heroData.Id) >= _heroStarUpgradData.Fragment)
            {
                FragmentNum.color = Color.green;
            }
            else
            {
                FragmentNum.color = Color.red;
            }
            // GlobalText.LevelText receives the owned count first and the required count second.
            FragmentNum.text = string.Format(GlobalText.LevelText, FragmentUtils.GetHeroFragment(_heroData.Id), _heroStarUpgradData.Fragment);
            UpStarOp.Find("TopTip").gameObject.SetActive(false);
            UpStarOp.Find("Btn_Upstar").gameObject.SetActive(true);
            UpStarOp.Find("Fragment").gameObject.SetActive(true);
        }
        else
        {
           DamageText2.gameObject.SetActive(false);
           HealthText2.gameObject.SetActive(false);
           ArmorText2.gameObject.SetActive(false);
           SpeedText2.gameObject.SetActive(false);
            UpStarOp.Find("TopTip").gameObject.SetActive(true);
            UpStarOp.Find("Btn_Upstar").gameObject.SetActive(false);
            UpStarOp.Find("Fragment").gameObject.SetActive(false);
        }

    }


    public void OnButtonClick(int Group, int which)
    {
        // Handles presses from the Hero button group only, and only after InitData has run.
        if ((Group != (int)ButtonEnum.ButtonGroup.Hero) || !_mInitFlag)
        {
            return;
        }

        // All right-hand panes are hidden first so that only the chosen one is re-enabled. which 1
        // is upgrade, 2 is star-up, and 3 is skin in weapon mode only; in role mode, 3 leaves just
        // the property pane.
        HeroPropertyRoot.gameObject.SetActive(false);
        WeaponSkinRoot.gameObject.SetActive(false);
        UpgradeOp.gameObject.SetActive(false);
        UpStarOp.gameObject.SetActive(false);
        WeaponUpgradeRoot.gameObject.SetActive(false);
        WeaponUpstarRoot.gameObject.SetActive(false);

        if (_currentShowType == PanelRoleShowType.Role)
        {
            HeroPropertyRoot.gameObject.SetActive(true);

            if (which == 1)
            {                
                UpgradeOp.gameObject.SetActive(true);
                ShowNextInfoInLevel();
            }
            else if (which == 2)
            {               
                UpStarOp.gameObject.SetActive(true);
                ShowNextInfoInStar();
            }
 
        }
        else if (_currentShowType == PanelRoleShowType.Weapon)
        {
            if (which == 1)
            {
                UpgradeOp.gameObject.SetActive(true);
                WeaponUpgradeRoot.gameObject.SetActive(true);
                ShowWeaponUpgradeInfo();
            }
            else if (which == 2)
            {
                UpStarOp.gameObject.SetActive(true);
                WeaponUpstarRoot.gameObject.SetActive(true);
                ShowWeaponUpstarInfo();

            }
            else if (which == 3)
            {
                WeaponSkinRoot.gameObject.SetActive(true);
                ShowFavoriteWeaponSkin();
            }

        }
    }


    void ShowFavoriteWeaponSkin()
    {
        // Builds two previews of _weaponData side by side: the plain skin with ShowSkin(0) and the
        // gold skin with ShowSkin(1). Each is borrowed from PoolManager after its slot is cleared.
        // The method then marks which preview is equipped and selects it through OnClickSkin.
        WeaponSkin1.Find("Name").GetComponent<UILabel>().text = _weaponData.Name;
        WeaponSkin1.Find("SkinRoot").DestroyAllChild();
        Transform weaponTrans1 = PoolManager.Instance.BorrowResource(_weaponData.IconPrefab).transform;
        WeaponSkin1.Find("SkinRoot").AttachChild(weaponTrans1, true);
        weaponTrans1.localPosition = Vector3.zero;
        weaponTrans1.localScale = Vector3.one;
        // The pooled prefab must carry Weapon. Weapon_Hero is optional, and only when present does
        // it receive the skin index.
        weaponTrans1.GetComponent<Weapon>().updateUI(_weaponData, null);
        Weapon_Hero wh1 = weaponTrans1.GetComponent<Weapon_Hero>();
        if (wh1!=null)
        {
            wh1.updateUI(_weaponData, null); 
            wh1.ShowSkin(0);
        }

        // Raises every UI2DSprite under the borrowed preview by three depth units, the same offset
        // ShowWeaponInfo uses for its weapon icon.
        foreach (var item in weaponTrans1.GetComponentsInChildren<UI2DSprite>())
        {
            item.depth = item.depth + 3;
        }


        // The second preview's name is a fixed prefix followed by the weapon name.
        WeaponSkin2.Find("Name").GetComponent<UILabel>().text = "黄金" + _weaponData.Name;
        WeaponSkin2.Find("SkinRoot").DestroyAllChild();
        Transform weaponTrans2 = PoolManager.Instance.BorrowResource(_weaponData.IconPrefab).transform;
        WeaponSkin2.Find("SkinRoot").AttachChild(weaponTrans2, true);
        weaponTrans2.localPosition = Vector3.zero;
        weaponTrans2.localScale = Vector3.one;
        weaponTrans2.GetComponent<Weapon>().updateUI(_weaponData, null);
        Weapon_Hero wh2 = weaponTrans2.GetComponent<Weapon_Hero>();
        if (wh2 != null)
        {
            wh2.updateUI(_weaponData, null);
            wh2.ShowSkin(1);
        }

        foreach (var item in weaponTrans2.GetComponentsInChildren<UI2DSprite>())
        {
            item.depth = item.depth + 3;
        }

        // Have, Buy and both equipped markers are cleared first, so only the branch below
        // re-enables them. Ownership of the gold skin is a single global flag, while the equipped
        // choice is stored per hero id.
        WeaponSkin2.Find("Have").gameObject.SetActive(false);
        WeaponSkin2.Find("Buy").gameObject.SetActive(false);
        WeaponSkin1.Find("SkinEquiped").gameObject.SetActive(false);
        WeaponSkin2.Find("SkinEquiped").gameObject.SetActive(false);
        if (!GameRunningData.Instance.GoldWeaponSkinIsBuy)
        {
            WeaponSkin2.Find("Buy").gameObject.SetActive(true);

            WeaponSkin1.Find("SkinEquiped").gameObject.SetActive(true);
            OnClickSkin(WeaponSkin1);
        }
        else
        {
            if (GameRunningData.Instance.GoldWeaponSkinEquip[_heroData.Id])
            {
                WeaponSkin2.Find("SkinEquiped").gameObject.SetActive(true);
                OnClickSkin(WeaponSkin2);
            }
            else
            {
                WeaponSkin1.Find("SkinEquiped").gameObject.SetActive(true);
                OnClickSkin(WeaponSkin1);
            }
        }

    }

    public void Buy()
    {
        // Opens the gift window for gift record 29, with BuyGiftSuccess as the completion
        // callback.
        GiftData gift = DataManager.GiftDatas.GetObject(29);
        (HudManager.Instance.OpenHud(HudType.GiftWeapon).BaseWin as Gift).Show(gift, BuyGiftSuccess);
    }

    void BuyGiftSuccess()
    {
        // After a gift purchase, the skin previews and the current weapon pane are redrawn; the
        // weapon pane is redrawn without reselecting the upgrade tab.
        ShowFavoriteWeaponSkin();
        ShowWeaponInfo(_currentWeaponId,false);

    }


    /// <summary>
    /// 升级按钮 配置到英雄主按钮
    /// </summary>
    public void OnUpgradeClick()
    {
        // Routes the shared upgrade button to the hero or to the current weapon, according to
        // _currentShowType.
        if (_currentShowType == PanelRoleShowType.Role)
        {
            OnUpgradeHero();
        }
        else if (_currentShowType == PanelRoleShowType.Weapon)
        {
            OnUpgradeWeapon();
        }
    }

    /// <summary>
    /// 升星 
    /// </summary>
    public void OnUpstarClick()
    {
        // Routes the shared star-up button the same way.
        if (_currentShowType == PanelRoleShowType.Role)
        {
            OnUpstarHero();
        }
        else if (_currentShowType == PanelRoleShowType.Weapon)
        {
            OnUpstarWeapon();
        }
    }

    void OnUpgradeHero()
    {
        // Checks run in order. A null record returns. A target level above the saved player level
        // (default 1) shows a limit tip and, 0.01 seconds later, the experience gift. Otherwise
        // the cost is checked.
        if (_heroUpgradeData == null)
        {
            return;
        }
        if (Util.GetLevel(_heroUpgradeData.ToId) > GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1))//玩家等级限制
        {
            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.SimpleText_PlayLevelLimit);
            // Invoke names the method as a string, so OpenGiftDealy must keep that exact name.
            Invoke("OpenGiftDealy",0.01f);
        }
        else
        {
            if (Util.CanBuy(_heroUpgradeData.Gold, _heroUpgradeData.Gems))
            {
                // Cost is subtracted by passing negated gold and gems. The new record id is stored
                // under the hero's original id, and the achievement counter grows by one before
                // saving.
                Util.GetGoldAndGem(-_heroUpgradeData.Gold, -_heroUpgradeData.Gems);
                CollectInfoManager.RoleUpgradeSuccess(new string[] { _heroData.Name, Util.GetLevel(_heroUpgradeData.ToId).ToString() });
                AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f, 1);
                GameRunningData.Instance.HerosUpgradesFlag[Util.GetOriginalID(_heroUpgradeData.FromId)] = _heroUpgradeData.ToId;
                GameRunningData.Instance.AchievementHeroUpgrades++;//成就用 英雄升级

                GameRunningData.Save();


                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.HERO_UPGRADE.ToString(), _heroUpgradeData.ToId);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
                // InitData reloads every cached record and, through OnClickRole, redraws the role
                // pane and selects upgrade. ShowNextInfoInLevel then redraws the preview from the
                // reloaded records.
                InitData(_heroData);
                ShowNextInfoInLevel();
            }
            else
            {
                // Without enough currency, the buy-gems dialog opens with ShowNextInfoInLevel as
                // its callback.
                DialogUIControl.ShowBuyGemsDialog(true, _heroUpgradeData.Gold, _heroUpgradeData.Gems, ShowNextInfoInLevel);
            }
        }
    }

    /// <summary>
    /// 升星
    /// </summary>
    void OnUpstarHero()
    {
        // A null star record means maximum star and does nothing. Without enough fragments, the
        // hero fragment panel opens instead.
        if (_heroStarUpgradData == null)
        {
            return;
        }

        if (FragmentUtils.GetHeroFragment(_heroStarUpgradData.FromId) < _heroStarUpgradData.Fragment)
        {
            //显示英雄碎片界面
            (HudManager.Instance.OpenHud(HudType.PanelGetHero).BaseWin as PanelGetHeroControler).InitUI(_heroData);
        }
        else
        {
            // Fragments are removed by adding the negated requirement to the fragment id mapped
            // from the hero id.
            FragmentUtils.AddFragment(Fragment_Type.Hero,
                FragmentUtils.GetFragmentIDByHeroMechID(_heroData.Id),
                0 - _heroStarUpgradData.Fragment);
            AudioManager.PlaySound(AudioManager.StarUpFilePath, 0.1f, 1);
            // The new star record id is stored under the hero's original id and saved before the
            // broadcasts.
            GameRunningData.Instance.HerosStarsFlag[Util.GetOriginalID(_heroData.Id)] = _heroStarUpgradData.ToId;
            GameRunningData.Save();

            CollectInfoManager.RoleStarSuccess(new string[] { _heroData.Name, Util.GetLevel(_heroStarUpgradData.ToId).ToString() });


            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.HERO_UPGRADE.ToString(), _heroData.Id);
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
            // InitData with false skips OnClickRole, so the upgrade tab is not reselected.
            // RefreshRoleInfo(false) redraws the pane and ShowNextInfoInStar keeps the star
            // preview in view before the success dialog opens.
            InitData(_heroData, false);
            RefreshRoleInfo(false);
            ShowNextInfoInStar();

            (HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowHeroStarSuccess(_heroData.Id);
        }
    }

    void ShowWeaponInfo(int weaponId,bool isShowUpgrade=true)
    {
        // Loads the weapon's cached records and redraws the weapon pane. Every weapon refresh
        // after a purchase or a skin change comes back through here.
        _currentWeaponId = weaponId;

        RoleInfoRoot.gameObject.SetActive(false);
        WeaponInfoRoot.gameObject.SetActive(true);

        // The skin button appears only on the favorite weapon tab. On other tabs its MainButton
        // state is reset before it hides.
        if (weaponId == _heroData.FavoriteWeaponID)
        {
            BtnSkin.SetActive(true);
        }
        else
        {
            BtnSkin.GetComponent<MainButton>().Set(false);
            BtnSkin.SetActive(false);
        }

        _weaponData = DataManager.GetBaseWeaponData(weaponId);

        _weaponUpgradeData = WeaponControler.Instance.GetOwnMaxWeaponOtherData(_weaponData.Id);//当前等级最大的已经拥有  或者最低级的
        // A ToId of zero marks the top level: there is no next record and no one-key button.
        if (_weaponUpgradeData.ToId == 0)//没有下级
        {
            _toWeaponUpgrades = null;

            WeaponOneKeyToTopLv.gameObject.SetActive(false);

        }
        else
        {
            _toWeaponUpgrades = WeaponControler.Instance.GetOwnMaxWeaponOtherData(_weaponUpgradeData.ToId,false);//这个下级没有拥有的值

            
            WeaponOneKeyToTopLv.gameObject.SetActive(true);
            // Two HXController flags for the one-key function pick between the A and B children of
            // its price and confirm parts.
            bool isMoneyNumClear = HXController.Instance.CheckFuncIsActive(EnumHelper.GetDescription(HXController.HxFuncType.OneKeyTopLv), HXController.GiftFuncType.MoneyNumClear);
            bool isShowBuyClear = HXController.Instance.CheckFuncIsActive(EnumHelper.GetDescription(HXController.HxFuncType.OneKeyTopLv), HXController.GiftFuncType.ShowBuyClear);
            WeaponOneKeyToTopLv.Find("Jiage_A").gameObject.SetActive(isMoneyNumClear);
            WeaponOneKeyToTopLv.Find("Jiage_B").gameObject.SetActive(!isMoneyNumClear);
            WeaponOneKeyToTopLv.Find("Ok_A").gameObject.SetActive(isShowBuyClear);
            WeaponOneKeyToTopLv.Find("Ok_B").gameObject.SetActive(!isShowBuyClear);

        }

        int starId = Util.GetCurMaxStarID(true, _weaponData.Id);
        // nextStarId is starId + 1 unless that value is below 100, in which case it becomes starId
        // * 100 + 1. For example, starId 3 gives 301, and starId 301 gives 302.
        int nextStarId = starId + 1;
        if (nextStarId < 100)
        {
            nextStarId = starId * 100 + 1;
        }
        _weaponUpstarData = WeaponControler.Instance.GetWeaponStarData(starId);
        if (Util.GetLevel(starId) >= Util.GetMaxStar(true,_weaponData.Id))
        {
            _toWeaponUpstarData = null;
            _weaponStarUpgradesData = null;
        }
        else
        {
            _toWeaponUpstarData = WeaponControler.Instance.GetWeaponStarData(nextStarId);
            _weaponStarUpgradesData = WeaponControler.Instance.GetWeaponStarUpgradesData(starId);
        }


        Name.text = _weaponData.Name;
        Lv.text = Util.GetLevel(_weaponUpgradeData.FromId).ToString();
        TransformExtension.SetChildActiveForStar(StarRoot.Find("Stars"), Util.GetWeaponHeroLevelID(starId));
        TransformExtension.SetChildActiveForStar(StarRoot.Find("StarBg"), Util.GetMaxStar(true, _weaponData.Id));
        // Overall and damage figures take the hero's gold skin flag, which is why skin changes
        // call this method again.
        OverallNum.text = WeaponControler.Instance.GetCurDisplayFinalOveall(_weaponData.Id, true, GameRunningData.Instance.GoldWeaponSkinEquip[_heroData.Id]).ToString();

        // The old icon is cleared before a fresh one is borrowed from the pool and attached at
        // zero position and unit scale.
        WeaponRoot.DestroyAllChild();
        Transform weaponTrans = PoolManager.Instance.BorrowResource(_weaponData.IconPrefab).transform;
        WeaponRoot.AttachChild(weaponTrans,true);
        weaponTrans.localPosition = Vector3.zero;
        weaponTrans.localScale = Vector3.one;

        // Unlike the skin previews, Weapon_Hero is required here, and it receives the hero before
        // updateUI.
        weaponTrans.GetComponent<Weapon_Hero>().heroData = _heroData;
        weaponTrans.GetComponent<Weapon_Hero>().updateUI(_weaponData, null); 

        //panel
        foreach (var item in weaponTrans.GetComponentsInChildren<UI2DSprite>())
        {
            item.depth = item.depth + 3;
        }

        // The upgrade preview is filled even when the upgrade tab will not be pressed, so its
        // labels stay current.
        ShowWeaponUpgradeInfo();

        if (isShowUpgrade)
        {
            BtnUpgrade.GetComponent<MainButton>().OnClick();
        }
    }

    void ShowWeaponUpgradeInfo()
    {
        // The left column shows the current level and damage. The right column shows the next
        // level, with damage computed from _toWeaponUpgrades and the same star data. At the top
        // level, the right column, price and button are hidden and the top tip is shown.
        WeaponUpgradeRoot.Find("WeaponLv1/LevelText1").GetComponent<UILabel>().text = string.Format(GlobalText.LevelText, Util.GetLevel(_weaponUpgradeData.FromId), 70);
        WeaponUpgradeRoot.Find("WeaponLv1/HurtNum1").GetComponent<UILabel>().text = WeaponControler.Instance.GetCurDisplayFinalDamage(_weaponData, _weaponUpstarData, _weaponUpgradeData, GameRunningData.Instance.GoldWeaponSkinEquip[_heroData.Id]).ToString();
        if (_toWeaponUpgrades != null)
        {
            WeaponUpgradeRoot.Find("WeaponLv2").gameObject.SetActive(true);
            WeaponUpgradeRoot.Find("WeaponLv2/LevelText2").GetComponent<UILabel>().text = string.Format(GlobalText.LevelText, Util.GetLevel(_toWeaponUpgrades.FromId), 70);
            WeaponUpgradeRoot.Find("WeaponLv2/HurtNum2").GetComponent<UILabel>().text = WeaponControler.Instance.GetCurDisplayFinalDamage(_weaponData, _weaponUpstarData, _toWeaponUpgrades, GameRunningData.Instance.GoldWeaponSkinEquip[_heroData.Id]).ToString();

            UpLevel_price.gameObject.SetActive(true);
            UpLevel_price.UpdatePrice(new PriceItem(_weaponUpgradeData.Gold, _weaponUpgradeData.Gems, 0));
            UpgradeOp.Find("TopTip").gameObject.SetActive(false);
            UpgradeOp.Find("Btn_Upgrade").gameObject.SetActive(true);
            UpgradeOp.Find("Price").gameObject.SetActive(true);
        }
        else
        {
            WeaponUpgradeRoot.Find("WeaponLv2").gameObject.SetActive(false);
            UpLevel_price.gameObject.SetActive(false);
            UpgradeOp.Find("TopTip").gameObject.SetActive(true);
            UpgradeOp.Find("Btn_Upgrade").gameObject.SetActive(false);
            UpgradeOp.Find("Price").gameObject.SetActive(false);
        }
    }

    void ShowWeaponUpstarInfo()
    {
        // Star counts are recomputed from saved data. The next-star column shows one more star and
        // damage from _toWeaponUpstarData at the same level.
        int weaponStar = Util.GetWeaponHeroLevelID(Util.GetCurMaxStarID(true, _weaponData.Id));
        TransformExtension.SetChildActiveForStar(WeaponUpstarRoot.Find("WeaponStar1/Stars"), weaponStar);
        TransformExtension.SetChildActiveForStar(WeaponUpstarRoot.Find("WeaponStar1/StarBg"), Util.GetMaxStar(true, _weaponData.Id));
        WeaponUpstarRoot.Find("WeaponStar1/HurtNum1").GetComponent<UILabel>().text = WeaponControler.Instance.GetCurDisplayFinalDamage(_weaponData,_weaponUpstarData,_weaponUpgradeData, GameRunningData.Instance.GoldWeaponSkinEquip[_heroData.Id]).ToString();
        if (_weaponStarUpgradesData != null)
        {
            WeaponUpstarRoot.Find("WeaponStar2").gameObject.SetActive(true);
            TransformExtension.SetChildActiveForStar(WeaponUpstarRoot.Find("WeaponStar2/Stars"), weaponStar+1);
            TransformExtension.SetChildActiveForStar(WeaponUpstarRoot.Find("WeaponStar2/StarBg"), Util.GetMaxStar(true, _weaponData.Id));
            WeaponUpstarRoot.Find("WeaponStar2/HurtNum2").GetComponent<UILabel>().text = WeaponControler.Instance.GetCurDisplayFinalDamage(_weaponData, _toWeaponUpstarData, _weaponUpgradeData, GameRunningData.Instance.GoldWeaponSkinEquip[_heroData.Id]).ToString();
            FragmentNum.transform.parent.gameObject.SetActive(true);
            // Green when the owned weapon fragments cover the requirement, red otherwise; the text
            // lists owned count then required count.
            if (FragmentUtils.GetWeaponFragment(_weaponData.Id) >= _weaponStarUpgradesData.Fragment)
            {
                FragmentNum.color = Color.green;
            }
            else
            {
                FragmentNum.color = Color.red;
            }
            FragmentNum.text = string.Format(GlobalText.LevelText, FragmentUtils.GetWeaponFragment(_weaponData.Id),_weaponStarUpgradesData.Fragment);
            UpStarOp.Find("TopTip").gameObject.SetActive(false);
            UpStarOp.Find("Btn_Upstar").gameObject.SetActive(true);
            UpStarOp.Find("Fragment").gameObject.SetActive(true);

        }
        else
        {
            WeaponUpstarRoot.Find("WeaponStar2").gameObject.SetActive(false);
            FragmentNum.transform.parent.gameObject.SetActive(false);
            UpStarOp.Find("TopTip").gameObject.SetActive(true);
            UpStarOp.Find("Btn_Upstar").gameObject.SetActive(false);
            UpStarOp.Find("Fragment").gameObject.SetActive(false);

        }
    }

    void OpenGiftDealy()
    {
        // Target of the delayed Invoke calls by name from both upgrade paths.
        GiftControler.Instance.ShowExpGift();
    }

    void OnUpgradeWeapon()
    {
        // Unlike the hero path, this also returns at the top level (ToId 0). While a guide is
        // running, it returns silently instead of showing the level tip or the buy-gems dialog.
        if (_weaponUpgradeData == null)
        {
            return;
        }
        if (_weaponUpgradeData.ToId == 0)
        {
            return;
        }

        if (Util.GetLevel(_weaponUpgradeData.ToId) > GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1))
        {
            if(GuideUIControler.IsGuiding())
            {
                return;
            }

            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.SimpleText_PlayLevelLimit);
            Invoke("OpenGiftDealy",0.01f);
        }
        else
        {
            if (Util.CanBuy(_weaponUpgradeData.Gold, _weaponUpgradeData.Gems))
            {
                Util.GetGoldAndGem(-_weaponUpgradeData.Gold, -_weaponUpgradeData.Gems);
                CollectInfoManager.WeaponUpgradeSuccess(new string[] { _weaponData.Name, Util.GetLevel(_weaponUpgradeData.ToId).ToString() });
                AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f, 1);
                // The weapon's new record id is stored under _weaponData.Id itself, while the star
                // paths key by Util.GetOriginalID.
                GameRunningData.Instance.WeaponsUpgradesFlag[_weaponData.Id] = _weaponUpgradeData.ToId;
                GameRunningData.Instance.AchievementWeaponUpgrades++;//成就用
                GameRunningData.Save();
                                                                     

                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.WEAPON_UPGRADE.ToString(), _weaponData.Id);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
                // ShowWeaponInfo with its default true reloads the records and selects the upgrade
                // tab again.
                ShowWeaponInfo(_currentWeaponId);
            }
            else
            {
                if(GuideUIControler.IsGuiding())
                {
                    return;
                }

                DialogUIControl.ShowBuyGemsDialog(true, _weaponUpgradeData.Gold, _weaponUpgradeData.Gems);
            }
        }
    }

    void OnUpstarWeapon()
    {
        // Mirrors OnUpstarHero for the current weapon. A null star record does nothing, and too
        // few fragments open the weapon fragment panel together with the hero.
        if (_weaponStarUpgradesData == null)
        {
            return;
        }

        if (FragmentUtils.GetWeaponFragment(_weaponData.Id) < _weaponStarUpgradesData.Fragment)
        {
            //显示武器碎片界面
            (HudManager.Instance.OpenHud(HudType.PanelGetWeapon).BaseWin as PanelGetWeaponControler).InitUI(_weaponData,_heroData);          
        }
        else
        {
            // Fragments are removed by adding the negated requirement to the fragment id mapped
            // from the weapon id.
            FragmentUtils.AddFragment(Fragment_Type.Weapon,
                FragmentUtils.GetFragmentIDByHeroMechID(_weaponData.Id),
                0 - _weaponStarUpgradesData.Fragment);
            AudioManager.PlaySound(AudioManager.StarUpFilePath, 0.1f, 1);
            GameRunningData.Instance.WeaponsStarsFlag[Util.GetOriginalID(_weaponData.Id)] = _weaponStarUpgradesData.ToId;
            GameRunningData.Save();

            CollectInfoManager.WeaponStarSuccess(new string[] { _weaponData.Name, Util.GetLevel(_weaponStarUpgradesData.ToId).ToString() });

            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.WEAPON_UPGRADE.ToString(), _weaponData.Id);
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
            // ShowWeaponInfo(false) reloads the records without pressing the upgrade tab.
            // ShowWeaponUpstarInfo then repaints the star pane from them before the success dialog
            // opens.
            ShowWeaponInfo(_currentWeaponId,false);
            ShowWeaponUpstarInfo();

            (HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowWeaponStarSuccess(_weaponData.Id,_heroData);
        }
    }

    #region 展示武器对应的队伍

    public void OnClickOpenTeam()
    {
        //更改子队伍
        (HudManager.Instance.OpenHud(HudType.PanelTeamPos).BaseWin as PanelHeroTeamPosController).InitUI(_heroData);
    }
    #endregion

    #region  更改英雄数据

    public void OnClickOpenRoles()
    {

        (HudManager.Instance.OpenHud(HudType.PanelHero, true,HudType.PanelRole) .BaseWin as PanelHeroSelControler).InitHeros(HeroData.TYPE_HERO);
      
    }
    #endregion

    public void OnClickSkin(Transform sender)
    {
        // Both highlights are cleared, then the clicked one is set. Any sender whose name differs
        // from WeaponSkin2's counts as the plain skin.
        WeaponSkin1.Find("SkinBg1").gameObject.SetActive(false);
        WeaponSkin2.Find("SkinBg1").gameObject.SetActive(false);
        if (sender.name == WeaponSkin2.name)
        {
            WeaponSkin2.Find("SkinBg1").gameObject.SetActive(true);

            // With the gold preview selected, the equip button shows with one caption while the
            // skin is unbought. Once bought, it shows with the equip caption only if the gold skin
            // is not yet equipped for this hero.
            if (!GameRunningData.Instance.GoldWeaponSkinIsBuy)
            {
                BtnSkinEquip.gameObject.SetActive(true);
                BtnSkinEquip.Find("Text").GetComponent<UILabel>().text = "获取";
            }
            else
            {
                if (GameRunningData.Instance.GoldWeaponSkinEquip[_heroData.Id])
                {
                    BtnSkinEquip.gameObject.SetActive(false);
                }
                else
                {
                    BtnSkinEquip.gameObject.SetActive(true);
                    BtnSkinEquip.Find("Text").GetComponent<UILabel>().text = "装备";
                }
            }          

        }
        else
        {
            WeaponSkin1.Find("SkinBg1").gameObject.SetActive(true);

            // With the plain preview selected, the equip button shows only when the gold skin is
            // bought and currently equipped, offering to switch back.
            if (!GameRunningData.Instance.GoldWeaponSkinIsBuy)
            {
                BtnSkinEquip.gameObject.SetActive(false);
            }
            else
            {
                if (GameRunningData.Instance.GoldWeaponSkinEquip[_heroData.Id])
                {
                    BtnSkinEquip.gameObject.SetActive(true);
                    BtnSkinEquip.Find("Text").GetComponent<UILabel>().text = "装备";
                }
                else
                {
                    BtnSkinEquip.gameObject.SetActive(false);
                }
            }          
        }
    }

    public void OnClickSkinEquip()
    {
        // Equips whichever preview is highlighted, judged from WeaponSkin2's SkinBg1. Changing the
        // flag also changes the _showHeroPreStr key, so the next RefreshRoleInfo respawns the hero
        // model.
        if (WeaponSkin2.Find("SkinBg1").gameObject.activeSelf)
        {
            GameRunningData.Instance.GoldWeaponSkinEquip[_heroData.Id] = true;
        }
        else
        {
            GameRunningData.Instance.GoldWeaponSkinEquip[_heroData.Id] = false;
        }
        GameRunningData.Save();
        // Previews, weapon pane and fighting listeners are refreshed because the damage and
        // overall figures depend on the flag.
        ShowFavoriteWeaponSkin();
        ShowWeaponInfo(_currentWeaponId, false);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
    }

    /// <summary>
    /// 一键升至满级
    /// </summary>
    public void OneKeyToTopLv()
    {
        // Starts an in-app purchase of buy record 25. The weapon is only raised in
        // CallbackBuySuccess.
        BuyData _buyData = DataManager.GetBuyDataByID(25);
        PGIAPManager.sharedInstance.BuyItemTrigger(_buyData.Id, CallbackBuySuccess, CallbackBuyFailed);
    }

    void CallbackBuySuccess(BuyData _item)
    {   
        // Jumps straight to the top record id, and no gold or gems are spent here. The achievement
        // counter grows by toTopId - (ToId - 1); for example, ToId 12 and toTopId 20 add 9, the
        // ids 12 through 20 inclusive.
        int toTopId = WeaponControler.Instance.GetWeaponUpgradeTopId(_weaponUpgradeData.FromId);
        CollectInfoManager.WeaponUpgradeSuccess(new string[] { _weaponData.Name, Util.GetLevel(toTopId).ToString() });
        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f, 1);
        GameRunningData.Instance.WeaponsUpgradesFlag[_weaponData.Id] = toTopId;                             
        GameRunningData.Instance.AchievementWeaponUpgrades+= toTopId - (_weaponUpgradeData.ToId - 1);//成就用        
        GameRunningData.Save();

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.WEAPON_UPGRADE.ToString(), _weaponData.Id);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
        // Reloads the weapon records and selects the upgrade tab, which now shows the top-level
        // state.
        ShowWeaponInfo(_currentWeaponId);
    }

    /// <summary>
    /// A purchase failure only shows a retry dialog; no state changes.
    /// </summary>
    void CallbackBuyFailed(BuyData _item)
    {
        (HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowBuyFail(GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);
    }

    /// <summary>
    /// 是否显示切换英雄箭头
    /// </summary>
    void CheckHeroArrow()
    {
        // If the hero is not in the bought list, position stays 0. The previous arrow then hides,
        // and the next arrow shows whenever the list has more than one entry.
        int position = 0;
        List<HeroData> list = HeroControler.Instance.GetAllBuyHeroData(HeroData.TYPE_HERO);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Id == _heroData.Id)
            {
                position = i;
                break;
            }
        }

        // Example: with three bought heroes and the current one at index 2, only the previous
        // arrow shows.
        BtnHeroPre.gameObject.SetActive(position > 0);
        BtnHeroNext.gameObject.SetActive(position < list.Count - 1);
    }

    public void PreHero()
    {
        // Position stays -1 when the current hero is not found, and becomes -1 when it is first,
        // so nothing happens in either case. InitData reruns CheckHeroArrow for the new hero.
        int position = -1;
        List<HeroData> list = HeroControler.Instance.GetAllBuyHeroData(HeroData.TYPE_HERO);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Id == _heroData.Id)
            {
                position = i;
                position--;
                break;
            }
        }

        if (position >= 0)
        {
            InitData(list[position]);
        }
    }

    public void NextHero()
    {
        // A hero found at index i yields i + 1, which must still fall inside the list. If not
        // found, position stays -1 and nothing happens.
        int position = -1;
        List<HeroData> list = HeroControler.Instance.GetAllBuyHeroData(HeroData.TYPE_HERO);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Id == _heroData.Id)
            {
                position = i;
                position++;
                break;
            }
        }

        if (position >= 0 && position < list.Count)
        {
            InitData(list[position]);
        }
    }

    //动画播放完成之后播放英雄模型
    /// <summary>
    /// 动画播放之后显示英雄模型
    /// </summary>
    public void OnWinAnimEnd()
    {
        // Activating HeroRoot lets later RefreshRoleInfo calls spawn models, and the coroutine
        // spawns the current one now.
        HeroRoot.gameObject.SetActive(true);
        StartCoroutine(ShowHeroRoot());
    }
}
