/*
 * Drives the settings window: sound and music toggles that switch volume between 0 and 1, buttons
 * for the about, help, redeem-code and more views, and an inline instruction panel that swaps the
 * window title. It also starts a purchase restore whose success callback grants the lucky gift
 * bundle only once.
 */
using UnityEngine;

public class SetUIControler : BaseWin

{
	public Transform SoundCtrl;
	public Transform MusicCtrl;
	public GameObject instructionUI;

	public override void Init ()
    {
        base.Init ();
		
		// A volume above 0.5 counts as on, so a stored 0.8 shows the ON child and 0.5 or less
		// shows OFF.
		SoundCtrl.SetChildActive(GameRunningData.Instance.soundVolume>0.5f?"ON":"OFF");
		MusicCtrl.SetChildActive(GameRunningData.Instance.musicVolume>0.5f?"ON":"OFF");
		instructionUI.SetActive(false);
    }
	public override void OnEnable()
	{
		base.OnEnable();
		// Reopening the window always hides the instructions, so the title set next matches what
		// is visible.
		instructionUI.SetActive(false);
		GameUIControler.SetTitle(GlobalText.Setting);
	}
	
	public void OnMusicClick()
	{
		// The state comes from the stored volume, not from the shown child, so a stored 0.3 counts
		// as off and this click asks for full volume (1).
		if(GameRunningData.Instance.musicVolume>0.5f)
		{
			AudioManager.Instance.UpdateMusicVolume(0f);
			MusicCtrl.SetChildActive("OFF");
		}
		else
		{
			AudioManager.Instance.UpdateMusicVolume(1f);
			MusicCtrl.SetChildActive("ON");
			
		}
	}
	
	public void OnSoundClick()
	{
		if(GameRunningData.Instance.soundVolume>0.5f)
		{
			AudioManager.Instance.UpdateSoundVolum(0f);
			SoundCtrl.SetChildActive("OFF");
		}
		else
		{
			AudioManager.Instance.UpdateSoundVolum(1f);
			SoundCtrl.SetChildActive("ON");
		}
	}
	
	public void ResetBuy()
	{
		PGIAPManager.sharedInstance.Restore(
			new IAPResult.EventResultWithPayItem(CallbackBuySuccess),
			new IAPResult.EventResultWithPayItem(CallbackBuyFailed));	
	}
	
	void CallbackBuySuccess(IAPResult.BuyData _item) 
	{
		GiftData _giftData=null;
		// Only restored item 12 is handled, mapped to gift record 1; the LuckyGiftIsBuy flag stops
		// a repeated restore from granting the bundle twice.
		if(_item.Id==12){
			_giftData = DataManager.GiftDatas.GetObject(1);
			if(GameRunningData.Instance.LuckyGiftIsBuy==true) return;
			else
				GameRunningData.Instance.LuckyGiftIsBuy=true;
		}
		else
			return;
		
		Util.GetItem((Item_Type)_giftData.Gift1Type,_giftData.Gift1ExtraData,_giftData.Gift1Amount,true,HudType.None,true);
		Util.GetItem((Item_Type)_giftData.Gift2Type,_giftData.Gift2ExtraData,_giftData.Gift2Amount,true,HudType.None,true);
		// Gifts three to five pass 0 as extra data, while the first two pass their own.
		Util.GetItem((Item_Type)_giftData.Gift3Type,0,_giftData.Gift3Amount,true,HudType.None,true);
		Util.GetItem((Item_Type)_giftData.Gift4Type,0,_giftData.Gift4Amount,true,HudType.None,true);
		Util.GetItem((Item_Type)_giftData.Gift5Type,0,_giftData.Gift5Amount,true,HudType.None,true);
		
		
	}
	
	void CallbackBuyFailed(IAPResult.BuyData _item) 
	{
		
	}
	
	public void OpenAbout()
	{
		(HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowAbout();
	}
	
	public void OpenHelp()
	{
		(HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowHelp();
	}
	
	public void OpenMore()
	{
		CallJavaManager.Instance.More();
	}
	
	public void OpenInstruction()
	{
		instructionUI.SetActive(true);
		GameUIControler.SetTitle(GlobalText.Instruction);
	}
	
	public void CloseInstruction()
	{
		instructionUI.SetActive(false);
		GameUIControler.SetTitle(GlobalText.Setting);
	}
	
	public void ShowRedeemCode()
	{
		// Below level 3, a tip naming level 3's zone appears instead of the redeem dialog.
		if(GameRunningData.Instance.CurrLevel<3)
			(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(string.Format(GlobalText.UnLockTips,DataManager.Levels.GetObject(3).ZoneId_Index));
		else
			(HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowRedeemCode();
	}
}
