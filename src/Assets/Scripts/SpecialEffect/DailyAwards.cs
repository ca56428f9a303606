/*
 * Describes one daily-reward entry and builds its slot visuals. InitUI places the slot transform,
 * activates the child template matching the item type, and for hero or weapon rewards attaches a
 * pooled portrait or weapon icon under that template's "Root". Gold, gem and experience rewards
 * only use the activated template. Both constructors pass their data straight to ItemUIData.
 */
using UnityEngine;

[System.Serializable]
public class DailyAwardsItem : ItemUIData
{

    public DailyAwardsItem(SlotData s)
        : base(s)
    {
    }

    public DailyAwardsItem(Item_Type type, int extraData, int num, int quality, float probability, string text)
        : base(type, extraData, num, quality, probability, text)
    {
    }

    /// <summary>
    /// Places the slot at height pos with unit scale and no rotation, then returns the same
    /// transform.
    /// </summary>
    public override Transform InitUI(Transform item_Transform, Transform parent, int pos)
    {

        item_Transform.localPosition = new Vector3(0, pos, 0);
        item_Transform.localScale = Vector3.one;
        item_Transform.localRotation = Quaternion.identity;

        string type = string.Empty;
        switch (Type)
        {
            case Item_Type.Gold:
                type = "SlotGold";
                break;
            case Item_Type.Gem:
                type = "SlotGem";
                break;
            case Item_Type.CharacterFragment:
                type = "SlotCharacterFragment";
                break;
            case Item_Type.WeaponFragment:
                type = "SlotWeaponFragment";
                break;
            case Item_Type.Character:
                type = "SlotCharacter";
                break;
            case Item_Type.Weapon:
                type = "SlotWeapon";
                break;
            case Item_Type.Experience:
                type = "SlotExp";
                break;
            // Unknown types are logged and fall back to the gold template, so some slot is always
            // shown.
            default:
                Debug.LogWarning("UnKnown Slot Type:" + Type);
                type = "SlotGold";
                break;
        }

        // SetChildActive returns the activated template, which receives any icon.
        Transform type_Transform = item_Transform.SetChildActive(type);
        switch (Type)
        {
            case Item_Type.CharacterFragment:
                // For fragments, ExtraData is mapped to the base hero ID through FragmentUtils
                // before the hero data is looked up.
                int ID = FragmentUtils.GetFragmentBaseID(ExtraData);
                HeroData hd = DataManager.GetBaseHeroData(ID);
                GameObject headMask = PoolManager.Instance.BorrowResource(hd.PrefabHeadPath);
                type_Transform.FindChild("Root").AttachChild(headMask.transform);
                headMask.transform.localScale = Vector3.one;
                UI2DSprite[] occ = headMask.GetComponentsInChildren<UI2DSprite>();
                foreach (UI2DSprite item in occ)
                {
                    // Raising each sprite's depth by 4 draws the attached icon above the slot's
                    // own sprites.
                    item.depth += 4;
                }
                break;
            case Item_Type.WeaponFragment:
                int WID = FragmentUtils.GetFragmentBaseID(ExtraData);
                WeaponData wd = DataManager.GetBaseWeaponData(WID);
                GameObject weaponMask = PoolManager.Instance.BorrowResource(wd.IconPrefab);
                type_Transform.FindChild("Root").AttachChild(weaponMask.transform);
                // Weapon icons are filled from the weapon data instead of having their scale
                // reset.
                weaponMask.GetComponent<Weapon>().updateUI(wd);
                UI2DSprite[] occ1 = weaponMask.GetComponentsInChildren<UI2DSprite>();
                foreach (UI2DSprite item in occ1)
                {
                    item.depth += 4;
                }
                break;
            case Item_Type.Character:
                // Whole-character rewards use ExtraData directly as the hero ID, with no fragment
                // mapping.
                HeroData hdc = DataManager.GetBaseHeroData(ExtraData);
                GameObject headMaskc = PoolManager.Instance.BorrowResource(hdc.PrefabHeadPath);
                type_Transform.FindChild("Root").AttachChild(headMaskc.transform);
                headMaskc.transform.localScale = Vector3.one;
                UI2DSprite[] occc = headMaskc.GetComponentsInChildren<UI2DSprite>();
                foreach (UI2DSprite item in occc)
                {
                    item.depth += 4;
                }
                break;
            case Item_Type.Weapon:
                WeaponData wdc = DataManager.GetBaseWeaponData(ExtraData);
                GameObject weaponMaskc = PoolManager.Instance.BorrowResource(wdc.IconPrefab);
                type_Transform.FindChild("Root").AttachChild(weaponMaskc.transform);
                weaponMaskc.GetComponent<Weapon>().updateUI(wdc);
                UI2DSprite[] occ1c = weaponMaskc.GetComponentsInChildren<UI2DSprite>();
                foreach (UI2DSprite item in occ1c)
                {
                    item.depth += 4;
                }
                break;
        }

        return item_Transform;
    }
}
