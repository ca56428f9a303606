/*
 * Drives the level-select HUD. Awake caps the frame rate, loads saved progress and publishes the
 * instance through m_pIns. Start plays the menu music, runs the daily reset, then either opens one
 * tutorial guide or picks the first panel from the last played level, and finally fetches missing
 * server data. OnEnable and OnDisable add and release the broadcast listeners that refresh the
 * gold, fighting, player and VIP displays. Button handlers share hudButtonTime to ignore rapid
 * repeat presses. CloseOwn handles back navigation, and Update turns the Escape key into an app
 * exit.
 */
#pragma warning disable 0168,0169
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Broadcast;

public class GameUIControler : BaseWin
{
	/// <summary>
	/// Minimum gap, in real seconds, between two accepted HUD button presses.
	/// </summary>
	const float HUD_BUTTON_INTERVAL_TIME = 0.7f;
	/// <summary>
	/// With a value of -1 the lock check in InvokeOpenToHero fails only when CurrLevel is below -1.
	/// </summary>
	const int TREASURE_HERO_START_LEVEL = -1;
	const int TAVERN_HERO_START_LEVEL = 200;

	/// <summary>
	/// Set in Awake. The Invoke handlers read the shared press time through it.
	/// </summary>
	public static GameUIControler m_pIns;

	public PriceIcon m_Price;
	public UILabel playerName;
	public Transform heroIconRoot;
	public UILabel m_Day;
	public UILabel m_Fighting;
	public UI2DSprite experienceBar;
	public UILabel experienceText;
	public UILabel playerLevel;
	public Transform VipBtn;
	public Transform VipTip;
	
	public GameObject back;

	public bool guideFlag;
	/// <summary>
	/// Player level recorded the last time Player_LevelGuide ran. CloseOwn compares against it to
	/// re-check guides after a level-up.
	/// </summary>
	int guideLastLevel;
	public bool mainGiftIsShow;
	public bool dailyAwardsIsShow;
	public bool weaponGiftIsShow;
	public bool mShowHeroGift;
	public bool mShowPartnerGift;
	/// <summary>
	/// Time.realtimeSinceStartup of the last accepted button press.
	/// </summary>
	public float hudButtonTime;
	public Transform TipGirlRoot;
	public Dictionary<int, LevelData> streetActive = new Dictionary<int, LevelData>();

	void Awake () 
	{
		Application.targetFrameRate = 30;
		// Restores normal game speed on entering this scene.
		TimeManager.SetTimeScale (1);
		GameRunningData.Load();

		m_pIns = this;

		guideFlag = false;
		mainGiftIsShow = false;
		weaponGiftIsShow = false;
		mShowHeroGift = false;
		mShowPartnerGift = false;
		hudButtonTime = 0f;
	}
	#region 开局是否有引导开启
	void Start () 
	{
		AudioManager.Instance.PlayMusic (AudioManager.MenuBgMusicFilePath,0);	
		Invoke_DailyAwards();

		//首购礼包
		if(GameRunningData.Instance.CurrLevel == 0 && PGIAPManager.sharedInstance.SuperShowOpenGift == 1)
		{
		}
		else
		{
			// Only the first guide for the current level whose zone is unfinished is tried.
			// guideFlag takes OpenGuide's result, so a guide that fails to open leaves the
			// fallback below free to run.
			foreach(GuideData guideData in DataManager.GuideDatas.Objects)
			{
				if(guideData.LevelSelect == GameRunningData.Instance.CurrLevel
				   && !GameRunningData.Instance.FinishedGuideZoneID.Contains(guideData.ZoneId))
				{
					guideFlag = Util.OpenGuide(guideData.ZoneId);
					break;
				}
			}
		}
		
		if(!guideFlag)
		{
			guideFlag = Player_LevelGuide();
		}

		int showHudId = 0;
		// A panel is chosen only when no guide opened and a level was played. Otherwise showHudId
		// stays 0 and the main panel opens. For example, Type 2 in zone 1 gives 1, which opens TJL
		// tab 0.
		if(!guideFlag && GameRunningData.Instance.LevelId > 0)
		{
			LevelData chapterLevelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
			int lastCurrLevel = GameRunningData.LoadData(Pref_Key.Last_Level.ToString(),1);
			if(chapterLevelData == null)
			{
				showHudId = 0;
			}
			else if(chapterLevelData.Type == 2)
			{
				if(chapterLevelData.ZoneId == 1)
				{
					showHudId = 1;
				}
				else
				{
					showHudId = 2;
				}
			}
			else if(chapterLevelData.Type == 1 || chapterLevelData.Type == 3)
			{
				showHudId = 3;								//自动开启地图
			}
			else if(chapterLevelData.Type == 4)
			{
				showHudId = 4;										//自动开启深渊
			}

			// If the player has advanced since the saved last level and the upgrade row for
			// LevelId has an unlock title, the main panel is shown instead of the chosen panel.
			if(lastCurrLevel < GameRunningData.Instance.CurrLevel)
			{
				PlayerUpgradesData playerUpgradeData = DataManager.PlayerUpgrades.GetObject(GameRunningData.Instance.LevelId);
				if(playerUpgradeData != null && !string.IsNullOrEmpty(playerUpgradeData.UnLockTitle))
				{
					showHudId = 0;
				}
			}
		}
		switch(showHudId)
		{
		case 0:
			OpenMain();
			break;
		case 1:
			InvokeOpenTJL(0);
			break;
		case 2:
			InvokeOpenTJL(1);
			break;
		case 3:
			HudManager.Instance.OpenHud(HudType.PanelMap, true, HudType.Level_PanelMain);
			break;
		case 4:
			HudManager.Instance.OpenHud(HudType.PanelEndLess, true, HudType.Level_PanelMain);
			break;
		default:
			OpenMain();
			break;
		}

		RefreshServiceData();
	}

	/// <summary>
	/// Each server cache is fetched only while it is empty, so repeat calls from
	/// REFRESH_SERVICE_DATA do not refetch. Registered users get wheel, mail and activity data;
	/// unregistered users get a random name. No failure callbacks are passed.
	/// </summary>
	void RefreshServiceData()
	{
		if(UserAccount.Instance.IsRegisted)
		{
			if(string.IsNullOrEmpty(ServerLogic.Instance.serviceBigWheelData))
			{
				ServerLogic.Instance.GetPKInfo(
					(_param)=>
					{
						ServerLogic.Instance.serviceBigWheelData = _param;
					},
					null
				);
			}

			if(string.IsNullOrEmpty(ServerLogic.Instance.serviceMailData))
			{
				ServerLogic.Instance.GetMailLst(
					UserAccount.Instance.UID,
					(_mailJson)=>
					{
						// Listeners are told to redraw prompts once the mail arrives, because the
						// request completes asynchronously.
						ServerLogic.Instance.serviceMailData = _mailJson;
						BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SYSTEM_PROMPT.ToString());
					},
					null
				);
			}

			if(string.IsNullOrEmpty(ServerLogic.Instance.serviceActiveData))
			{
				ServerLogic.Instance.GetActivityCenterInfo(
					(_param)=>
					{
						ServerLogic.Instance.serviceActiveData = _param;
					}
					,null
				);
			}
		}
		else 
		{
			if(string.IsNullOrEmpty(ServerLogic.Instance.serviceUserData))
			{
				ServerLogic.Instance.GetRndName(
					(_param)=>
					{
						ServerLogic.Instance.serviceUserData = _param;
					},
					null
				);
			}
		}
	}

	/// <summary>
	/// Opens the first unfinished guide whose hero-level requirement lies between 1 and the saved
	/// player level. It returns OpenGuide's result, or false if no guide matches. The level it read
	/// is kept in guideLastLevel.
	/// </summary>
	bool Player_LevelGuide()
	{
		int playerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(),1);
		guideLastLevel = playerLevel;
		foreach(GuideData guideData in DataManager.GuideDatas.Objects)
		{
			if(guideData.LevelSelectHeroLevel > 0 
			   && guideData.LevelSelectHeroLevel <= playerLevel
			   && !GameRunningData.Instance.FinishedGuideZoneID.Contains(guideData.ZoneId))
			{
				return Util.OpenGuide(guideData.ZoneId);
			}
		}

		return false;
	}
	#endregion

	#region 按钮回调

	public override void OnEnable () 
	{
		base.OnEnable ();
		
		BroadcastMsg.Instance.AddListener (MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), new Callback (RefreshGoldAndGem));
		BroadcastMsg.Instance.AddListener (MSG_HUD.REFRESH_FIGHTING.ToString(), new Callback (RefreshFighting));
		BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), new Callback (RefreshPlayerUI));
		BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), new Callback (RefreshVip));
		BroadcastMsg.Instance.AddListener<HudType> (MSG_HUD.OPEN_HUD.ToString(), new Callback<HudType>(OpenHud));
		BroadcastMsg.Instance.AddListener<HudType> (MSG_HUD.CLOSE_HUD.ToString(), new Callback<HudType>(CloseHud));
		
		BroadcastMsg.Instance.AddListener (MSG_HUD.REGIST_SUCCESS.ToString(), new Callback (RefreshPlayerUI));
		BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_SERVICE_DATA.ToString(), new Callback(RefreshServiceData));
		BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TEAM_POS.ToString(), new Callback(RefreshPlayerUI));
		BroadcastMsg.Instance.AddListener<string> (MSG_HUD.SHOW_GIRL_TIP.ToString(), new Callback<string>(ShowGirlTip));

		// Refreshing immediately shows current values without waiting for the first broadcast.
		RefreshGoldAndGem ();
		RefreshPlayerUI ();
		RefreshFighting ();

		TipGirlRoot.gameObject.SetActive(false);
	}

	public override void OnDisable ()
	{
		base.OnDisable ();
		
		// New delegates are built for the same methods; C# delegates with the same target and
		// method compare equal.
		BroadcastMsg.Instance.ReleaseListener (MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), new Callback (RefreshGoldAndGem));
		BroadcastMsg.Instance.ReleaseListener (MSG_HUD.REFRESH_FIGHTING.ToString(), new Callback (RefreshFighting));
		BroadcastMsg.Instance.ReleaseListener (MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), new Callback (RefreshPlayerUI));
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), new Callback (RefreshVip));
		BroadcastMsg.Instance.ReleaseListener<HudType> (MSG_HUD.OPEN_HUD.ToString(), new Callback<HudType>(OpenHud));
		BroadcastMsg.Instance.ReleaseListener<HudType> (MSG_HUD.CLOSE_HUD.ToString(), new Callback<HudType>(CloseHud));
		
		BroadcastMsg.Instance.ReleaseListener (MSG_HUD.REGIST_SUCCESS.ToString(), new Callback (RefreshPlayerUI));
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_SERVICE_DATA.ToString(), new Callback(RefreshServiceData));
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TEAM_POS.ToString(), new Callback(RefreshPlayerUI));
		BroadcastMsg.Instance.ReleaseListener<string> (MSG_HUD.SHOW_GIRL_TIP.ToString(), new Callback<string>(ShowGirlTip));
	}

	void OpenHud(HudType hudType)
	{
		if(hudType == HudType.Level_PanelMain)
		{
			back.SetActive(true);
		}
	}

	void CloseHud(HudType hudType)
	{
		if(hudType == HudType.Level_PanelMain)
		{
			back.SetActive(true);
		}
	}

	void RefreshGoldAndGem()
	{
		m_Price.UpdatePrice();
	}

	void RefreshFighting()
	{
		// The total is written at once. The change dialog follows 0.33 s later through Invoke,
		// which finds the method by name.
		m_Fighting.text = FightingControler.GetAllFighting().ToString();
		Invoke("DoRefreshFighting", 0.33f);
	}

	void DoRefreshFighting()
	{
		FightingControler.ShowChangeDialog();
	}

	void RefreshPlayerUI()
	{
		int playerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(),1);
		int playerExp = GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(),0);
		PlayerUpgradesData playerData = null;
		// Levels of 70 and above reuse upgrade row 69; for example, level 75 reads row 69.
		if( playerLevel >= 70)
		{
			playerData = DataManager.PlayerUpgrades.GetObject(69);
		}
		else
		{
			playerData = DataManager.PlayerUpgrades.GetObject(playerLevel);
		}

		HeroData _heroData = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId);
		Transform _trans = PoolManager.Instance.BorrowResource(_heroData.PrefabHeadPath).transform;
		// The previous head icon is destroyed before the pooled one is attached. Its sprite depths
		// are then raised by 12 to draw above the panel.
		heroIconRoot.DestroyAllChild();
		heroIconRoot.AttachChild(_trans,true);
		foreach(UI2DSprite t in _trans.GetComponentsInChildren<UI2DSprite>())
		{
			t.depth += 12;
		}
		experienceText.text = string.Format(GlobalText.LevelText, playerExp, playerData.Experience);
		this.playerLevel.text = playerLevel.ToString();

		// Fill is the fraction of the required experience; for example, 50 of 200 gives 0.25.
		experienceBar.fillAmount = (float)playerExp / (float)playerData.Experience;

		if(UserAccount.Instance.IsRegisted)
		{
			playerName.text = UserAccount.Instance.UName;
		}
		else
		{
			// Unregistered players see the battle hero's name in place of an account name.
			playerName.text = _heroData.Name;
		}
	}

	public void RefreshVip()
	{
		bool hasVip = GameRunningData.LoadData(Pref_Key.HasVIP.ToString(), false);
		if(hasVip)
		{
			VipBtn.SetChildActive("1");
			string rewardDate = GameRunningData.LoadData(Pref_Key.VipRewardReceiveDate.ToString(),string.Empty);
			string currentDateStr = Util.ToDateString(ServerTime.Instance.GetTime().Date);
			// The VIP tip shows when the saved reward date differs from today's server date
			// string. Non-VIP players never see it.
			if(rewardDate != currentDateStr)
			{
				VipTip.gameObject.SetActive(true);
			}
			else
			{
				VipTip.gameObject.SetActive(false);
			}
		}
		else
		{
			VipBtn.SetChildActive("0");
			VipTip.gameObject.SetActive(false);
		}
	}

	public void Invoke_DailyAwards()
	{
		int currentTime = Util.GetCurrentTime();
		// The reset runs only when the saved ShowDailyAwards stamp is earlier than
		// Util.GetCurrentTime().
		if(GameRunningData.Instance.ShowDailyAwards < currentTime)
		{
			int loginDay = GameRunningData.LoadData(Pref_Key.LoginDay.ToString(),0);
			loginDay ++;
			GameRunningData.SaveData(Pref_Key.LoginDay.ToString(),loginDay);		//累计登录天数加一
			GameRunningData.SaveData(Pref_Key.ShowActive.ToString(), false);
			GameRunningData.Save<Dictionary<int,bool>>(Pref_Key.DailyAward_HasReceived.ToString(),null);
			MedalControler.RefreshDailyData();
			GameRunningData.ResetHardLevelCount();
			GameRunningData.ResetTJLCount();
			GameRunningData.SaveData(Pref_Key.BigWheelTimes.ToString(), 5);
			GameRunningData.Save<List<int>>(Pref_Key.ShopBuy_Fragment_New.ToString(),null);

			int vip_MaxTime = 0;
			if(GameRunningData.Instance.Vip_WeaponBuff.TryGetValue(1, out vip_MaxTime))
			{
				// The elapsed span since the saved stamp is subtracted from the buff. For example,
				// buff 10, stamp 100 and now 103 leave 7. A result of 0 or less removes the buff.
				vip_MaxTime -= (currentTime - GameRunningData.Instance.ShowDailyAwards);
				if(vip_MaxTime > 0)
				{
					GameRunningData.Instance.Vip_WeaponBuff[1] = vip_MaxTime;
				}
				else 
				{
					GameRunningData.Instance.Vip_WeaponBuff.Remove(1);
				}
			}

			// Expired keys are gathered first because removing entries while enumerating Keys
			// would throw. Only entries whose remaining span is used up are removed; survivors
			// keep their stored value.
			List<int> outtimeWeapon = new List<int>();
			foreach(int key in GameRunningData.Instance.Vip_WeaponOwn.Keys)
			{
				int leftTime = GameRunningData.Instance.Vip_WeaponOwn[key] - (currentTime - GameRunningData.Instance.ShowDailyAwards);
				if(leftTime <= 0)
				{
					outtimeWeapon.Add(key);
				}
			}
			foreach(int key in outtimeWeapon)
			{
				GameRunningData.Instance.Vip_WeaponOwn.Remove(key);
				WeaponControler.Instance.RemoveVipWeaponOwn(key);
			}
		}
		// The stamp is updated and saved on every call, so the next comparison measures from now.
		GameRunningData.Instance.ShowDailyAwards = currentTime;
		GameRunningData.Save();
		RefreshVip();
	}

	public static void SetTitle(string title = "")
	{
	}

	#endregion

	#region 按钮响应
	/// <summary>
	/// Opens the TJL panel over the main panel and presses its tab at index whitch.
	/// </summary>
	public void InvokeOpenTJL(int whitch)
	{
		(HudManager.Instance.OpenHud(HudType.PanelTJL, true, HudType.Level_PanelMain).BaseWin as MapTJLUIControler).mainButs[whitch].OnClick();
	}

	public void InvokeOpenWeapon()
	{
		if(m_pIns != null)
		{
			// A press within 0.7 s of the last accepted one is dropped. For example, presses at
			// 10.0 and 10.8 are accepted, but one at 10.5 is not.
			if(Time.realtimeSinceStartup - m_pIns.hudButtonTime < HUD_BUTTON_INTERVAL_TIME)
			{
				return;
			}
			m_pIns.hudButtonTime = Time.realtimeSinceStartup;
		}

		// Below level 3 a dialog names the zone index of level 3 instead of opening the panel.
		if(GameRunningData.Instance.CurrLevel < 3)
		{
			(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(
				string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(3).ZoneId_Index)
			);
			return;
		}

		(HudManager.Instance.OpenHud(HudType.PanelWeapon, true, HudType.Level_PanelMain).BaseWin as PanelWeaponSelControler).allButton.OnClick();
	}

	public void InvokeOpenToHero()
	{
		if(m_pIns != null)
		{
			if(Time.realtimeSinceStartup - m_pIns.hudButtonTime < HUD_BUTTON_INTERVAL_TIME)
			{
				return;
			}
			m_pIns.hudButtonTime = Time.realtimeSinceStartup;
		}

		if(GameRunningData.Instance.CurrLevel < TREASURE_HERO_START_LEVEL)
		{
			(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(
				string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(TREASURE_HERO_START_LEVEL).ZoneId_Index)
			);
			return;
		}
		(HudManager.Instance.OpenHud(HudType.PanelHero, true, HudType.Level_PanelMain).BaseWin as PanelHeroSelControler).InitHeros(100);
	}

	public void InvokeOpenToPartner()
	{

		if(m_pIns != null)
		{
			if(Time.realtimeSinceStartup - m_pIns.hudButtonTime < HUD_BUTTON_INTERVAL_TIME)
			{
				return;
			}
			m_pIns.hudButtonTime = Time.realtimeSinceStartup;
		}
		if(GameRunningData.Instance.CurrLevel < TAVERN_HERO_START_LEVEL)
		{
			(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(
				string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(TAVERN_HERO_START_LEVEL).ZoneId_Index)
			);
			return;
		}

		(HudManager.Instance.OpenHud(HudType.PanelHero, true, HudType.Level_PanelMain).BaseWin as PanelHeroSelControler).InitHeros(200);
	}

	public void InvokeOpenJueJin()
	{
		for(int i=1; i<=3; i++)
		{
			// If any of the saved keys JueJin1 to JueJin3 holds a nonzero value, the in-progress
			// panel opens instead of the start panel.
			if(GameRunningData.LoadData(Pref_Key.JueJin.ToString() + i.ToString(), 0l) != 0l)
			{
				HudManager.Instance.OpenHud(HudType.PanelJueJining);
				return;
			}
		}
		
		HudManager.Instance.OpenHud(HudType.PanelJueJin);
	}

	public void OpenMain()
	{
		(HudManager.Instance.OpenHud(HudType.Level_PanelMain).BaseWin as LevelMainUIController).OpenMain();
	}

	public void OpenShop(int which)
	{
		// If the shop is already open, only its tab is switched.
		if(HudManager.Instance.GetOpenHud(HudType.PanelShop) != null)
		{
			(HudManager.Instance.GetOpenHud(HudType.PanelShop).BaseWin as PanelShopControler).mainTabBtn[which].OnClick();
		}
		else
		{
			// If the main panel is not open, the HUD stack is rebuilt down to it before the shop
			// is opened on top.
			if(HudManager.Instance.GetOpenHud(HudType.Level_PanelMain) == null)
			{
				CloseAllHudToMain();
			}
			(HudManager.Instance.OpenHud(HudType.PanelShop, true, HudType.Level_PanelMain).BaseWin as PanelShopControler).mainTabBtn[which].OnClick();
		}
	}

	public void InvokeOpenVIP()
	{
		if(m_pIns != null)
		{
			if(Time.realtimeSinceStartup - m_pIns.hudButtonTime < HUD_BUTTON_INTERVAL_TIME)
			{
				return;
			}
			m_pIns.hudButtonTime = Time.realtimeSinceStartup;
		}
		OpenShop(2);
	}

	public void InvokeOpenGift()
	{
		if(m_pIns != null)
		{
			if(Time.realtimeSinceStartup - m_pIns.hudButtonTime < HUD_BUTTON_INTERVAL_TIME)
			{
				return;
			}
			m_pIns.hudButtonTime = Time.realtimeSinceStartup;
		}
		OpenShop(2);
	}

	public void InvokeOpenShopGold()
	{
		if(m_pIns != null)
		{
			if(Time.realtimeSinceStartup - m_pIns.hudButtonTime < HUD_BUTTON_INTERVAL_TIME)
			{
				return;
			}
			m_pIns.hudButtonTime = Time.realtimeSinceStartup;
		}
		OpenShop(1);
	}

	public void InvokeOpenShopGem()
	{
		if(m_pIns != null)
		{
			if(Time.realtimeSinceStartup - m_pIns.hudButtonTime < HUD_BUTTON_INTERVAL_TIME)
			{
				return;
			}
			m_pIns.hudButtonTime = Time.realtimeSinceStartup;
		}
		OpenShop(0);
	}

	public void InvokeOpenShopFragment()
	{
		OpenShop(3);
	}

	public void InvokeOpenShopWeapon()
	{
		OpenShop(4);
	}
	public void InvokeOpenVip()
	{
		if(m_pIns != null)
		{
			if(Time.realtimeSinceStartup - m_pIns.hudButtonTime < HUD_BUTTON_INTERVAL_TIME)
			{
				return;
			}
			m_pIns.hudButtonTime = Time.realtimeSinceStartup;
		}

		// Opens the GiftVip window with gift record 30. On success it calls the empty
		// BuyGiftSuccess.
		GiftData giftData = DataManager.GiftDatas.GetObject(30);
		(HudManager.Instance.OpenHud(HudType.GiftVip).BaseWin as Gift).Show(
			giftData, BuyGiftSuccess);

	}

	void BuyGiftSuccess()
	{
	}
	#endregion

	public override void CloseOwn()
	{
		AudioManager.PlaySound (AudioManager.BackFilePath, 0.1f);
		Util.ShowTime(string.Empty);

		HudBase topLayerHud = HudManager.Instance.GetTopLayerHud(false);
		
		Util.ShowTime("CloseOwn1");


		if(topLayerHud != null)
		{
			// Back on the main level panel leaves this scene through the loading panel and returns
			// the player to the main menu.
			if(topLayerHud.HudType == HudType.Level_PanelMain)
			{
				(HudManager.Instance.OpenHud(HudType.PanelLoading, false).BaseWin as Loading)
				 .ApplicationLoadLevel(SceneName.MainMenu);
				return;
			}
			else
			{
				// Otherwise the top window closes. If it was a simple dialog, CloseOwn runs again
				// to close the window beneath it too.
				topLayerHud.BaseWin.CloseOwn();
				if(topLayerHud.HudType == HudType.PanelSimpleDialog)
				{
					CloseOwn();
				}
			}
		}
		
		Util.ShowTime("CloseOwn2");
		HudBase currHud = HudManager.Instance.GetTopLayerHud(false);
		if(currHud != null && currHud.HudType == HudType.Level_PanelMain)
		{
			int playerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(),1);
			// Once the main panel is back on top, the level guides are re-checked if the player
			// has levelled up since they last ran.
			if(guideLastLevel < playerLevel)
			{
				Player_LevelGuide();
			}
		}
		Util.ShowTime("CloseOwn3");
	}

	public void CloseAllHudToMain()
	{
		// Both HUD roots are emptied and the manager's lists cleared, so HudManager keeps no
		// entries for destroyed windows before the main panel reopens.
		HudManager.Instance.ShowHudRoot.transform.DestroyAllChild();
		HudManager.Instance.HideHudRoot.transform.DestroyAllChild();
		HudManager.Instance.AllHuds.Clear();
		HudManager.Instance._curOpenHuds.Clear();
		OpenMain();
	}

	bool canExit;
	/// <summary>
	/// Exit fires once per press: only on a frame where Escape is held after a frame where it was
	/// not. canExit starts false, so Escape held on the first frame does not exit.
	/// </summary>
	void Update()
	{
		if (Input.GetKey(KeyCode.Escape))
		{
			if(canExit)
			{
				CallJavaManager.Instance.Exit();
			}
			canExit = false;
		}
		else
		{
			canExit = true;
		}
	}
	void ShowGirlTip(string content)
	{
		if(content != string.Empty)
		{
			TipGirlRoot.gameObject.SetActive(true);
			TipGirlRoot.GetComponentInChildren<UILabel>().text = content;

			// The pending hide is cancelled before rescheduling, so each new tip stays for a full
			// 3 s. An empty string hides the tip at once.
			CancelInvoke("HideGirlTip");
			Invoke("HideGirlTip", 3f);
		}
		else 
		{
			TipGirlRoot.gameObject.SetActive(false);
		}
	}
	void HideGirlTip()
	{
		TipGirlRoot.gameObject.SetActive(false);
	}
}
