/*
 * Rebuilds the fragment shop grid for the current login day. It keeps the shop entries whose Type
 * equals Gift plus the day in a 1–7 cycle and clears the container. It then borrows one pooled box
 * per entry and lays the boxes out in two columns.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopFragmentControler : MonoBehaviour
{
    public Transform boxTrans;

    private int mcol = 2;
    private Vector2 mItemDeltaPos_Fragment = new Vector2(298, -89);

    private string ItemPrefab = "Prefab/UI/BuyBox_Fragment";

    public void RefreshUIGrid()
    {
        //找次日
        int _day = GameRunningData.LoadData(Pref_Key.LoginDay.ToString(), 1);
        // Wraps the day into 1–7: day 8 gives (7 % 7) + 1 = 1 and day 14 gives 13 % 7 + 1 = 7.
        _day = (_day - 1) % 7 + 1;
        int _Type = (int)Item_Type.Gift + _day;

        List<ShopData> _shopDataList = new List<ShopData>();
        foreach (ShopData _Data in DataManager.ShopDatas.Objects)
        {
            if (_Data.Type == _Type)
            {
                _shopDataList.Add(_Data);
            }
        }

		SpringPanel.Begin(boxTrans.parent.gameObject, new Vector3(0, -15, 0), 8f);

        boxTrans.DestroyAllChild();

        int _i = 0;
        foreach (ShopData _Data in _shopDataList)
        {
			Transform _boxTrans = PoolManager.Instance.BorrowResource(ItemPrefab).transform;
            boxTrans.AttachChild(_boxTrans, true);

            // The column is _i % 2 and the row is _i / 2; for _i = 3 the box sits at (298, -89).
            _boxTrans.localPosition = new Vector3(mItemDeltaPos_Fragment.x * (_i % mcol), mItemDeltaPos_Fragment.y * (_i / mcol), 0);
            

            _i++;
            _boxTrans.GetComponent<ShopBoxItem>().InitData(_Data);
        }
    }
}
