/*
 * Shows the revive gift window. After base.Show builds it, each named child is filled in from the
 * gift record and the inherited buydata: the price text, the weekend text, the revive counter, the
 * weapon icon and name, and the "Ok" button labels. For gift 26 the button plays a Unity Ads
 * rewarded video instead of starting a purchase. HandleShowResult closes the window and reports
 * the video's outcome to BattleScene. RefreshUI reports a successful revive to BattleScene
 * whenever it is called with gift data during a battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class FuHuoGift : Gift
{
	public GameObject SpFuHuo;
	public GameObject SpFuHuoIos;
	public UILabel Price;
	public override Transform Show(GiftData _giftData = null,Action _sucessCallback = null,Action _closeCallback = null)
	{
		Transform t = base.Show(_giftData,_sucessCallback,_closeCallback);
		
		WeaponData _weaponData = null;
		// A weapon is looked up only when Gift1Type is 3. Otherwise the "Weapon" child is left
		// untouched and "WeaponName" is cleared.
		if(_giftData.Gift1Type == 3)
		{
			_weaponData = DataManager.GetBaseWeaponData(_giftData.Gift1ExtraData);
		}
		
		for(int i=0; i<t.childCount; ++i)
		{
			GameObject child = t.GetChild(i).gameObject;
			if(child.name.Equals ("Text1"))
			{
				if(_giftData.Text1.Contains("{0}"))
				{
                    // With no buydata the gem price from the gift record is used. Otherwise
                    // buydata's price is used.
                    float _pr = buydata == null ? _giftData.PriceGem : buydata.Price;
					child.GetComponent<UILabel>().text = string.Format(_giftData.Text1, _pr);
				}
			}
			else if(child.name.Equals ("Text5"))
			{
				if(buydata != null)
				{
					child.GetComponent<UILabel>().text = string.Format(GlobalText.ZhouMoText, buydata.Price.ToString());
				}
			}
            else if (child.name.Equals("Text4"))
            {
                // The counter shows only in levels of Type 4. There it reads 4 minus heroDieTime;
                // for example heroDieTime 2 gives "复活次数2/3". In other level types the label is
                // emptied.
                if (BattleScene.Instance.levelData.Type != 4)
                {
                    child.GetComponent<UILabel>().text = string.Empty;
                }
                else
                {
                    child.GetComponent<UILabel>().text = string.Format("复活次数{0}/3", 4 - BattleScene.Instance.heroDieTime);
                }
            }
			else if(child.name.Equals ("Weapon"))
			{
				if(_weaponData != null)
				{
					// Old icons are destroyed before the pooled weapon prefab is attached, so
					// repeated Show calls do not stack icons.
					child.transform.DestroyAllChild();
					Transform tran = PoolManager.Instance.BorrowResource(_weaponData.IconPrefab).transform;
					child.transform.AttachChild(tran, true);
					tran.GetComponent<Weapon>().updateUI(_weaponData, null);
					// Raising each sprite's depth by 3 draws the weapon above the window's own
					// sprites.
					foreach(UI2DSprite s in tran.GetComponentsInChildren<UI2DSprite>())
					{
						s.depth += 3;
					}
				}
			}
			else if(child.name.Equals ("WeaponName"))
			{
				child.GetComponent<UILabel>().text = _weaponData != null ? _weaponData.Name : string.Empty;
			}
			else if(child.name.Equals("Ok"))
			{
				string _leftTxt = GlobalText.LijiFuHuo;
				string _rightTxt = null;
				// With buydata the right label shows the price. Without it, gift 26 gets the
				// watch-video text and every other gift gets the plain revive text.
				if(buydata != null)
				{
					_rightTxt = string.Format(GlobalText.BuyPrice, buydata.Price);
				}
				else
				{
					if(_giftData.Id == 26)
					{
						_rightTxt = GlobalText.LijiFuHuoGuanKan;
					}
					else
					{
						_rightTxt = GlobalText.LijiFuHuo;
					}
				}
				
				// Labels are set only if the button carries an IOSBuyButton.
				if(child.GetComponent<IOSBuyButton>() != null)
				{
					child.GetComponent<IOSBuyButton>().Show(_rightTxt, _leftTxt);
				}
				
				// For gift 26 the button's existing handlers are replaced. A click logs the gift
				// and shows a video rather than buying.
				if(_giftData.Id == 26)
				{
					List<EventDelegate> _btnCallBack = child.GetComponent<UIButton>().onClick;
					_btnCallBack.Clear();
					EventDelegate.Add(_btnCallBack,delegate
					                  {
						CollectInfoManager.Click_GiftIAP(new string[]{_giftData.TalkingDataID});
						ShowVideo();
					});
				}
			}
		}
		
		if(SpFuHuo != null && SpFuHuoIos != null)
		{
			SpFuHuo.SetActive(true);
			SpFuHuoIos.SetActive(false);
		}

		if(buydata != null && Price != null)
		{
			Price.text = string.Format(GlobalText.FuHuoRmbDesc1, buydata.Price);
		}
		
		return t;
	}

    /// <summary>
    /// Requests the "rewardedVideo" placement from Unity Ads. The result is delivered to
    /// HandleShowResult.
    /// </summary>
    public void ShowVideo()
    {
        string zone = "rewardedVideo";
        if (string.IsNullOrEmpty(zone))
        {
            zone = null;
        }

        var options = new UnityEngine.Advertisements.ShowOptions();
        options.resultCallback = HandleShowResult;

        UnityEngine.Advertisements.Advertisement.Show(zone, options);
    }

	void HandleShowResult (UnityEngine.Advertisements.ShowResult result)
	{
		
		// closeCallback is cleared before CloseOwn, so the close handler given to Show is dropped.
		// The outcome is reported only through BattleScene below.
		closeCallback = null;
		CloseOwn ();
		
		switch (result)
		{
		// Only a finished video counts as a successful revive. Skipped and failed videos both
		// report failure.
		case UnityEngine.Advertisements.ShowResult.Finished:
			Debug.Log ("Video completed. Offer a reward to the player.");
			BattleScene.Instance.CallbackBuyRseurrectionSuccess (null);
			break;
		case UnityEngine.Advertisements.ShowResult.Skipped:
			Debug.LogWarning ("Video was skipped.");
			BattleScene.Instance.CallbackBuyRseurrectionFailed (null);
			break;
		case UnityEngine.Advertisements.ShowResult.Failed:
			Debug.LogError ("Video failed to show.");
			BattleScene.Instance.CallbackBuyRseurrectionFailed (null);
			break;
		}
	}
	/// <summary>
	/// Any call with gift data while a battle exists is treated as a successful revive before the
	/// base refresh runs.
	/// </summary>
	protected override void RefreshUI (GiftData _giftData = null)
	{
		if (_giftData != null && BattleScene.Instance != null) {
			BattleScene.Instance.CallbackBuyRseurrectionSuccess (null);
		}
		base.RefreshUI(_giftData);
	}
}
