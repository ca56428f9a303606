/*
 * A Gift that marks the lucky gift as bought whenever its UI refreshes with gift data, which
 * GiftUIControler reads to choose its tab labels, then runs the base refresh.
 */
using UnityEngine;
using Broadcast;

public class XinShouGift : Gift
{
    #region 继承        
    public XinShouGift():base()
	{
	}

    public override Transform Show(GiftData _giftData = null, System.Action _sucessCallback = null, System.Action _closeCallback = null)
    {
        Transform trans = base.Show(_giftData, _sucessCallback, _closeCallback);
        return trans;
    }

    protected override void RefreshUI(GiftData _giftData = null)
    {
        if (_giftData != null)
        {
            GameRunningData.Instance.LuckyGiftIsBuy = true;
        }
        base.RefreshUI(_giftData);
    }

    #endregion
}
