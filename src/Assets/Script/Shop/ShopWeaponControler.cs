/*
 * Fills the weapon shop grid with the entries for today's rotation. The stored login day is folded
 * into 1 to 7 and mapped to shop type 500 plus that day, and the matching entries are laid out in
 * a two-column grid of pooled prefabs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopWeaponControler : MonoBehaviour {

    public Transform boxTrans;
    private int mcol = 2;
    private Vector2 mItemDeltaPos_Weapon = new Vector2(278f, -160f);
    private string ItemPrefab = "Prefab/UI/BuyBox_Weapon";

	public void RefreshUIGrid()
    {
        int day = GameRunningData.LoadData(Pref_Key.LoginDay.ToString(), 1);
        // Day 9 gives (8 % 7) + 1 = 2, so type 502; day 7 stays 7.
        day = (day - 1) % 7 + 1;
        int type = 500 + day;
        List<ShopData> list = new List<ShopData>();
        foreach(ShopData d in DataManager.ShopDatas.Objects)
        {
            if(d.Type == type)
            {
                list.Add(d);
            }
        }
        SpringPanel.Begin(boxTrans.parent.gameObject, new Vector3(0f, -15f, 0f), 8f);
        // Old items are removed before the new ones are attached.
        boxTrans.DestroyAllChild();
        int count = 0;
        foreach(ShopData d in list)
        {
            Transform child = PoolManager.Instance.BorrowResource(ItemPrefab).transform;
            boxTrans.AttachChild(child, true);
            // Entry 3 lands in column 1, row 1, at (278, -160).
            child.localPosition = new Vector3(mItemDeltaPos_Weapon.x * (count % mcol), mItemDeltaPos_Weapon.y * (count / mcol), 0f);
            ++count;
            child.GetComponent<ShopBoxItem>().InitData(d, null, null);
        }
    }
}
