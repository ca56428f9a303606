/*
 * Fills a grid with every weapon that should be shown, filtered by the attack type chosen in this
 * panel's button group. Clicks arrive through the static MainButton.OnGroupButtonClick event, and
 * upgrade, equip and buy broadcasts rebuild the grid. All of these are hooked on enable and
 * unhooked on disable.
 */
using UnityEngine;
using Broadcast;

/// <summary>
/// 武器界面（PanelWeapon）：所有武器，按攻击属性筛选（allButton 为全部）
/// </summary>
public class PanelWeaponSelControler : BaseWin
{
    public MainButton allButton;
    public Transform weaponUIGrid;

    /// <summary>
    /// Holds the chosen attack type, with -1 meaning all types. It is reset to -2 on each enable,
    /// so any click with -1 or a real type afterwards counts as a change.
    /// </summary>
    private int _lastWitch = -2;

    public override void OnEnable()
    {
        base.OnEnable();
        // The event is static and shared by every button group, so it must be removed in OnDisable
        // or a closed panel would keep receiving clicks.
        MainButton.OnGroupButtonClick += OnButtonClick;
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshUI);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_CHANGE_SUCCESS.ToString(), RefreshUI);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_BUY_SUCCESS.ToString(), RefreshUI);
        _lastWitch = -2;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        MainButton.OnGroupButtonClick -= OnButtonClick;
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshUI);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_CHANGE_SUCCESS.ToString(), RefreshUI);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_BUY_SUCCESS.ToString(), RefreshUI);
    }

    public void OnButtonClick(int Group, int which)
    {
        if (Group != (int)MainButton.MainButton_Type.PanelWeaponSelControler) return;
        // Clicking the already chosen filter again does not rebuild the grid.
        if (_lastWitch == which) return;
        _lastWitch = which;
        RefreshUI();
    }

    /// <summary>
    /// The weapon ID sent with the broadcasts is not used; the whole grid is rebuilt from scratch.
    /// </summary>
    void RefreshUI(int weaponId = 0)
    {
        weaponUIGrid.DestroyAllChild();

        int index = 0;
        foreach (WeaponData weaponData in WeaponControler.Instance.GetAllWeaponDataShouldShow())
        {
            // For example, with _lastWitch = 2 only weapons whose AttackType is 2 are added, and
            // with -1 every weapon passes.
            if (_lastWitch != -1 && weaponData.AttackType != _lastWitch)
                continue;

            Transform tempTransform = PoolManager.Instance.BorrowResource(PoolManager.WeaponIconScrollViewFilePath).transform;
            tempTransform.name = weaponData.Id.ToString();
            weaponUIGrid.AttachChild(tempTransform, true);
            // The index only counts weapons that passed the filter, and true turns on the lock
            // icon for weapons the player does not own.
            tempTransform.GetComponent<WeaponIconScript>().InitData(index++, weaponData, true);
        }
    }
}
