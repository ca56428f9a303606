/*
 * Shows a shop entry selling weapon or hero fragments whose price rises with each purchase. A
 * persisted dictionary keyed by shop id holds how often each entry was bought. RefreshUI lets the
 * base fill the cell, reads that count (storing 0 for a new entry), scales the base prices by a
 * factor and redraws the price, then fills the name, weapon model or hero head, attack type,
 * bought mark and max-weapon badge. GetSuccess raises the stored count before calling the base,
 * whose RefreshUI call then shows the higher price, and reports the purchase with the fragment's
 * name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShopBoxItem_Fragment : ShopBoxItem
{
    private bool mHaveBought = false;
    /// <summary>
    /// Weapon or hero name set while handling the Name child and sent to analytics in GetSuccess;
    /// empty for other gift types.
    /// </summary>
    private string mForeName;
    /// <summary>
    /// Purchases of this entry read from the stored dictionary; TryGetValue leaves it at 0 when the
    /// entry has none.
    /// </summary>
    private int mBuyCount;

    public override void InitData(ShopData shopData, Action buyCallback = null, Action closeCallback = null)
    {
        base.InitData(shopData, buyCallback, closeCallback);
    }
    
    public override void RefreshUI()
    {
        base.RefreshUI();

        //读取购买次数
        Dictionary<int, int> _buyCount = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.ShopBuy_Fragment_New.ToString());
        if (_buyCount == null)
        {
            _buyCount = new Dictionary<int, int>();
        }

        // A missing id gets a 0 entry, and the dictionary is saved back on every refresh.
        if (_buyCount.TryGetValue(mShopData.Id, out mBuyCount))
        {
        }
        else
        {
            _buyCount.Add(mShopData.Id, 0);
        }

        GameRunningData.Save<Dictionary<int, int>>(Pref_Key.ShopBuy_Fragment_New.ToString(), _buyCount);

        //根据次数计算价格
        float factor = 1.0f;
        // The factor rises 0.15 per purchase below 15 purchases (0 gives 1.0, 14 gives 3.1) and
        // then 0.5 per purchase from 3.5 at 15 (16 gives 4.0).
        if (mBuyCount < 15)
        {
            factor = (float)mBuyCount * 0.15f + 1.0f;
        }
        else
        {
            factor = ((float)mBuyCount - 14.0f) * 0.5f + 3.0f;
        }
        // This replaces the base price, including any money taken from the buy record, and the int
        // casts drop fractions; 20 purchases give factor 6.0, so a 25 gem price becomes 150.
        priceItem = new PriceItem((int)(mShopData.PriceGold * factor), (int)(mShopData.PriceGem * factor), (int)(mShopData.Pricemoney * factor));


        for (int i = 0; i < this.transform.childCount; i++)
        {
            GameObject _go = this.transform.GetChild(i).gameObject;
            if (_go.name.Equals("Name"))
            {
                mForeName = string.Empty;
                // The label is filled through GlobalText.Shop_fragmentName with the weapon or hero
                // name; other gift types get an empty name.
                if (mShopData.Gift1Type == (int)Item_Type.Weapon_Fragment)
                {
                    WeaponData _data = DataManager.GetBaseWeaponData(mShopData.Gift1ExtraData);
                    mForeName = _data.Name;
                }
                else if (mShopData.Gift1Type == (int)Item_Type.CharacterFragment)
                {
                    HeroData _data = DataManager.GetBaseHeroData(mShopData.Gift1ExtraData);
                    mForeName = _data.Name;
                }

                _go.GetComponent<UILabel>().text = string.Format(GlobalText.Shop_fragmentName, mForeName);
            }
            else if (_go.name.Equals("WeaponRoot"))
            {
                // The root is cleared on each refresh; only weapon fragments get a borrowed model
                // at one third scale with sprite depths raised by 5.
                _go.transform.DestroyAllChild();
                if (mShopData.Gift1Type == (int)Item_Type.Weapon_Fragment)
                {
                    WeaponData _data = DataManager.GetBaseWeaponData(mShopData.Gift1ExtraData);
                    if (!string.IsNullOrEmpty(_data.IconPrefab))
                    {
                        GameObject _Model = PoolManager.Instance.BorrowResource(_data.IconPrefab);
                        Transform _ModelTransform = _Model.transform;

                        _go.transform.AttachChild(_ModelTransform, true);
                        _ModelTransform.localPosition = Vector3.zero;
                        _ModelTransform.localRotation = Quaternion.identity;
                        _ModelTransform.localEulerAngles = Vector3.zero;
                        _ModelTransform.localScale = Vector3.one / 3.0f;

                        _ModelTransform.GetComponent<Weapon>().updateUI(_data, null);
                        UI2DSprite[] _childSprites = _ModelTransform.GetComponentsInChildren<UI2DSprite>();
                        foreach (UI2DSprite _childSprite in _childSprites)
                        {
                            _childSprite.depth += 5;
                        }
                        _Model.SetActive(true);
                    }
                }
            }
            else if (_go.name.Equals("HeroRoot"))
            {
                // Only hero fragments get a borrowed head, scaled to 1/3.6 with sprite depths
                // raised by 2; other gift types leave the root empty.
                _go.transform.DestroyAllChild();
                if (mShopData.Gift1Type == (int)Item_Type.CharacterFragment)
                {
                    HeroData _data = DataManager.GetBaseHeroData(mShopData.Gift1ExtraData);
                    if (!string.IsNullOrEmpty(_data.PrefabHeadPath))
                    {
                        Transform _HeadTrans = PoolManager.Instance.BorrowResource(_data.PrefabHeadPath).transform;

                        _go.transform.AttachChild(_HeadTrans, true);
                        _HeadTrans.localPosition = Vector3.zero;
                        _HeadTrans.localScale = Vector3.one / 3.6f;

                        UI2DSprite[] _childSprites = _HeadTrans.GetComponentsInChildren<UI2DSprite>();
                        foreach (UI2DSprite _childSprite in _childSprites)
                        {
                            _childSprite.depth += 2;
                        }
                    }
                }
            }
            else if (_go.name.Equals("AttributeRestraint"))
            {
                // The attack-type icon is shown only for weapon fragments, picking the child named
                // after the weapon's attack type.
                if (mShopData.Gift1Type == (int)Item_Type.Weapon_Fragment)
                {
                    _go.SetActive(true);

                    WeaponData _weaponData = DataManager.GetBaseWeaponData(mShopData.Gift1ExtraData);
                    _go.transform.SetChildActive(_weaponData.AttackType.ToString());
                }
                else
                {
                    _go.SetActive(false);
                }
            }
            else if (_go.name.Equals("Price"))
            {
                // This redraws the price the base already set, now with the scaled priceItem.
                PriceIconNew _PriceIcon = _go.GetComponent<PriceIconNew>();
                if (_PriceIcon == null)
                {
                    Debug.LogError("Find no PriceIconNew Script On the ShopBoxItem");
                    continue;
                }

                _go.SetActive(true);
                _PriceIcon.UpdatePrice(priceItem);

            }
            else if (_go.name.Equals("HaveBought"))
            {
                _go.SetActive(mHaveBought);
            }
            else if (_go.name.Equals("MaxWeapon"))
            {
                bool _show = false;
                if (mShopData.Gift1Type == (int)Item_Type.Weapon_Fragment)
                {
                    WeaponData _weaponData = DataManager.GetBaseWeaponData(mShopData.Gift1ExtraData);
                    // The max-weapon badge appears only for weapon fragments whose weapon's
                    // original ID equals the Shen item type.
                    if (Util.GetOriginalID(_weaponData.Id) == (int)Item_Type.Shen)
                    {
                        _show = true;
                    }
                }
                _go.SetActive(_show);
            }
        }
    }

    override protected void GetSuccess()
    {
        //更新购买次数
        Dictionary<int, int> _buyCount = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.ShopBuy_Fragment_New.ToString());
        if (_buyCount == null)
        {
            _buyCount = new Dictionary<int, int>();
        }

        if (_buyCount.TryGetValue(mShopData.Id, out mBuyCount))
        {
            _buyCount[mShopData.Id] = mBuyCount + 1;
        }
        else
        {
            _buyCount.Add(mShopData.Id, 1);
        }

        GameRunningData.Save<Dictionary<int, int>>(Pref_Key.ShopBuy_Fragment_New.ToString(), _buyCount);

        base.GetSuccess();
        CollectInfoManager.Shop_BuyPartSuccess(mForeName);
    }
}
