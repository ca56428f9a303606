/*
 * Lists the owned weapons whose upgrade gold can be moved onto a base weapon, and performs that
 * move after the player confirms. InitUI builds the grid. WeaponIconScript.OnClick calls
 * SelectInheritWeapon, which asks for confirmation, and Inherit then rewrites both weapons'
 * entries in WeaponsUpgradesFlag and closes the panel.
 */
using UnityEngine;
using Broadcast;

/// <summary>
/// 武器传承（PanelWeaponInherit）：已升级的武器把等级（累计金币的八成）传给这把武器，自己回到 1 级
/// </summary>
public class PanelWeaponInheritControler : BaseWin
{
    public Transform weaponUIGrid;

    WeaponData _baseWeaponData;

    public void InitUI(WeaponData baseWeaponData)
    {
        _baseWeaponData = baseWeaponData;

        weaponUIGrid.DestroyAllChild();
        int index = 0;
        foreach (WeaponData item in WeaponControler.Instance.getAllBuyWeaponData())
        {
            // The list skips the base weapon itself, weapons with WeaponType 0, and weapons with
            // no inheritable gold, since those would give nothing.
            if (item.Id == _baseWeaponData.Id || item.WeaponType == 0 || WeaponControler.Instance.getInheritGold(item.Id) <= 0)
                continue;

            Transform tempTransform = PoolManager.Instance.BorrowResource(PoolManager.WeaponIconScrollViewFilePath).transform;
            tempTransform.name = item.Id.ToString();
            weaponUIGrid.AttachChild(tempTransform, true);
            // The last argument is false, so no lock icon is shown. Every listed weapon comes from
            // the bought list anyway.
            tempTransform.GetComponent<WeaponIconScript>().InitData(index++, item, false);
        }
    }

    public void SelectInheritWeapon(WeaponData inheritWeaponData)
    {
        (HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowInheritWarn(_baseWeaponData.Id, inheritWeaponData.Id, () =>
        {
            Inherit(inheritWeaponData.Id);
        });
    }

    void Inherit(int inheritWeaponId)
    {
        int baseLevel = Util.GetLevel(Util.GetCurrMaxID(true, _baseWeaponData.Id));
        // The donor's inheritable gold is turned into the highest upgrade record the base weapon
        // can reach with it.
        WeaponUpgrades finalUpgrade = WeaponControler.Instance.GetInheritFinalWeaponUpgrade(_baseWeaponData.Id, WeaponControler.Instance.getInheritGold(inheritWeaponId));
        // Nothing happens unless the result is strictly above the base weapon's current level. For
        // example, if the base is at level 10 and the gold only reaches level 10, the donor keeps
        // its level.
        if (finalUpgrade == null || Util.GetLevel(finalUpgrade.FromId) <= baseLevel)
            return;

        GameRunningData.Instance.WeaponsUpgradesFlag[_baseWeaponData.Id] = Util.GetWeaponHeroID(_baseWeaponData.Id, Util.GetLevel(finalUpgrade.FromId));
        // Removing the donor's entry, keyed by its original ID, puts it back at its starting
        // level.
        GameRunningData.Instance.WeaponsUpgradesFlag.Remove(Util.GetOriginalID(inheritWeaponId));
        GameRunningData.Save();

        // The info panel listens for WEAPON_INHERIT_CHANGE and redraws, and WEAPON_UPGRADE
        // refreshes lists that show the base weapon.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.WEAPON_INHERIT_CHANGE.ToString());
        BroadcastMsg.Instance.Broadcast(MSG_HUD.WEAPON_UPGRADE.ToString(), _baseWeaponData.Id);
        CloseOwn();
    }
}
