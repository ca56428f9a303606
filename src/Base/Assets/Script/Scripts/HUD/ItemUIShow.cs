/*
 * Draws one item slot from a SlotData. Init shows the child of "Root" named after the slot's type,
 * fills that child's own "Root" with a pooled head or weapon icon, and writes the amount.
 * Subclasses can override both steps.
 */
using UnityEngine;

/// <summary>
/// 一个物品格子的图标：Root 下只显示该物品类型(Item_Type)的子节点，角色、武器及其碎片在该节点的 Root 下挂头像或武器图标
/// </summary>
public class ItemUIShow : MonoBehaviour
{
    public UILabel count;
    protected SlotData slotData;

    public virtual Transform Init(SlotData s)
    {
        slotData = s;
        // The Transform returned here is the type's child node. Its nested "Root" receives the
        // icon, and the caller gets it back, for example for further layout.
        Transform item = transform.Find("Root").SetChildActive(s.Type.ToString());
        UpdateRoot(item.Find("Root"));
        count.text = "x" + s.Amount;
        return item;
    }

    public virtual void UpdateRoot(Transform root)
    {
        root.DestroyAllChild();
        // A fragment and its full item share a branch, because GetFragmentBaseID turns ExtraData
        // into the base hero or weapon ID. Other types leave root empty after it is cleared.
        switch ((Item_Type)slotData.Type)
        {
            case Item_Type.CharacterFragment:
            case Item_Type.Character:
                HeroData heroData = DataManager.GetBaseHeroData(FragmentUtils.GetFragmentBaseID(slotData.ExtraData));
                GameObject head = PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath);
                root.AttachChild(head.transform);
                break;
            case Item_Type.WeaponFragment:
            case Item_Type.Weapon:
                WeaponData weaponData = DataManager.GetBaseWeaponData(FragmentUtils.GetFragmentBaseID(slotData.ExtraData));
                GameObject icon = PoolManager.Instance.BorrowResource(weaponData.IconPrefab);
                root.AttachChild(icon.transform);
                icon.GetComponent<Weapon>().updateUI(weaponData);
                break;
        }
    }
}
