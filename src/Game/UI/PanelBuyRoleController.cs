/*
 * Offers for sale the first character listed in the shop table that the player does not yet own.
 * ShowInfo picks the offer and fills the labels, or closes the panel if nothing is left.
 * OnClickBuy charges the price, grants the character, closes the panel and opens the get-hero
 * dialog.
 */
using UnityEngine;

/// <summary>
/// 购买角色：商店表中类型为角色（SHOP_TYPE_ROLE）且还没有拥有的角色，用金币或钻石购买
/// </summary>
public class PanelBuyRoleController : BaseWin
{
    public const int SHOP_TYPE_ROLE = 3;

    public UILabel heroName;
    public UILabel heroText;
    public UILabel skillText;
    public PriceIconNew price;

    ShopData mShopData;

    public void ShowInfo()
    {
        mShopData = null;
        // Table order decides the offer. The first row with the role type, a character gift and an
        // unowned hero wins.
        foreach (ShopData shopData in DataManager.ShopDatas.Objects)
        {
            if (shopData.Type == SHOP_TYPE_ROLE && shopData.Gift1Type == (int)Item_Type.Character && !Util.IsHaveHero(shopData.Gift1ExtraData))
            {
                mShopData = shopData;
                break;
            }
        }
        // When every listed character is owned, the panel closes itself instead of showing empty
        // labels.
        if (mShopData == null)
        {
            CloseOwn();
            return;
        }

        HeroData heroData = DataManager.GetBaseHeroData(mShopData.Gift1ExtraData);
        heroName.text = heroData.Name;
        heroText.text = heroData.HeroText;
        skillText.text = heroData.SkillText;
        // The money price is only displayed; the purchase check below uses just gold and gems.
        price.UpdatePrice(new PriceItem(mShopData.PriceGold, mShopData.PriceGem, mShopData.Pricemoney));
    }

    public void OnClickBuy()
    {
        if (mShopData == null)
            return;

        if (!Util.CanBuy(mShopData.PriceGold, mShopData.PriceGem))
        {
            // ShowInfo is the callback, so the offer is picked again after the player buys gems.
            DialogUIControl.ShowBuyGemsDialog(true, mShopData.PriceGold, mShopData.PriceGem, ShowInfo);
            return;
        }
        Util.GetGoldAndGem(-mShopData.PriceGold, -mShopData.PriceGem);
        Util.GetItem((Item_Type)mShopData.Gift1Type, mShopData.Gift1ExtraData, mShopData.Gift1Amount, true);
        // The hero ID is read before CloseOwn, and the dialog opened afterwards uses it.
        int heroId = mShopData.Gift1ExtraData;
        CloseOwn();
        (HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl).ShowGetHero(heroId);
    }
}
