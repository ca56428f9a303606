/*
 * Shows a shop box whose label reports the gem count and which grants the purchased rewards.
 * RefreshUI runs the base refresh, then rewrites the child label named "Gift1Text". OnClick
 * forwards to Click only while GiftBoxClilider equals 1. GetSuccess grants both gifts, records the
 * first "golds5" purchase, reports type-2 purchases and then refreshes the label.
 */
using UnityEngine;

public class ShopBoxItemGem : ShopBoxItem
{
	public override void RefreshUI()
	{
        base.RefreshUI();
        // Only direct children are scanned, so a "Gift1Text" label nested deeper is not updated.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            GameObject _go = this.transform.GetChild(i).gameObject;
			if (_go.name.Equals("Gift1Text"))
			{
				_go.GetComponent<UILabel>().text = "钻石 " + string.Format(mShopData.Gift1Text, mBuyData.Gem);
			}
        }
    }

    void OnClick()
    {
		if (PGIAPManager.sharedInstance.GiftBoxClilider == 1)
		{
			this.Click();
		}
    }

    override protected void GetSuccess()
    {
        // The first gift's amount is mBuyData.Gem rather than a shop-data amount, the same value
        // the label shows.
        Util.GetItem((Item_Type)mShopData.Gift1Type, mShopData.Gift1ExtraData, mBuyData.Gem);
        Util.GetItem((Item_Type)mShopData.Gift2Type, mShopData.Gift2ExtraData, mShopData.Gift2Amount);

        // Checking the flag first means the save runs only on the first "golds5" purchase.
        if (mShopData.Name.Equals("golds5") && !GameRunningData.Instance.First_BuyMaxGold)
        {
            GameRunningData.Instance.First_BuyMaxGold = true;
            GameRunningData.Save();
        }

        if (mShopData.Type == 2)
        {
            CollectInfoManager.Shop_BuyGoldSuccess(mShopData.Name);
        }

        RefreshUI();
    }
}
