/*
 * Fills the endless-mode shop grid with items whose shop type depends on the login day, and keeps
 * the endless gold label current. OnEnable subscribes to the gold refresh broadcast and rebuilds
 * the grid; OnDisable removes that listener. A rebuild maps the login day onto a 1..7 cycle and
 * collects items of type startShopType plus that day. If none match, it collects items of
 * startShopType instead. It then clears the container and lays one borrowed prefab per item into a
 * two-column grid.
 */
using GameUtils;
using System.Collections.Generic;
using UnityEngine;

public class EndlessShopControler : BaseWin
{
    public Transform boxTrans;
    public UILabel mEndlessGold;
    public int startShopType;
    /// <summary>
    /// Number of columns in the item grid; the row index comes from integer division by this value.
    /// </summary>
    const int
        mcol = 2;
    Vector2 mItemDeltaPos_Fragment = new Vector2(278f, -160f);
    string ItemPrefab = "Prefab/UI/BuyBox_Weapon";

    public override void OnEnable()
    {
        base.OnEnable();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshGoldAndGem);

        RefreshUIGrid();
        SpringPanel.Begin(boxTrans.parent.gameObject, new Vector3(0, -57, 0), 8);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshGoldAndGem);

    }

    private void RefreshGoldAndGem()
    {
        mEndlessGold.text = GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0).ToString();
    }

    public void RefreshUIGrid()
    {
        RefreshGoldAndGem();

        int loginDay = GameRunningData.LoadData(Pref_Key.LoginDay.ToString(), 1);
        // Maps the day onto 1..7, for example 1→1, 7→7, 8→1 and 15→1; because C# remainder keeps
        // the sign, a stored 0 stays 0.
        loginDay = (loginDay - 1) % 7 + 1;

        int showType = startShopType + loginDay;

        List<ShopData> shopData = new List<ShopData>();

        foreach (ShopData item in DataManager.ShopDatas.Objects)
        {
            if (item.Type == showType)
            {
                shopData.Add(item);
            }
        }

        // Falls back to the base type, so a day with no configured items still shows the
        // startShopType list.
        if (shopData.Count == 0)
        {
            showType = startShopType;

            foreach (ShopData item in DataManager.ShopDatas.Objects)
            {
                if (item.Type == showType)
                {
                    shopData.Add(item);
                }
            }
        }

        SpringPanel.Begin(boxTrans.parent.gameObject, new Vector3(0, -15, 0), 8);
        // Removes the previous items so that repeated refreshes do not stack boxes.
        boxTrans.DestroyAllChild();
        int i = 0;
        foreach (ShopData item in shopData)
        {
            Transform boxItem = PoolManager.Instance.BorrowResource(ItemPrefab).transform;
            boxTrans.AttachChild(boxItem);

            // With two columns, i=3 lands at (278, -160) and i=4 at (0, -320).
            boxItem.localPosition = new Vector3(
                mItemDeltaPos_Fragment.x * (i % mcol),
                mItemDeltaPos_Fragment.y * (i / mcol),
                0f);
            i++;

            boxItem.GetComponent<ShopBoxItem>().InitData(item, null, null);
        }
    }
}
