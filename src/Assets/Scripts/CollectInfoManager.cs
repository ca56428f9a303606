/*
 * Collects gameplay and purchase analytics and forwards them to TalkingData through one persistent
 * scene object reached by a lazily created singleton. Most static report methods check their
 * string arguments, build a key/value dictionary and pass it to onEvent. onEvent appends device
 * attributes, writes a debug log, and sends to TalkingData only when CheckPlatformIsOK allows it:
 * reporting must be enabled and the game must run on Android. Purchase tracking is event-driven:
 * OnEnable subscribes BuyStart and BuyFinished to PGIAPManager, and the order id created in
 * BuyStart is kept in a field so BuyFinished can confirm the same charge. Some events are sent
 * once per install by storing a flag in PlayerPrefs, and the session follows the app lifecycle
 * through Start, OnApplicationPause and OnApplicationQuit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollectInfoManager : MonoBehaviour
{
	#region Singleton
	
	private static CollectInfoManager m_pIns = null;
	/// <summary>
	/// Creates a GameObject carrying this component on first access if none exists yet.
	/// AddComponent runs Awake immediately, which registers the new component, so the getter
	/// returns it. Because CheckPlatformIsOK and Log read this property, any static report call can
	/// create the manager.
	/// </summary>
	public static CollectInfoManager instance
	{
		get
		{
			if (m_pIns == null) {
				GameObject _obj = new GameObject();
				_obj.name = "CollectInfoManager";
				
				m_pIns = _obj.AddComponent<CollectInfoManager>();
			}
			
			return m_pIns;	
		}
	}
	
	/// <summary>
	/// Keeps a single instance: a later copy destroys its own GameObject and returns early, while
	/// the first one registers itself and survives scene loads.
	/// </summary>
	void Awake()
	{
		if (m_pIns != null)
		{
			
			if (m_pIns != this)
			{
				Destroy(gameObject);
			}
			
			return;	
		}
		
		m_pIns = this; //Awake实始化单件
		DontDestroyOnLoad(this); //切换场景时不被销毁
	}
	#endregion
	
	
	
	
	/// <summary>
	/// Subscribes to billing start and finish. The matching unsubscribe in OnDisable also detaches
	/// a copy that Awake destroys, so only the surviving instance keeps receiving these events.
	/// </summary>
	void OnEnable()
	{
		PGIAPManager.OnBillingStart += BuyStart;
		PGIAPManager.OnBillingFinished += BuyFinished;		
	}
	void OnDisable()
	{
		PGIAPManager.OnBillingStart -= BuyStart;
		PGIAPManager.OnBillingFinished -= BuyFinished;		
	}
	
	/// <summary>
	/// Controls only the Log output; sending to TalkingData is governed by enableTalkingData.
	/// </summary>
	public bool enableLog;
	/// <summary>
	/// When false, CheckPlatformIsOK returns false, which stops sending on every path that checks
	/// it, including onEvent and the mission calls.
	/// </summary>
	public bool enableTalkingData = true;
	
	void Start()
	{
		InitTalkingData();
		
	}
	
	void Update()
	{
		if(!CheckPlatformIsOK())
			return;
		
	}
	
	/// <summary>
	/// Starts a TalkingData session with the app id and the channel from CallJavaManager, then
	/// registers an anonymous account keyed by the device id. Any exception is logged and
	/// swallowed, so analytics setup does not interrupt the game. It runs from Start and again on
	/// every resume from pause.
	/// </summary>
	void InitTalkingData()
	{
		
		if(!CheckPlatformIsOK())
			return;
		
		string appID = string.Empty;

		appID = "YOUR_TALKINGDATA_APP_ID";

		try
		{
			TalkingDataGA.OnStart(appID,  CallJavaManager.Instance.GetTDAppChannel());
			
			TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
			account.SetAccountType(AccountType.ANONYMOUS);
		}
		catch (Exception e)
		{
			Debug.LogError(e != null ? e.Message : "<null>");
		}
	}
	
	/// <summary>
	/// Ends the session when the app goes to the background, and starts a new one through
	/// InitTalkingData when it returns.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(!CheckPlatformIsOK())
			return;

		if (pause)
			TalkingDataGA.OnEnd();
		else
			InitTalkingData();
	}
	
	void OnApplicationQuit()
	{
		if(!CheckPlatformIsOK())
			return;

		TalkingDataGA.OnEnd();
	}
	
	/// <summary>
	/// Joins the values with semicolons for log output; null yields an empty string, and
	/// {"Sword","3"} gives "Sword;3".
	/// </summary>
	public static string StringArray2String(string[] strs)
	{
		string info = string.Empty;
		if(strs != null)
			info += string.Join(";", strs);
		
		return info;
	}
	
	public static void Log(string logInfo)
	{
		if(instance.enableLog)
			Debug.Log("CollectInfoManager>>>"+logInfo);
	}
	
	/// <summary>
	/// Reports the first game entry once per install. The PlayerPrefs key reads -1 when absent and
	/// is set to 1 before the event is sent, so every later call finds 1 and does nothing. The flag
	/// is written only after the platform check passes.
	/// </summary>
	public static void TdEnterGame()
	{
		if(!CheckPlatformIsOK())
			return;

		//判断是否完成
		if(PlayerPrefs.GetInt("Defined_Login", -1) == -1)
		{
			PlayerPrefs.SetInt("Defined_Login", 1);
			//统计--进入游戏
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("DeviceUniqueId", SystemInfo.deviceUniqueIdentifier);
			onEvent("Defined_Login", parameters);
			Log("Defined_Login");
		}
	}
	
	public static void TdEnterLevelOne()
	{
		if(!CheckPlatformIsOK())
			return;

		//判断是否完成
		if(PlayerPrefs.GetInt("EffectiveUser", -1) == -1)
		{
			PlayerPrefs.SetInt("EffectiveUser", 1);
			//统计--进入一级
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("DeviceUniqueId", SystemInfo.deviceUniqueIdentifier);
			onEvent("EffectiveUser", parameters);
			// Logged after onEvent, so the text also shows the device attributes onEvent added.
			// string.Join over the dictionary prints each pair as [key, value], separated by
			// semicolons.
			Log("EffectiveUser:"+string.Join(";", parameters));
		}
	}
	
	/// <summary>
	/// Handles PGIAPManager's billing start. It reports the click with item name and price, then
	/// stores a new order id in OrderID and opens a TalkingData charge request in CNY, using the
	/// mobile type as the payment type.
	/// </summary>
	public void BuyStart(BuyData _item)
	{
		if(!CheckPlatformIsOK())
			return;

		//统计--开始支付
		Dictionary<string, string> parameters1 = new Dictionary<string, string>();
		parameters1.Add("ItemName", _item.Name);
		parameters1.Add("Price", _item.Price.ToString());
		onEvent("Click_RMB_IAP", parameters1);
		Log("Click_RMB_IAP:"+_item.ToString());
		
		
		// Overwrites any earlier order id, so if BuyStart runs twice before BuyFinished, the later
		// success refers to the newer order.
		OrderID = CreateOrderID();
		
		//TD请求支付
		if(!CheckPlatformIsOK())
			return;
		
		TDGAVirtualCurrency.OnChargeRequest ( OrderID , _item.Name , _item.Price , "CNY", 0 ,PGIAPManager.sharedInstance.MobileType.ToString() ) ;
	}
	
	/// <summary>
	/// Holds the order id from the latest BuyStart until BuyFinished reports it; it is empty until
	/// the first purchase starts.
	/// </summary>
	string OrderID = string.Empty;
	/// <summary>
	/// Builds the local time as yyyyMMddHHmmss (14 digits), an underscore, and a random number from
	/// 100 to 999999, because the int Range excludes its upper bound; a result ends like _48213.
	/// </summary>
	public string CreateOrderID()
	{
		return "" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + UnityEngine.Random.Range(100 , 1000000);
	}
		
	/// <summary>
	/// On failure it delegates to BuyFailed and stops. On success it first reports the unique
	/// paying user once per install, using the same PlayerPrefs pattern as TdEnterGame. It then
	/// always reports the completed purchase and confirms the charge with the stored OrderID.
	/// </summary>
	public void BuyFinished(BuyData _item, bool success,string code)
	{
		if(!CheckPlatformIsOK())
			return;

		if(!success)
		{
			BuyFailed(_item, code);
			return;
		}
		
		//判断是否付费用户
		if(PlayerPrefs.GetInt("UniquePayingUser", -1) == -1)
		{
			PlayerPrefs.SetInt("UniquePayingUser", 1);
			//统计--付费用户
			Dictionary<string, string> parameters1 = new Dictionary<string, string>();
			parameters1.Add("DeviceUniqueId", SystemInfo.deviceUniqueIdentifier);
			parameters1.Add("ItemName", _item.Name);
			parameters1.Add("Price", _item.Price.ToString());
			onEvent("UniquePayingUser", parameters1);
			Log("UniquePayingUser:"+string.Join(";", parameters1));
		}
		
		//统计--支付成功
		Dictionary<string, string> parameters2 = new Dictionary<string, string>();
		parameters2.Add("ItemName", _item.Name);
		parameters2.Add("Price", _item.Price.ToString());
		onEvent("Finish_RMB_IAP", parameters2);
		Log("Finish_RMB_IAP:"+string.Join(";", parameters2));
		
		//TD支付成功
		if(!CheckPlatformIsOK())
			return;
		
		TDGAVirtualCurrency.OnChargeSuccess ( OrderID );
	}
	
	/// <summary>
	/// Reports a failed purchase with the failure code from the billing callback; no TalkingData
	/// charge call is made here.
	/// </summary>
	public void BuyFailed(BuyData _item, string ret)
	{
		if(!CheckPlatformIsOK())
			return;

		//统计--支付失败
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("ItemName", _item.Name);
		parameters.Add("Price", _item.Price.ToString());
		parameters.Add("FailCode", ret);
		onEvent("Failed_RMB_IAP", parameters);
		Log("Failed_RMB_IAP:"+_item.ToString());
	}
	
	/// <summary>
	/// Needs at least one string, which is sent as the gift name; any extra values appear only in
	/// the log.
	/// </summary>
	public static void Finish_GiftIAP(params string[] strs)
	{
		if(!CheckPlatformIsOK())
			return;
		
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("GiftName", strs[0]);
		onEvent("Finish_GiftIAP", parameters);
		Log("Finish_GiftIAP:"+StringArray2String(strs));
	}
	
	/// <summary>
	/// 解锁新英雄成功
	/// </summary>
	/// <paramname="strs"></param>
	/// <paramname="roleName"></param>
	public static void GetRoleSuccess(params string[] strs)
	{
		if(!CheckPlatformIsOK())
			return;
		
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("RoleName", strs[0]);
		onEvent("UnlockRoleSuccess", parameters);
		Log("UnlockRoleSuccess:"+StringArray2String(strs));
	}
	
	/// <summary>
	/// 英雄升级成功
	/// </summary>
	/// <paramname="roleName"></param>
	/// <paramname="Level"></param>
	public static void RoleUpgradeSuccess(params string[] strs)
	{
		if(!CheckPlatformIsOK())
			return;
		
		if(!CheckPlatAndStr(strs, 2))
			return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("RoleName", strs[0]);
		parameters.Add("RoleLevel", strs[1]);
		onEvent("RoleUpgradeSuccess", parameters);
		Log("RoleUpgradeSuccess:"+StringArray2String(strs));
	}
	
	/// <summary>
	/// 英雄升星成功
	/// </summary>
	/// <paramname="roleName"></param>
	/// <paramname="Star"></param>
	public static void RoleStarSuccess(params string[] strs)
	{
		if(!CheckPlatformIsOK())
			return;
		
		if(!CheckPlatAndStr(strs, 2))
			return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("RoleName", strs[0]);
		parameters.Add("RoleStar", strs[1]);
		onEvent("RoleUpstarSuccess", parameters);
		Log("RoleUpstarSuccess:"+StringArray2String(strs));
	}
	
	/// <summary>
	/// 解锁新武器成功
	/// </summary>
	/// <paramname="weaponId"></param>
	public static void WeaponUnlockSuccess(params string[] strs)
	{
		if(!CheckPlatformIsOK())
			return;
		
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		// Uses a separate PlayerPrefs key per weapon id, so id 7 gives UnlockWeaponSuccess_7. Each
		// weapon is therefore reported once per install, independently of the others.
		if(PlayerPrefs.GetInt("UnlockWeaponSuccess_" + strs[0], -1) == -1)
		{
			PlayerPrefs.SetInt("UnlockWeaponSuccess_" + strs[0], 1);
			
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("WeaponId", strs[0]);
			onEvent("UnlockWeaponSuccess", parameters);
			Log("UnlockWeaponSuccess:"+StringArray2String(strs));
		}
	}
	
	/// <summary>
	/// 武器升级成功
	/// </summary>
	/// <paramname="weaponName"></param>
	/// <paramname="Level"></param>
	public static void WeaponUpgradeSuccess(params string[] strs)
	{
		if(!CheckPlatformIsOK())
			return;
		
		if(!CheckPlatAndStr(strs, 2))
			return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("WeaponName", strs[0]);
		parameters.Add("WeaponLevel", strs[1]);
		onEvent("WeaponUpgradeSuccess", parameters);
		Log("WeaponUpgradeSuccess:"+StringArray2String(strs));
	}
	
	/// <summary>
	/// 武器升星成功
	/// </summary>
	/// <paramname="weaponId"></param>
	public static void WeaponStarSuccess(params string[] strs)
	{
		if(!CheckPlatformIsOK())
			return;
		
		if(!CheckPlatAndStr(strs, 2))
			return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("WeaponName", strs[0]);
		parameters.Add("WeaponStar", strs[1]);
		onEvent("WeaponUpstarSuccess", parameters);
		// The log text says WeaponStarSuccess while the sent event id is WeaponUpstarSuccess, so
		// search for both when tracing this report.
		Log("WeaponStarSuccess:"+StringArray2String(strs));
	}
	
	/// <summary>
	/// 玩家升级成功
	/// </summary>
	/// <paramname="levelNum"></param>
	public static void Player_Level(string level)
	{
		if(!CheckPlatformIsOK())
			return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Concatenating with an empty string turns a null level into an empty value, so the
		// attribute is never null; the methods below use the same pattern.
		parameters.Add("PlayerLevel", "" + level);
		onEvent("Player_Level", parameters);
		Log("Player_Level:"+level);
	}
	
	public static void LevelComplete(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		if(!CheckPlatformIsOK())
			return;
		
		// Goes straight to TalkingData's mission API instead of onEvent, so no device attributes
		// are attached; the first string is the mission id.
		TDGAMission.OnCompleted( strs[0] );
		Log("LevelComplete:"+StringArray2String(strs));
	}
	
	public static void LevelFailed(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		if(!CheckPlatformIsOK())
			return;
		
		// Passes an empty failure cause along with the mission id.
		TDGAMission.OnFailed( strs[0],string.Empty);
		Log("LevelFailed:"+StringArray2String(strs));
	}
	
	public static void GetZoneRewardsSuccess(string awardId)
	{
		if(!CheckPlatformIsOK())
			return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("ZoneRewardId", "" + awardId);
		onEvent("ZoneRewards", parameters);
		Log("ZoneRewards:"+awardId);
	}
	
	/// <summary>
	/// 领取成就奖励(testin开放注册)
	/// </summary>
	/// <paramname="achievementId"></param>
	public static void AchievementSuccess(string achievementId)
	{
		if(!CheckPlatformIsOK())
			return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("FinishAchievementId", "" + achievementId);
		onEvent("AchievementSuccess", parameters);
		Log("AchievementSuccess:"+achievementId);

	}
	
	/// <summary>
	/// 领取日常奖励(testin开放注册)
	/// </summary>
	/// <paramname="dailyId"></param>
	public static void DailySuccess(string dailyId)
	{
		if(!CheckPlatformIsOK())
			return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("FinishDailyId", "" + dailyId);
		onEvent("DailySuccess", parameters);
		Log("DailySuccess:"+dailyId);
	}
	
	/// <summary>
	/// 购买金币成功
	/// </summary>
	/// <paramname="goldId"></param>
	public static void Shop_BuyGoldSuccess(string goldId)
	{
		if(!CheckPlatformIsOK())
			return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("goldId", "" + goldId);
		onEvent("BuyGold", parameters);
		Log("BuyGold:" + goldId);
	}
	
	/// <summary>
	/// 抽卡成功
	/// </summary>
	/// <paramname="slotCount"></param>
	public static void Slot_SlotComplete(string slotCount)
	{
		if(!CheckPlatformIsOK())
			return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("SlotCount", "" + slotCount);
		onEvent("SlotComplete", parameters);
		Log("SlotComplete:" + slotCount);
	}
	
	
	/// <summary>
	/// 免费抽卡成功
	/// </summary>
	/// <paramname="slotCount"></param>
	public static void Slot_FreeSlotComplete(string slotCount)
	{
		if(!CheckPlatformIsOK())
			return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("SlotCount", "" + slotCount);
		onEvent("FreeSlotComplete", parameters);
		Log("FreeSlotComplete:" + slotCount);
	}
	
	/// <summary>
	/// 领取每日奖励成功
	/// </summary>
	/// <paramname="awardId"></param>
	public static void GetDailyAwardSuccess(string awardId)
	{
		if(!CheckPlatformIsOK())
			return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("DailyAwardId", "" + awardId);
		onEvent("GetDailyAward", parameters);
		Log("GetDailyAward:"+awardId);
	}
	
	/// <summary>
	/// 开始跑图
	/// </summary>
	/// <paramname="levelNum"></param>
	public static void LevelStart(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;

		// Unlike the other mission calls, this logs before the platform check, so the line appears
		// on every platform when logging is on.
		Log("LevelStart:"+StringArray2String(strs));
		
		if(!CheckPlatformIsOK())
			return;
		
		TDGAMission.OnBegin( strs[0] );
	}
	
	/// <summary>
	/// 注册成功
	/// </summary>
	/// <paramname="userName"></param>
	/// <paramname="userId"></param>
	public static void RegistSuccess(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 2))
			return;
		
		// This method and the unguarded ones below have no platform check of their own. onEvent
		// still blocks sending when CheckPlatformIsOK fails, but their own log line is written
		// regardless.
		Log("RegisteredUser:"+StringArray2String(strs));
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("UserName", strs[0]);
		parameters.Add("UserId", strs[1]);
		onEvent("RegisteredUser", parameters);
	}
	
	//世界boss上报内容---------------------------------
	/// <summary>
	/// 进入关卡
	/// </summary>
	/// <paramname="levelID"></param>
	/// <paramname="stage"></param>
	public static void WorldBossGetGold(string levelID, int stage)
	{
		Log("WorldBossGetGold:"+levelID+" stage:"+stage);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// The stage is appended after WorldBOSSGold_0, so stage 3 gives WorldBOSSGold_03 and stage
		// 12 gives WorldBOSSGold_012. The level id becomes part of the event id, which yields one
		// event per level.
		parameters.Add("stage", "WorldBOSSGold_0" + stage);
		
		onEvent("WorldBossGetGold_" + levelID, parameters);
	}
	
	//---------------------------------世界boss上报内容
	/// <summary>
	/// 购买装备碎片成功
	/// </summary>
	/// <paramname="partName"></param>
	public static void Shop_BuyPartSuccess(string partName)
	{
		Log("BuyPart:"+partName);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("PartWeaponHeroName", "" + partName);
			
		onEvent("BuyPart", parameters);
	}
	
	/// <summary>
	/// 解锁武器成功
	/// </summary>
	/// <paramname="partName"></param>
	public static void Shop_BuyWeaponSuccess(string partName)
	{
		Log("BuyWeapon:"+partName);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("WeaponName", "" + partName);
		
		onEvent("BuyWeapon", parameters);
	}
	
	/// <summary>
	/// 礼包优惠提示
	/// </summary>
	/// <paramname="giftId"></param>
	public static void PopupGift(string giftId)
	{
		Log("PopupGift:"+giftId);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("giftId", "" + giftId);
		
		onEvent("PopupGift", parameters);
	}
	
	/// <summary>
	/// 领取青铜宝箱奖励
	/// </summary>
	/// <paramname="awardId"></param>
	public static void GetBronzeAwardSuccess(string awardId)
	{
		Log("GetBronzeAward:"+awardId);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("BronzeAwardId", "" + awardId);
		
		onEvent("GetBronzeAward", parameters);
	}
	
	/// <summary>
	/// 领取白银宝箱奖励
	/// </summary>
	/// <paramname="awardId"></param>
	public static void GetSilverAwardSuccess(string awardId)
	{
		Log("GetSilverAward:"+awardId);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("SilverAwardId", "" + awardId);
		
		onEvent("GetSilverAward", parameters);
	}
	
	/// <summary>
	/// 天梯领取奖励
	/// </summary>
	/// <paramname="dailyId"></param>
	public static void RankGlorySuccess(string dailyId)
	{
		Log("RankGlorySuccess:"+dailyId);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("FinishDailyId", "" + dailyId);
		onEvent("RankGlorySuccess", parameters);
	}
	
	/// <summary>
	/// 天梯成就
	/// </summary>
	/// <paramname="achievementId"></param>
	public static void RankAchievementSuccess(string achievementId)
	{
		Log("RankAchievementSuccess:"+achievementId);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("FinishAchievementId", "" + achievementId);
		onEvent("RankAchievementSuccess", parameters);
	}
	
	/// <summary>
	/// 收集武器成功
	/// </summary>
	/// <paramname="weaponName"></param>
	public static void CollectUnlockWeapon(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		Log("CollectUnlockWeapon:"+StringArray2String(strs));
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("WeaponName", strs[0]);

		onEvent("CollectUnlockWeapon", parameters);
	}
	
	/// <summary>
	/// 收集英雄成功
	/// </summary>
	/// <paramname="roleName"></param>
	public static void CollectUnlockRole(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		Log("CollectUnlockRole:"+StringArray2String(strs));
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("RoleName", strs[0]);

		onEvent("CollectUnlockRole", parameters);
	}

	
	/// <summary>
	/// 获得武器碎片
	/// </summary>
	/// <paramname="weaponName"></param>
	/// <paramname="weaponPartId"></param>
	public static void GetWeaponPart(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 2))
			return;
		
		Log("GetWeaponPart:"+StringArray2String(strs));
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("WeaponName", strs[0]);
		parameters.Add("WeaponPartId", strs[1]);

		onEvent("GetWeaponPart", parameters);
	}

	/// <summary>
	/// 获得DNA碎片
	/// </summary>
	/// <paramname="roleName"></param>
	/// <paramname="DNAPartId"></param>
	/// <paramname="DNACount"></param>
	public static void GetRoleDNA(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 3))
			return;
		
		Log("GetRoleDNA:"+StringArray2String(strs));
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("RoleName", strs[0]);
		parameters.Add("RoleDNAId", strs[1]);
		parameters.Add("RoleDNACount", strs[2]);

		onEvent("GetRoleDNA", parameters);
	}

	/// <summary>
	/// 使用激活码
	/// </summary>
	/// <paramname="awardId"></param>
	public static void UseRedeemCode(string awardId)
	{
		Log("UseRedeemCode:"+awardId);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Id", "" + awardId);

		onEvent("UseRedeemCode", parameters);
	}
	
	/// <summary>
	/// 点击活动海报
	/// </summary>
	/// <paramname="awardId"></param>
	public static void ClickActiveWeb(string awardId)
	{
		Log("ClickActiveWeb:"+awardId);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Id", "" + awardId);

		onEvent("ClickActiveWeb", parameters);
	}
	
	/// <summary>
	/// 领取邮件
	/// </summary>
	/// <paramname="awardId"></param>
	public static void GetkMail(string awardId)
	{
		Log("GetkMail:"+awardId);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Id", "" + awardId);

		onEvent("GetkMail", parameters);
	}
	
	/// <summary>
	/// Shared body for the five Click_GiftIAP_* wrappers below, which differ only in the event id
	/// they pass; it needs at least one string, the gift name.
	/// </summary>
	private static void Click_GiftIAP_Base(string eventId, params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		Log(eventId+":"+StringArray2String(strs));
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("GiftName", strs[0]);
		
		onEvent(eventId, parameters);
	}
	
	/// <summary>
	/// 点击礼包优惠按钮 主关弹出
	/// </summary>
	/// <paramname="strs"></param>
	public static void Click_GiftIAP_LevelMain(params string[] strs)
	{
		Click_GiftIAP_Base("Click_Show", strs);
	}
	
	/// <summary>
	/// 点击礼包优惠按钮 角色武器界面
	/// </summary>
	/// <paramname="strs"></param>
	public static void Click_GiftIAP_RoleWeapon(params string[] strs)
	{
		Click_GiftIAP_Base("Click_RoleWeapon", strs);
	}

	/// <summary>
	/// 点击礼包优惠按钮 武器阵容信息
	/// </summary>
	/// <paramname="strs"></param>
	public static void Click_GiftIAP_TeamWeapon(params string[] strs)
	{
		Click_GiftIAP_Base("Click_TeamWeapon", strs);
	}
	
	/// <summary>
	/// 点击礼包优惠按钮 DNA阵容信息
	/// </summary>
	/// <paramname="strs"></param>
	public static void Click_GiftIAP_TeamRole(params string[] strs)
	{
		Click_GiftIAP_Base("Click_TeamRole", strs);
	}
	
	/// <summary>
	/// 点击礼包优惠按钮 battle
	/// </summary>
	/// <paramname="strs"></param>
	public static void Click_GiftIAP_BattleRole(params string[] strs)
	{
		Click_GiftIAP_Base("Click_BattleRole", strs);
	}
	
	/// <summary>
	/// 点击礼包优惠按钮
	/// </summary>
	/// <paramname="strs"></param>
	public static void Click_GiftIAP(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		Log("Click_GiftIAP:"+StringArray2String(strs));
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("GiftName", strs[0]);

		onEvent("Click_GiftIAP", parameters);
	}
	
	/// <summary>
	/// Returns false for null or too few elements, so callers can read strs[0] through
	/// strs[Length-1] without going out of range. Extra elements are allowed, and with the default
	/// Length of 0 any non-null array passes.
	/// </summary>
	private static bool CheckPlatAndStr(string[] strs, int Length = 0)
	{
		if(strs == null || strs.Length < Length)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// talkingdata上报公共参数
	/// DeviceType
	/// DeviceModel
	/// DeviceID
	/// </summary>
	public static void onEvent(string eventId, Dictionary<string, string> attributes)
	{
		// Empty event ids and null dictionaries are dropped without any log.
		if( string.IsNullOrEmpty(eventId) || attributes == null )
			return;

		// Adds the common device attributes to the caller's dictionary in place. Dictionary.Add
		// throws if that dictionary already holds DeviceType, DeviceModel or DeviceID, so it
		// cannot be passed in a second time.
		attributes.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		attributes.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		attributes.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);

		// Logging comes before the platform check, so events show in the log even where nothing is
		// sent.
		Log("onEvent:"+eventId+", attributes:"+string.Join(";", attributes));
		
		if(!CheckPlatformIsOK())
			return;
		
		TalkingDataGA.OnEvent( eventId , attributes );
	}
	
	/// <summary>
	/// Sending requires both the enableTalkingData switch and an Android runtime; the editor and
	/// every other platform return false.
	/// </summary>
	public static bool CheckPlatformIsOK()
	{
		if(!CollectInfoManager.instance.enableTalkingData)
			return false;
		
		if(Application.platform == RuntimePlatform.Android)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// 没有参数上报，如果是Once只上报一次
	/// </summary>
	public static void OrdinaryEvent(string eventId, bool isOnce = false)
	{
		// With isOnce, the key OrdinaryEvent plus the event id marks the event as done. The flag
		// is written before onEvent's platform check, so once it is set, later calls return
		// whether or not the first one was sent.
		if(isOnce)
		{
			if(PlayerPrefs.GetInt("OrdinaryEvent"+eventId, -1) == -1)
			{
				PlayerPrefs.SetInt("OrdinaryEvent"+eventId, 1);
			}
			else
			{
				return;
			}

		}
		
		Log(eventId);
		
		// An empty dictionary still goes to onEvent, which fills it with the device attributes
		// only.
		Dictionary<string, string> parameters1 = new Dictionary<string, string>();
		onEvent(eventId, parameters1);
	}
}
