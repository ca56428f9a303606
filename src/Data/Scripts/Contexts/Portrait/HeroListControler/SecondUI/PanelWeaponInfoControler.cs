/*
 * Shows an owned weapon's level, overall, stars and costs, and carries out level and star
 * upgrades. InitUI must run first: it stores the weapon, rebuilds the pooled icon and calls
 * RefreshUI. RefreshUI reloads both cost records, and the two upgrade handlers read those records.
 * Each upgrade spends currency or fragments, writes the new level or star ID into GameRunningData,
 * saves, and broadcasts WEAPON_UPGRADE and REFRESH_FIGHTING. Currency changes and inheritance done
 * on other panels reach this one through the two listeners, which are added on enable and released
 * on disable.
 */
using UnityEngine;
using Broadcast;

/// <summary>
/// 武器信息（PanelWeaponInfo）：升级、升星、传承、装备
/// </summary>
public class PanelWeaponInfoControler : BaseWin
{
    public UILabel weaponName;
    public UILabel levelText;
    public UILabel overallText;
    public UILabel priceText;
    public UILabel fragmentCount;
    public Transform stars;
    public Transform starBg;
    public Transform weaponRoot;
    public GameObject upgradeButton;
    public GameObject upstarButton;

    /// <summary>
    /// Left null until InitUI runs, so a broadcast that arrives first makes RefreshUI return
    /// without doing anything.
    /// </summary>
    public WeaponData _weaponData;
    WeaponUpgrades _weaponUpgradeData; // 当前等级的升级消耗，ToId 为 0 时满级
    WeaponStarUpgrades _weaponStarUpgradesData; // 当前星级的升星消耗，满星为 null

    public override void OnEnable()
    {
        base.OnEnable();
        // Both messages lead to RefreshUI. A gold or gem change can alter what the player can
        // afford, and an inheritance can raise this weapon's level.
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.WEAPON_INHERIT_CHANGE.ToString(), RefreshUI);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.WEAPON_INHERIT_CHANGE.ToString(), RefreshUI);
    }

    public void InitUI(WeaponData weaponData)
    {
        _weaponData = weaponData;

        weaponRoot.DestroyAllChild();
        Transform weapon = PoolManager.Instance.BorrowResource(_weaponData.IconPrefab).transform;
        weaponRoot.AttachChild(weapon);
        weapon.GetComponent<Weapon>().updateUI(_weaponData);

        RefreshUI();
    }

    /// <summary>
    /// The two cost records are fetched again on every refresh, so the button handlers always read
    /// the current level's and star's costs, not those from when the panel opened.
    /// </summary>
    void RefreshUI()
    {
        if (_weaponData == null)
            return;

        _weaponUpgradeData = WeaponControler.Instance.GetOwnMaxWeaponOtherData(_weaponData.Id);
        int starId = Util.GetCurMaxStarID(true, _weaponData.Id);
        // Once the current star level reaches the weapon's maximum there is no next step, so the
        // star record is null. That hides the star button and makes Invoke_UpgradeStar return
        // early.
        if (Util.GetLevel(starId) >= Util.GetMaxStar(true, _weaponData.Id))
        {
            _weaponStarUpgradesData = null;
        }
        else
        {
            _weaponStarUpgradesData = WeaponControler.Instance.GetWeaponStarUpgradesData(starId);
        }

        weaponName.text = _weaponData.Name;
        levelText.text = string.Format(GlobalText.LevelText, Util.GetLevel(_weaponUpgradeData.FromId), 70);
        overallText.text = WeaponControler.Instance.GetCurDisplayFinalOveall(_weaponData.Id, true, WeaponControler.Instance.IsGoldWeapon(_weaponData.Id)).ToString();
        stars.SetChildActiveForStar(Util.GetLevel(starId));
        starBg.SetChildActiveForStar(Util.GetMaxStar(true, _weaponData.Id));

        // A ToId of 0 means there is no next level, so the upgrade button is hidden. The gold
        // price label is still written.
        upgradeButton.SetActive(_weaponUpgradeData.ToId != 0);
        priceText.text = _weaponUpgradeData.Gold.ToString();

        upstarButton.SetActive(_weaponStarUpgradesData != null);
        // The fragment label is only rewritten when a star step exists, so at full stars it keeps
        // its last text.
        if (_weaponStarUpgradesData != null)
        {
            fragmentCount.text = string.Format(GlobalText.LevelText, FragmentUtils.GetWeaponFragment(_weaponData.Id), _weaponStarUpgradesData.Fragment);
        }
    }

    /// <summary>
    /// 升级：不能高于战队等级，金币不足去买
    /// </summary>
    public void Invoke_UpgradeLevel()
    {
        // Guards against a click before the first refresh and at maximum level.
        if (_weaponUpgradeData == null || _weaponUpgradeData.ToId == 0)
            return;

        // The target level may not be above the player level kept in prefs, which defaults to 1.
        // For example, at player level 20, going from 20 to 21 is refused with a tip.
        if (Util.GetLevel(_weaponUpgradeData.ToId) > GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1))
        {
            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.SimpleText_PlayLevelLimit);
            return;
        }

        // Both the gold and the gem parts of the cost are checked. If they fall short, the buy
        // dialog gets RefreshUI as its callback so the panel redraws after a purchase.
        if (!Util.CanBuy(_weaponUpgradeData.Gold, _weaponUpgradeData.Gems))
        {
            DialogUIControl.ShowBuyGemsDialog(true, _weaponUpgradeData.Gold, _weaponUpgradeData.Gems, RefreshUI);
            return;
        }

        // The costs are passed as negative amounts, so the same call that grants currency here
        // subtracts it.
        Util.GetGoldAndGem(-_weaponUpgradeData.Gold, -_weaponUpgradeData.Gems);
        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f);
        // The stored value is the weapon/level ID built from the weapon ID and the next level, not
        // the level number itself.
        GameRunningData.Instance.WeaponsUpgradesFlag[_weaponData.Id] = Util.GetWeaponHeroID(_weaponData.Id, Util.GetLevel(_weaponUpgradeData.ToId));
        GameRunningData.Instance.AchievementWeaponUpgrades++;//成就用
        GameRunningData.Save();

        BroadcastMsg.Instance.Broadcast(MSG_HUD.WEAPON_UPGRADE.ToString(), _weaponData.Id);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
        RefreshUI();
    }

    /// <summary>
    /// 升星：碎片不足打开获得武器界面
    /// </summary>
    public void Invoke_UpgradeStar()
    {
        if (_weaponStarUpgradesData == null)
            return;

        // With too few fragments the player is sent to the panel where the weapon is obtained, and
        // nothing is spent.
        if (FragmentUtils.GetWeaponFragment(_weaponData.Id) < _weaponStarUpgradesData.Fragment)
        {
            (HudManager.Instance.OpenHud(HudType.PanelGetWeapon).BaseWin as PanelGetWeaponControler).InitUI(_weaponData);
            return;
        }

        // The fragment count is lowered before the new star ID is written, so both changes go into
        // the single Save below.
        FragmentUtils.AddFragment(Fragment_Type.Weapon, _weaponData.Id, -_weaponStarUpgradesData.Fragment);//消耗碎片
        AudioManager.PlaySound(AudioManager.StarUpFilePath, 0.1f);
        // ToId of the current star record is the next star ID. It is stored directly, so RefreshUI
        // then reads it through Util.GetCurMaxStarID.
        GameRunningData.Instance.WeaponsStarsFlag[_weaponData.Id] = _weaponStarUpgradesData.ToId;
        GameRunningData.Save();

        BroadcastMsg.Instance.Broadcast(MSG_HUD.WEAPON_UPGRADE.ToString(), _weaponData.Id);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
        RefreshUI();

        (HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowWeaponStarSuccess(_weaponData.Id);
    }

    /// <summary>
    /// 传承：选择把等级传给这把武器的武器
    /// </summary>
    public void Invoke_Inherit()
    {
        (HudManager.Instance.OpenHud(HudType.PanelWeaponInherit, false, HudType.None, true).BaseWin as PanelWeaponInheritControler).InitUI(_weaponData);
    }

    /// <summary>
    /// 装备：在队伍里选择武器栏（WeaponItemScript_PanelHero.Invoke_ChangeWeaponFromWeaponInfo）
    /// </summary>
    public void Invoke_Equip()
    {
        // The slot choice itself is made in the weapon-select panel, which this call only opens.
        HudManager.Instance.OpenHud(HudType.PanelWeaponSelect, false, HudType.None, true);
    }
}
