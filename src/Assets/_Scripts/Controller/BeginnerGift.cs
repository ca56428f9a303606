/*
 * Shows the gift window always filled from gift record 8, whatever data the caller passes. It then
 * rewires the "Ok" child so a click logs the record's TalkingDataID and calls OnCanBuyGift.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
/// <summary>
/// 新手等级礼包只购买一次 按照配置表里的价格显示
/// </summary>
public class BeginnerGift : Gift
{
	public override Transform Show(GiftData _giftData = null,Action _sucessCallback = null,Action _closeCallback = null)
	{
		_giftData = DataManager.GiftDatas.GetObject(8);//新手礼包固定购买该条礼包数据
		Transform t = base.Show(_giftData,_sucessCallback,_closeCallback);

		//新手礼包只购买一次
		for(int i=0; i<t.childCount; ++i)
		{
			GameObject child = t.GetChild(i).gameObject;
			if(child.name.Equals ("Ok"))
			{
				List<EventDelegate> _btnCallBack = child.GetComponent<UIButton>().onClick;
				// Clearing first removes whatever handlers base.Show left on the button, so only
				// the handler added below runs.
				_btnCallBack.Clear();
				EventDelegate.Add(_btnCallBack,delegate
				{
					CollectInfoManager.Click_GiftIAP(new string[]{_giftData.TalkingDataID});
					OnCanBuyGift(_giftData);
				});
			}
		}
		
		return t;
	}
}
