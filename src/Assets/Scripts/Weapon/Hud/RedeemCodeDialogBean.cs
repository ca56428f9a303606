/*
 * Takes a redeem code typed by the player and sends the trimmed code to the server. On success it
 * grants each returned award, records it, and then runs the base OK handling. On empty input or a
 * server failure it opens a simple tips dialog instead.
 */
using System;
using UnityEngine;

public class RedeemCodeDialogBean : DialogBean
{
	public UIInput __input;
	public UILabel userNameTxt;

	override public Transform Show()
	{
		userNameTxt.text = string.Empty;
		__input.value = string.Empty;
		return base.Show();
	}
	
	
	public override void OnOkClick()
	{
		string userName = __input.value;
		// Trimming first means input made only of spaces counts as empty and never reaches the
		// server.
		Invoke_Regist(userName.Trim());
	}
	
	public override void OnCloseClick()
	{
		base.OnCloseClick();
	}
	
	public void Invoke_Regist(string userName)
	{
		if(userName.Equals(string.Empty))
		{
			SimpleDialog sdialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
			sdialog.ShowTips(GlobalText.InputRedeemCode);
		}
		else
		{
			ServerLogic.Instance.GetRedeemCode(userName, getRedeemCodeSuccess, getRedeemCodeFail);
		}
	}
	
	private void getRedeemCodeSuccess(string _param)
	{
		Debug.LogError(_param);
		
		var awards = JsonUtil.getAwardMap(_param);
		for (int i = 0; i < awards.Count; i++)
		{
			Util.GetItem((Item_Type)awards[i].Type, awards[i].ExtraData, awards[i].Amount,true);
			// The record is "Type,ExtraData,Amount", for example a type name followed by ",5,100".
			CollectInfoManager.UseRedeemCode(((Item_Type)awards[i].Type).ToString()
				+ "," + awards[i].ExtraData + "," + awards[i].Amount);
		}
		
		// The base OK handling runs only on success, so after a failed code the dialog stays
		// available for another try.
		base.OnOkClick();
	}
	
	private void getRedeemCodeFail(string _param)
	{
		Debug.LogError(_param);
		
		SimpleDialog sdialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
		sdialog.ShowTips(GlobalText.RedeemCodeError);
	}
}
