/*
 * A Gift that shows a gold weapon success tip before each base UI refresh and, on closing, may
 * open a follow-up guide before the normal close.
 */
using UnityEngine;
using Broadcast;

public class WuQiBuyGift : Gift
{
    #region 继承  
    public WuQiBuyGift():base()
	{
	}

    public override Transform Show(GiftData _giftData = null, System.Action _sucessCallback = null, System.Action _closeCallback = null)
    {
        Transform trans = base.Show(_giftData, _sucessCallback, _closeCallback);
        return trans;
    }

    protected override void RefreshUI(GiftData _giftData = null)
    {
        SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
        dialog.ShowTips(string.Format(GlobalText.GiftGoldWeaponSuccess));
        base.RefreshUI(_giftData);
    }
    #endregion

    public override void CloseOwn()
    {
        // When the guide panel is open and its first current zone guide has ZoneId 402, the next
        // guide zone is opened before base.CloseOwn closes this gift.
        HudBase hudBase = HudManager.Instance.GetOpenHud(HudType.PanelGuide);
        if (hudBase != null)
        {
            GuideUIControler controler = hudBase.BaseWin as GuideUIControler;
            if (controler != null)
            {
                GuideData data = controler.currZoneGuides[0];
                if (data.ZoneId == 402)
                {

                    Util.OpenGuide((int)GuideData.Zone.购买武器皮肤燕无伤引导标题6);
                }
            }
        }
        

        base.CloseOwn();
    }
}
