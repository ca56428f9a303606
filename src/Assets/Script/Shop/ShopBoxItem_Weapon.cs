/*
 * Shows a shop entry selling a weapon or weapon fragment, and lets WeaponInEndless entries be
 * bought with a separately saved endless-mode gold balance. InitData also shows the currency child
 * picked by the entry type divided by 100. RefreshUI reads the weapon from Gift1ExtraData after
 * the base fills the cell, then sets the name coloured by quality, model preview, attack type,
 * current and maximum stars, fighting value and quality background. Click handles endless entries
 * itself and sends the rest to the base flow, and GetSuccess adds a weapon purchase report.
 */
using UnityEngine;
using System;

public class ShopBoxItem_Weapon : ShopBoxItem
{
    private bool mHaveBought = false;
    private string mForeName;

    /// <summary>
    /// Background sprites indexed by weapon quality minus one, so quality 1 uses element 0.
    /// </summary>
    public Sprite[] m_bgSprites;

	public Transform gold;

    public override void InitData(ShopData shopData, Action buyCallback = null, Action closeCallback = null)
    {
        base.InitData(shopData, buyCallback, closeCallback);

		// Integer division picks the currency child, for example Type 1203 shows the child named
		// "12".
		gold.SetChildActive((shopData.Type / 100).ToString());
    }

    public override void RefreshUI()
    {
        base.RefreshUI();

        WeaponData _weaponData = DataManager.GetBaseWeaponData(mShopData.Gift1ExtraData);
        mForeName = _weaponData.Name;
        // mHaveBought is reset on every refresh, so the Price child stays visible and HaveBought
        // hidden.
        mHaveBought = false;

        for (int i = 0; i < this.transform.childCount; i++)
        {
            GameObject _go = this.transform.GetChild(i).gameObject;
            if (_go.name.Equals("Name"))
            {
                // A whole weapon shows just its name; a fragment appends the fragment label and
                // amount, so an amount of 10 ends with "x10".
                if (mShopData.Gift1Type == (int)Item_Type.Weapon)
                {
                    _go.GetComponent<UILabel>().text = mForeName;
                }
                else if (mShopData.Gift1Type == (int)Item_Type.Weapon_Fragment)
                {
                    _go.GetComponent<UILabel>().text = mForeName + " " + GlobalText.WeaponFragmentName + "x" + mShopData.Gift1Amount;
                }

                // The label colour comes from GlobalText.WeaponQualityColor at quality minus one.
                _go.GetComponent<UILabel>().color = GlobalText.WeaponQualityColor[_weaponData.Quality - 1];
            }
            else if (_go.name.Equals("WeaponRoot"))
            {
                _go.transform.DestroyAllChild();
                if (!string.IsNullOrEmpty(_weaponData.IconPrefab))
                {
					
					GameObject _Model = PoolManager.Instance.BorrowResource(_weaponData.IconPrefab);
                    Transform _ModelTransform = _Model.transform;

                    _go.transform.AttachChild(_ModelTransform, true);
                    _ModelTransform.localPosition = Vector3.zero;
                    _ModelTransform.localRotation = Quaternion.identity;
                    _ModelTransform.localEulerAngles = Vector3.zero;
                    _ModelTransform.localScale = Vector3.one / 3.0f;

                    _ModelTransform.GetComponent<Weapon>().updateUI(_weaponData, null);
                    UI2DSprite[] _childSprites = _ModelTransform.GetComponentsInChildren<UI2DSprite>();
                    foreach (UI2DSprite _childSprite in _childSprites)
                    {
                        _childSprite.depth += 5;
                    }
                    _Model.SetActive(true);
                }
            }
            else if (_go.name.Equals("AttributeRestraint"))
            {
                _go.transform.SetChildActive(_weaponData.AttackType.ToString());
            }
            else if (_go.name.Equals("Price"))
            {
                _go.SetActive(!mHaveBought);
            }
            else if (_go.name.Equals("HaveBought"))
            {
                _go.SetActive(mHaveBought);
            }
            else if (_go.name.Equals("Quality"))
            {
                // Filled stars follow the current maximum star ID converted by
                // GetWeaponHeroLevelID, while StarBg shows the maximum star count the weapon can
                // reach.
                int _maxStarId = Util.GetCurMaxStarID(true, _weaponData.Id);
                _maxStarId = Util.GetWeaponHeroLevelID(_maxStarId);
                _go.transform.Find("Star").SetChildActiveForStar(_maxStarId);
                _go.transform.Find("StarBg").SetChildActiveForStar(Util.GetMaxStar(true, _weaponData.Id));
            }
            else if (_go.name.Equals("Fighting"))
            {
                _go.GetComponent<UILabel>().text = WeaponControler.Instance.GetCurDisplayFinalOveall(_weaponData.Id, true, false).ToString();            
            }
            else if (_go.name.Equals("Bg_Weapon"))
            {
                // A quality above the sprite count logs an error and leaves the existing
                // background sprite unchanged.
                if (_weaponData.Quality > m_bgSprites.Length)
                {
                    Debug.LogError("Data of weapon quality is wrong!!!");
                }
                else
                {
                    _go.GetComponent<UI2DSprite>().sprite2D = m_bgSprites[_weaponData.Quality - 1];
                }
            }
        }
    }

    public override void Click()
    {
        AudioManager.PlaySound(AudioManager.Switch1FilePath);
        if (Util.GetOriginalID(mShopData.Type) == (int)Item_Type.WeaponInEndless)
        {
            // Endless entries are paid from the EndlessGold pref (0 when unset) using only the
            // gold price; 500 stored and a price of 300 saves 200, and an equal balance is enough.
            int _goldSize = GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0);
            if (priceItem.GoldSize <= _goldSize)
            {
                GameRunningData.SaveData(Pref_Key.EndlessGold.ToString(), _goldSize - priceItem.GoldSize);
                GetSuccess();
                if (mBuyCallback != null)
                {
                    mBuyCallback();
                    mBuyCallback = null;
                }
            }
            else
            {
                // A short balance only opens a tip dialog; nothing is granted and the buy callback
                // stays set.
                HUD _hudSimpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog);
                (_hudSimpleDialog.BaseWin as SimpleDialog).ShowTips(GlobalText.Not_Enough_SLB);
            }
        }
        else
        {
            // All other entry types use the base flow of in-app purchase, gold and gems, or the
            // shop tab switch.
            base.Click();
        }
    }

    override protected void GetSuccess()
    {
        base.GetSuccess();
        CollectInfoManager.Shop_BuyWeaponSuccess(mForeName);
    }
}
