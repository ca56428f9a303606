/*
 * Draws one weapon entry in the weapon, change-weapon and inherit lists, and routes its click by
 * the panel that contains it. InitData sets the icon, level, overall, stars, name, the equipped
 * mark and the prompt. OnClick asks HudManager which panel holds this object, then opens weapon
 * info or get-weapon, swaps the hero's weapon, or picks an inheritance donor.
 */
using UnityEngine;

/// <summary>
/// 武器列表里的一个武器（武器界面、替换武器、武器传承）
/// </summary>
public class WeaponIconScript : MonoBehaviour
{
    public int mId;
    public Transform weaponIcon;
    public Transform currStar;
    public UILabel weaponName;
    public UILabel weaponLevel;
    public UILabel weaponFighting;
    public GameObject lockIcon;
    public GameObject Equip;
    public GameObject prompt;

    public WeaponData mWeaponData;

    /// <summary>
    /// The id is the entry's position in its list, not a weapon ID. The lock icon appears only when
    /// showLock is true and the player does not own the weapon.
    /// </summary>
    public void InitData(int id, WeaponData weaponData, bool showLock)
    {
        mId = id;
        mWeaponData = weaponData;

        weaponIcon.DestroyAllChild();
        // A weapon without an icon prefab gets an empty icon slot, while the rest of the entry is
        // still filled.
        if (!string.IsNullOrEmpty(weaponData.IconPrefab))
        {
            Transform weaponTransform = PoolManager.Instance.BorrowResource(weaponData.IconPrefab).transform;
            weaponIcon.AttachChild(weaponTransform);
            weaponTransform.localPosition = Vector3.zero;
            weaponTransform.GetComponent<Weapon>().updateUI(weaponData);
        }

        bool isHave = Util.IsHaveWeapon(weaponData.Id);
        lockIcon.SetActive(showLock && !isHave);
        // The level label is hidden for weapons the player does not own, but its text is still
        // written.
        weaponLevel.gameObject.SetActive(isHave);
        weaponLevel.text = Util.GetLevel(Util.GetCurrMaxID(true, weaponData.Id)).ToString();
        weaponFighting.text = WeaponControler.Instance.GetCurDisplayFinalOveall(weaponData.Id).ToString();
        currStar.SetChildActiveForStar(Util.GetWeaponHeroLevelID(Util.GetCurMaxStarID(true, weaponData.Id)));
        weaponName.text = weaponData.Name;

        // IsWeaponEquip returns -1 when the weapon is not equipped, so any other value shows the
        // mark.
        Equip.SetActive(WeaponControler.Instance.IsWeaponEquip(weaponData.Id) != -1);
        // The red-dot prompt shows when either a level upgrade or a star upgrade is flagged as
        // available.
        prompt.SetActive(WeaponControler.Instance.WeaponLevelPrompt(weaponData.Id) || WeaponControler.Instance.WeaponStarPrompt(weaponData.Id));
    }

    /// <summary>
    /// 点击武器
    /// </summary>
    public void OnClick()
    {
        // The action depends on the panel that contains this entry. Any panel type not listed here
        // ignores the click.
        HudBase hud = HudManager.Instance.GetCurrHud(gameObject);
        switch (hud.HudType)
        {
            case HudType.PanelWeapon:
                if (Util.IsHaveWeapon(mWeaponData.Id))
                {
                    (HudManager.Instance.OpenHud(HudType.PanelWeaponInfo, false, HudType.None, true).BaseWin as PanelWeaponInfoControler).InitUI(mWeaponData);
                }
                else
                {
                    (HudManager.Instance.OpenHud(HudType.PanelGetWeapon, false, HudType.None, true).BaseWin as PanelGetWeaponControler).InitUI(mWeaponData);
                }
                break;
            case HudType.PanelChangeWeapon:
                (hud.BaseWin as PanelHeroWeaponChangeControler).RefreshEquipeWeapon(mWeaponData);
                break;
            case HudType.PanelWeaponInherit:
                (hud.BaseWin as PanelWeaponInheritControler).SelectInheritWeapon(mWeaponData);
                break;
        }
    }
}
