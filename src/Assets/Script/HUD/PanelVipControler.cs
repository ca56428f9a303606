/*
 * Shows one VIP package chosen through a group of buttons, with its weapon preview, daily rewards,
 * texts and price, and handles buying it. OnEnable rebuilds a map from VIP id to gift data,
 * subscribes to the group-button event and the top-VIP refresh broadcast, and freezes the time
 * scale when a battle scene exists. OnDisable unsubscribes both and restores the saved time scale.
 * A button click stores the id in currVIPID and calls UpdateData, which fills the view from the
 * gift and buy data. OnBuyClick pays in gems on iOS or goes through the in-app purchase manager
 * elsewhere, and on success grants the VIP item and refreshes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelVipControler : BaseWin
{
    public UILabel vipWeaponText;
    public Transform weaponRoot;
    public Transform weaponStars;
	public UILabel weaponFighting;
	public Transform AttributeRestraint;
	public Transform aloneRoot;

    public List<SimpleItemUI> dailyget;

    public UILabel buttonText;
    public UILabel iosText;
    public MainButton[] buttons;
    /// <summary>
    /// Key into mAllVipData, written by OnButtonClick from the clicked button's index; until a
    /// click it keeps whatever value the scene gave it.
    /// </summary>
    public int currVIPID;

    private Dictionary<int, GiftData> mAllVipData;
    private GiftData mCurVipData;
    private BuyData mBuyData;

	/// <summary>
	/// Time scale in effect when the panel opened in battle, restored by OnDisable; it is only
	/// written when BattleScene.Instance exists.
	/// </summary>
	private float beforeTime;

    public override void OnEnable()
    {
        base.OnEnable();

        MainButton.OnGroupButtonClick += OnButtonClick;
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), UpdateData);

        // The map is rebuilt on every enable; the id is the gift type's last two decimal digits
        // (Type 1203 gives 3), and a later gift with the same id overwrites an earlier one.
        mAllVipData = new Dictionary<int, GiftData>();
        List<GiftData> _temp = DataManager.GiftDatas.Objects;
        foreach (GiftData item in _temp)
        {
            if (Util.GetOriginalID(item.Type) == (int)Item_Type.VIP)
            {
                int _vipId = item.Type % 100;
                mAllVipData[_vipId] = item;
            }
        }

		if (BattleScene.Instance != null)
		{
			//暂停时间
			beforeTime = TimeManager.GetTimeScale();
			TimeManager.SetTimeScale(0f);
		}
    }

    public override void OnDisable()
    {
        base.OnDisable();
        MainButton.OnGroupButtonClick -= OnButtonClick;
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), UpdateData);

		if (BattleScene.Instance != null)
		{
			TimeManager.SetTimeScale(beforeTime);
		}
    }

    public void UpdateData()
    {
        // On an unknown id the method logs and returns, leaving every label and preview as the
        // previous call set them.
        if (!mAllVipData.TryGetValue(currVIPID, out mCurVipData))
        {
            Debug.Log("Can't find vip data in Gift.csv:vipId=" + currVIPID);
            return;
        }

        // mBuyData supplies the money price for the buy button and for the Price1 and Price2
        // labels below.
        mBuyData = DataManager.GetBuyDataByID(mCurVipData.BuyID);

        buttonText.text = mBuyData.Price + "元购买";
		iosText.text = mCurVipData.PriceGem.ToString();

		// Shows the child of aloneRoot whose name is the VIP id, using the same modulo-100 rule as
		// the map keys.
		aloneRoot.SetChildActive((mCurVipData.Type % 100).ToString());

        // The preview, stars, fighting value and attack type are only refreshed when the first
        // gift is a weapon; otherwise the previous preview stays in place.
        if (mCurVipData.Gift1Type == (int)Item_Type.Weapon || mCurVipData.Gift1Type == (int)Item_Type.VipWeaponOwn)
        {
            WeaponData _data = DataManager.GetBaseWeaponData(mCurVipData.Gift1ExtraData);
            if (_data != null && !string.IsNullOrEmpty(_data.IconPrefab))
            {
				GameObject _Model = PoolManager.Instance.BorrowResource(_data.IconPrefab);
                Transform _ModelTransform = _Model.transform;

                // Clearing the root first keeps a single borrowed model under it, however many
                // times the selection changes.
                weaponRoot.DestroyAllChild();
                weaponRoot.AttachChild(_ModelTransform, true);
                _ModelTransform.localPosition = Vector3.zero;
                _ModelTransform.localRotation = Quaternion.identity;
                _ModelTransform.localEulerAngles = Vector3.zero;
                _ModelTransform.localScale = Vector3.one;

                _ModelTransform.GetComponent<Weapon>().updateUI(_data, null);

                UI2DSprite[] _childSprites = _ModelTransform.GetComponentsInChildren<UI2DSprite>();
                foreach (UI2DSprite _childSprite in _childSprites)
                {
                    _childSprite.depth += 5;
                }
                _Model.SetActive(true);

                weaponStars.SetChildActiveForStar(_data.DefaultStar);
                WeaponUpgrades _own = WeaponControler.Instance.GetOwnMaxWeaponOtherData(_data.Id, false);
				weaponFighting.text = _own.DisplayOverall.ToString();
				AttributeRestraint.SetChildActive(_data.AttackType.ToString());
            }
        }
        

        // Children are matched by exact name, so a renamed child silently stops being updated.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            GameObject _go = this.transform.GetChild(i).gameObject;
            if (_go.name.Equals("Text1"))
            {
                _go.GetComponent<UILabel>().text = mCurVipData.Text1;
            }
            else if (_go.name.Equals("Text2"))
            {
                _go.GetComponent<UILabel>().text = mCurVipData.Text2;
            }
			else if (_go.name.Equals("Text3"))
			{
				_go.GetComponent<UILabel>().text = mCurVipData.Text3;
			}
			else if (_go.name.Equals("Text4"))
			{
				_go.GetComponent<UILabel>().text = mCurVipData.Text4;
			}
            else if (_go.name.Equals("Price1"))
            {
                _go.SetActive(PGIAPManager.sharedInstance.MobileType != PGIAPManager.Mobile_Type.IOS);
                _go.GetComponent<UILabel>().text = mBuyData.Price + "元";
            }
            else if (_go.name.Equals("Price2"))
            {
				// Price2 shows double the buy price, for example a price of 30 gives "60元".
				_go.GetComponent<UILabel>().text = mBuyData.Price * 2f + "元";
            }
			else if (_go.name.Equals("XQ"))
			{
				// XQ is shown only while VipControler reports a positive amount left for this VIP
				// id.
				_go.SetActive(VipControler.Instance.GetVIPLeft((VIPFLAG)mCurVipData.Id) > 0);
			}
			else if (_go.name.Equals("Btn_Buy"))
			{
				//更新钻石货币display
				if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS)
				{
					_go.transform.Find("Price").SetChildActive("Ios");
				}
				else
				{
					_go.transform.Find("Price").SetChildActive("Android");
				}
			}

            //刷新详细信息
			string[] _daily = Util.GetStringArrayFromString(mCurVipData.Gift5Text, ';');
			int[] _dailyType = Util.GetIntArrayFromString(_daily[0], ',');
			int[] _dailyAmount = Util.GetIntArrayFromString(_daily[1], ',');
			int[] _dailyExtraDate = Util.GetIntArrayFromString(_daily[2], ',');
			for(int _i=0; _i<dailyget.Count; ++_i)
			{
				SimpleItemUI _ui = dailyget[_i];
				SlotData _data = new SlotData();
				_data.Type = _dailyType[_i];
				_data.Amount = _dailyAmount[_i];
				_data.ExtraData = _dailyExtraDate[_i];
				_ui.Init(_data);
			}
        }
    }

    public void OnButtonClick(int Group, int which)
    {
        // Clicks from other button groups are ignored; for this group the button index is used
        // directly as the VIP id.
        if (Group != (int)MainButton.MainButton_Type.PanelVipControler)
        { 
            return ;
        }

        currVIPID = which;
        UpdateData();
    }


    public void OnBuyClick()
	{
		// On iOS the VIP is bought with gems: if the player cannot afford PriceGem, the buy-gems
		// dialog opens and nothing is spent.
		if( PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS )
		{
			if(!Util.CanBuy(0, mCurVipData.PriceGem))
			{
				DialogUIControl.ShowBuyGemsDialog(true, 0, mCurVipData.PriceGem);
				return;
			}

			Util.GetGoldAndGem(0, -mCurVipData.PriceGem);
			// The gem path calls the success handler directly with null, since no purchase record
			// exists.
			CallbackBuyVIPSuccess(null);
		}
		else
		{
			// Other platforms hand the buy id to the purchase manager, which later calls exactly
			// one of the two callbacks below.
			PGIAPManager.sharedInstance.BuyItemTrigger(mCurVipData.BuyID,CallbackBuyVIPSuccess,CallbackBuyVIPFailed);
		}
    }

    private void CallbackBuyVIPSuccess(BuyData _item)
    {
        // Grants one VIP item for currVIPID, then redraws so labels such as XQ reflect the new
        // state.
        Util.GetItem(Item_Type.VIP, currVIPID, 1);
        UpdateData();

		if(BattleScene.Instance != null)
		{
			// Inside a battle the panel closes after a purchase, which lets OnDisable restore the
			// time scale.
			CloseOwn();
		}
    }

    private void CallbackBuyVIPFailed(BuyData _item)
    {
		HUD _hudDialog = HudManager.Instance.OpenHud(HudType.PanelDialog);
		(_hudDialog.BaseWin as DialogUIControl).ShowBuyFail(GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);
    }
}
