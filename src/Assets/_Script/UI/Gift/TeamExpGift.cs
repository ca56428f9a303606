/*
 * A Gift that, whenever its UI refreshes, first opens a simple dialog with the team experience
 * success tip and then runs the base refresh.
 */
using UnityEngine;

public class TeamExpGift : Gift
{
    #region 继承  
    public override Transform Show(GiftData _giftData = null, System.Action _sucessCallback = null, System.Action _closeCallback = null)
    {
        Transform trans = base.Show(_giftData, _sucessCallback, _closeCallback);
      
        return trans;
    }

    protected override void RefreshUI(GiftData _giftData = null)
    {
        SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
        dialog.ShowTips(string.Format(GlobalText.GiftTeamExpSuccess));
        base.RefreshUI(_giftData);
    }
    #endregion
}
