/*
 * Extends a slot icon for the user info view. After base initialisation it scans the direct
 * children, filling a child named Level with the hero or weapon level. For a child named
 * AttributeRestraint it activates the sub-object for the weapon's attack type. Character slots
 * build their root from the hero's slot icon prefab; other types use the base root. ExtraData
 * serves as the hero or weapon id.
 */
using Broadcast;
using GameUtils;
using UnityEngine;

public class ScrollViewIcon_UserInfo : ItemUIShow
{
    public ScrollViewIcon_UserInfo()
    {
    }

    public override Transform Init(SlotData s)
    {
        Transform item = base.Init(s);
        // Checks only direct children and matches names exactly.
        for (int i = 0; i < item.childCount; i++)
        {
            Transform childItem = item.GetChild(i);

            if (childItem.name.Equals("Level"))
            {
                UpdateLevel(childItem.GetComponent<UILabel>());
            }
            else if (childItem.name.Equals("AttributeRestraint"))
            {
                // ExtraData is read as a weapon id here, whatever the slot type.
                WeaponData data = DataManager.GetBaseWeaponData(slotData.ExtraData);
                childItem.transform.SetChildActive(data.AttackType.ToString());
            }
        }

        return item;
    }


    public void UpdateLevel(UILabel level)
    {
        // Slot types other than Character and Weapon leave the label text unchanged.
        switch((Item_Type)slotData.Type)
        {
            case Item_Type.Character:
                level.text = Util.GetLevel(Util.GetCurrMaxID(false, slotData.ExtraData)).ToString();
                break;
            case Item_Type.Weapon:
                // Passes true for weapons and false for heroes when looking up the current max id.
                level.text = Util.GetLevel(Util.GetCurrMaxID(true,slotData.ExtraData)).ToString();
                break;
        }

    }

    public override void UpdateRoot(Transform root)
    {
        switch ((Item_Type)slotData.Type)
        {
            case Item_Type.Character:
                HeroData heroData = DataManager.GetBaseHeroData(slotData.ExtraData);
                GameObject heroIcon = PoolManager.Instance.BorrowResource(heroData.PrefabSlotIconPath);
                root.AttachChild(heroIcon.transform);
                heroIcon.transform.localScale = Vector3.one;

                foreach(UI2DSprite icon in heroIcon.GetComponentsInChildren<UI2DSprite>())
                {
                    // Raises every hero icon sprite by four depth levels, so it draws above slot
                    // widgets of lower depth.
                    icon.depth += 4;
                }
                break;
            default:
                base.UpdateRoot(root);
                break;
        }
    }
}
