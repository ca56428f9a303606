/*
 * Shows the endless-mode season ranking. When there is no cached upload reply and the saved season
 * end time is still ahead, InitUserData uploads the local score. In every other case it goes
 * straight to the success path. Both upload outcomes then request season info. getRankLstSuccess
 * reconciles the saved season end time and resets the local score and level when a new season
 * begins. It then fills the rank list through a coroutine. The file keeps its shared state in
 * GameRunningData keys, which SeasonTime also reads for its countdown.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

public class EndlessUIControler : ServerBaseWin
{
	public string WarZone;
	public RankSeasonInfo rankSeasonInfo = null;
	private RankSeasonInfo lastRankSeasonInfo = null;
	public RankBean myRankBean;
	public Transform RankGridparent;
	
	public UILabel m_MyRank;
	public UILabel m_MyFighting;
	public UILabel m_MyCeng;

	public GameObject dailyPrompt;
	public GameObject gloryPrompt;

	public StreetItem mStreetItem;

	public int myEndlessScore;
	public int myEndlessLevel;

	public UILabel levelCount;

	public GameObject levelCountIsZero;

	public SeasonTime seasonTime;
	
	public override bool InitUserData()
	{
		if (base.InitUserData())
		{
			if(string.IsNullOrEmpty(ServerLogic.Instance.serviceUpdateRankData))
			{
				long endTime = GameRunningData.LoadData(Pref_Key.SeasonEndTime.ToString(), (long)0);
				// Both sides are in seconds, because SeasonEndTime is saved as milliseconds
				// divided by 1000.
				long now = DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime())/1000;
				if(endTime > now)
				{
					//没有结束强制上传数据，包括排名变动
					myEndlessScore = GameRunningData.LoadData(Pref_Key.EndlessScore.ToString(),0);
					myRankBean = new RankBean (50000, UserAccount.Instance.UID, UserAccount.Instance.UName, myEndlessScore, string.Empty);
					myRankBean._heroandweapon = GameRunningData.LoadData(Pref_Key.EndlessOther.ToString(),string.Empty);
					ServerLogic.Instance.UpdateRankInfo(myRankBean, UpdateRankInfoSuccess, UpdateRankInfoFail, true);
				}
				else
				{
					// The season is over by the local clock, so the upload is skipped. The success
					// handler still requests season info and stores the empty cached reply again.
					UpdateRankInfoSuccess(ServerLogic.Instance.serviceUpdateRankData);
				}
			}
			else
			{
				UpdateRankInfoSuccess(ServerLogic.Instance.serviceUpdateRankData);
			}

			// This returns true at once, because the rank requests complete later through
			// callbacks.
			return true;
		}
		return false;
	}
	
	private void Start()
	{
		WarZone = GameRunningData.LoadData(Pref_Key.WarZone.ToString(),string.Empty);
		// A war zone name is generated only once and then stays saved.
		if(string.IsNullOrEmpty(WarZone))
		{
			List<PlayerNameData> templist = new List<PlayerNameData>();
			foreach(PlayerNameData item in DataManager.PlayerNames.Objects)
			{
				if(item.Type==3)
				{
					templist.Add(item);
				}
			}
			var n = UnityEngine.Random.Range(0, templist.Count);
			int m = 1;
			// With m = 1, the integer Random.Range(0, m) always returns 0, so the number part is
			// always NumToString(1).
			WarZone = string.Format(GlobalText.warzoneFormat, templist[n].Name, Util.NumToString((UnityEngine.Random.Range(0, m)+1)));
			GameRunningData.SaveData(Pref_Key.WarZone.ToString(), WarZone);
		}
	}	
	
	public override void OnEnable()
	{
		base.OnEnable();
		GameUIControler.SetTitle(GlobalText.EndLess);
		
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_RANK_TAB_PROMPT.ToString(), RefreshTabPrompt);
		UIPanel panel = RankGridparent.parent.GetComponent<UIPanel>();
		if (panel != null)
		{
			SpringPanel.Begin(panel.cachedGameObject, new Vector3(28,-13,0), 13f);
		}
		RefreshTabPrompt();
		mStreetItem.Init(3000001);
		myEndlessLevel = GameRunningData.LoadData(Pref_Key.EndlessLevel.ToString(),0);
		myEndlessScore = GameRunningData.LoadData(Pref_Key.EndlessScore.ToString(),0);
		// A positive restart count is shown as text. At zero, only the zero indicator is shown.
		if(GameRunningData.GetTJLTypeCount((int)FreeType.EndlessRestart)>0){
			levelCount.gameObject.SetActive(true);
			levelCount.text = GameRunningData.GetTJLTypeCount((int)FreeType.EndlessRestart).ToString();
			levelCountIsZero.SetActive(false);
		}else{
			levelCount.gameObject.SetActive(false);
			levelCountIsZero.SetActive(true);
		}
	}

	public override void RegistSuccess()
	{
		base.RegistSuccess();
		// A newly registered player uploads a score of 0.
		myRankBean = new RankBean (50000, UserAccount.Instance.UID, UserAccount.Instance.UName, 0, string.Empty);
		ServerLogic.Instance.UpdateRankInfo(myRankBean, UpdateRankInfoSuccess, UpdateRankInfoFail, true);
	}

	private void getRankLstSuccess(string _rankJson)
	{
		rankSeasonInfo = JsonUtil.getSeasonInfo(_rankJson, VipType.EndlessType.ToString());
		lastRankSeasonInfo = JsonUtil.getLastSeasonInfo(_rankJson, VipType.EndlessType.ToString());
		// No season is current. When a previous season exists, the local score and level are reset
		// and that season's ranking is shown. Otherwise an error dialog closes this window.
		if(rankSeasonInfo==null)
		{
			if(lastRankSeasonInfo!=null)
			{
				GameRunningData.SaveData(Pref_Key.EndlessScore.ToString(),0);
				GameRunningData.SaveData(Pref_Key.EndlessLevel.ToString(),0);
				myRankBean = lastRankSeasonInfo.myRank;
				RefreshRank(lastRankSeasonInfo);
				Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_RANK_TAB_PROMPT.ToString());
			}
			else
			{
				DialogUIControl dialog = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
				dialog.ShowConnectFail(GlobalText.NoSeasonTime, CloseOwn);
			}
			
			// A saved end time of 0 is what SeasonTime reloads in the next line's OnEnable.
			GameRunningData.SaveData(Pref_Key.SeasonEndTime.ToString(),0L);
			seasonTime.OnEnable();
		}else{
			long oldTime = GameRunningData.LoadData(Pref_Key.SeasonEndTime.ToString(), (long)0);
			long newTime = DateTimeExtension.currenttimemillis(rankSeasonInfo.EndTime)/1000;
			long currTime = DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime())/1000;
			// With old 1000, new 2000 and now 900, newTime stays 1000 and nothing is reset. At now
			// 1500, newTime stays 2000 and the reset below runs.
			if(currTime < oldTime && oldTime!=newTime)
			{
				//如果服务器还没更新，当前时间比赛季结束时间小、老结束时间不等于新结束时间则使用老的结束时间
				newTime = oldTime;
			}
			// A later end time means a new season has begun.
			if(oldTime < newTime)
			{
				//本地排名数据
				GameRunningData.SaveData(Pref_Key.EndlessScore.ToString(),0);
				GameRunningData.SaveData(Pref_Key.EndlessLevel.ToString(),0);
				//ReceivedAchievement存储不清，其中存储100开头已领取成就，否则id冲突，所以删除
				List<int> tempList=new List<int>();
				// Ids are collected first and removed afterwards, so the collection is not changed
				// while foreach walks it. Only ids strictly above 100 are removed.
				foreach (int item in GameRunningData.Instance.ReceivedAchievement)
				{
					if(item>100){
						tempList.Add(item);
						continue;
					}
				}
				foreach (int item in tempList) {
					GameRunningData.Instance.ReceivedAchievement.Remove(item);
				}
				GameRunningData.Save( GameRunningData.Instance);
			}
			// The end time is saved before seasonTime.OnEnable so the countdown reads the new
			// value.
			GameRunningData.SaveData(Pref_Key.SeasonEndTime.ToString(), newTime);
			myRankBean = rankSeasonInfo.myRank;
			seasonTime.OnEnable();
			// RefreshRank and the broadcast both read myRankBean, so it must be assigned first.
			RefreshRank(rankSeasonInfo);
			Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_RANK_TAB_PROMPT.ToString());
		}
	}
	
	private void getRankLstFail(string _param)
	{
		DialogUIControl dialog = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
		dialog.ShowConnectFail(GlobalText.ConnectFail, CloseOwn);
	}

	private void UpdateRankInfoSuccess(string _rankJson)
	{
		// Caching the reply makes the next InitUserData skip the upload.
		ServerLogic.Instance.serviceUpdateRankData = _rankJson;
		GameRunningData.SaveData(Pref_Key.EndlessOther.ToString(),string.Empty);
		ServerLogic.Instance.GetRankSeasonInfo(UserAccount.Instance.UID, getRankLstSuccess, getRankLstFail);
	}
	
	private void UpdateRankInfoFail(string _param)
	{
		// Rankings are still fetched when the upload fails.
		ServerLogic.Instance.GetRankSeasonInfo(UserAccount.Instance.UID, getRankLstSuccess, getRankLstFail);
	}
	
	public override void OnDisable()
	{
		base.OnDisable ();
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_RANK_TAB_PROMPT.ToString(), RefreshTabPrompt);
	}
	
	private void RefreshRank(RankSeasonInfo rankSeasonInfo)
	{
		if(myRankBean._id<=0){
			myRankBean._id = 0;
		}
		m_MyRank.text = myRankBean._id.ToString();
		m_MyFighting.text = myRankBean._score.ToString();
		// The level is reloaded because getRankLstSuccess may have just reset it to 0.
		myEndlessLevel = GameRunningData.LoadData(Pref_Key.EndlessLevel.ToString(),0);
		m_MyCeng.text = myEndlessLevel.ToString();
		StartCoroutine(AddList(rankSeasonInfo.Ranklist));
	}
	
	IEnumerator AddList(List<RankBean> Ranklist)
	{
		SpringPanel.Begin(RankGridparent.parent.gameObject, new Vector3(28,-27,0), 8f);
		RankGridparent.DestroyAllChild();
		
		int i = 0;
		// Items are added one every 0.05 seconds, 50 units apart, so item i sits at y = -50*i.
		while (i < Ranklist.Count)
		{
			Transform _RankItem = PoolManager.Instance.BorrowResource(PoolManager.RankItemFilePath).transform;
			RankGridparent.AttachChild (_RankItem);
			
			RankItem ri = _RankItem.GetComponent<RankItem> ();
			ri.InitData(Ranklist[i]);
			_RankItem.localPosition = new Vector3(0, -50 * i, 0);
			
			yield return new WaitForSeconds (0.05f);
			i++;
		}
		
		// When _id is above 20, a blank separator row and then the player's own row are appended.
		// With 20 listed entries they sit at y=-1000 and y=-1050.
		if(myRankBean._id>20){
			Transform _RankItemdain = PoolManager.Instance.BorrowResource(PoolManager.RankItemFilePath).transform;
			RankGridparent.AttachChild (_RankItemdain);
			
			RankItem ridian = _RankItemdain.GetComponent<RankItem> ();
			ridian.InitData(new RankBean (string.Empty, 0));
			_RankItemdain.localPosition = new Vector3(0, -50 * Ranklist.Count, 0);
			yield return new WaitForSeconds (0.05f);
			
			//myRankItem
			Transform _RankItem = PoolManager.Instance.BorrowResource(PoolManager.RankItemFilePath).transform;
			RankGridparent.AttachChild (_RankItem);
			RankItem ri = _RankItem.GetComponent<RankItem> ();
			ri.InitData(myRankBean);
			_RankItem.localPosition = new Vector3(0, -50 * (Ranklist.Count + 1), 0);
			yield return new WaitForSeconds (0.05f);
		}
	}
	
	public void RefreshTabPrompt()
	{
		if (RankControler.GetAllAchievementDataShouldShow(myRankBean).Count > 0)
		{
			gloryPrompt.SetActive(true);
		}
		else
		{
			gloryPrompt.SetActive(false);
		}
		// The daily prompt is always hidden here, whatever the achievement result.
		dailyPrompt.SetActive(false);
	}
	
	public void ShowGuiZe()
	{
		DialogUIControl dialog = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
		dialog.ShowGuiZe("ENDLESS");
	}
	
	public void ResetTimes(){
		GameRunningData.SaveTJLTypeCountData((int)FreeType.EndlessRestart,1);
	}
	
	public override void CloseOwn()
	{
		// An open endless shop window is closed before this window.
		HudBase hudBase = HudManager.Instance.GetOpenHud(HudType.PanelEndlessShop);
		if (hudBase != null)
		{
			hudBase.BaseWin.CloseOwn();
		}
		base.CloseOwn();
	}
}

/// <summary>
/// Counts down to the SeasonEndTime saved in seconds and shows the end date with the remaining
/// time.
/// </summary>
public class SeasonTime : CountdownTime
{
	public override void OnEnable()
	{
		base.OnEnable();
		targetTime = GameRunningData.LoadData(Pref_Key.SeasonEndTime.ToString(), (long)0);
	}
	
	public override void UpdateTimeUI(int leftTime)
	{
		string timeStr = string.Empty;
		// Above 86400 seconds only whole days are shown, so 200000 seconds shows 2 with the day
		// suffix.
		if(leftTime > 86400){
			timeStr = (leftTime / 86400)+"天";
		}else{
			timeStr = Util.ToTimeMinutes(leftTime, true);
		}
		// targetTime is in seconds, so it is multiplied by 1000 for the millisecond converter.
		DateTime _dateTime = DateTimeExtension.ConvertLongDateTime(targetTime*1000);
		showTime.text = string.Format (GlobalText.SeasonTime, _dateTime.Month, _dateTime.Day, _dateTime.Hour, _dateTime.Minute, timeStr);
	}
	
	/**
	 * 倒计时结束
	 */
	public override void TimeIsOut()
	{
		if (showTime != null)
		{
			showTime.text = GlobalText.NoSeasonTime;//结束了
			
		}
	}
}
