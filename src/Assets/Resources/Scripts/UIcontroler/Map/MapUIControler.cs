/*
 * Drives the campaign world map for normal and hard levels. OnEnable clears the cached frontier
 * zones, works out the highest zone to build and clicks the first mode tab. That click reaches
 * OnButtonClick, which calls ChangeTJL to set the mode and target zone, and InitLevelData then
 * fills the mode's grid with one ZoneItem per zone and scrolls to the target. Whenever a zone
 * becomes centred, OnCenterCallback updates the lock mask, tips, title, arrows and star-reward
 * slots. Reward claims are stored in prefs by mode, then zone, then slot index, as 0 for unclaimed
 * and 1 for claimed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapUIControler : BaseWin 
{
	public int currZoneID=0;
	public Transform Tips;
	public Level_Type levelType;
	private int MaxZone = 0;
		
	private int _MapMaxZone;	
	/// <summary>
	/// Cached zone of the next normal level to play; the negative value set in OnEnable forces a
	/// reload. A current level of 10 gives level 11's zone, while from 49 upward the current level
	/// itself is looked up.
	/// </summary>
	private int MapMaxZone{
		get {
			if(_MapMaxZone < 0)
			{
				LevelData __levelData = null;
				int index = 49;
				if(GameRunningData.Instance.CurrLevel+1 > index)
				{
					__levelData = DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel);
				}
				else
				{
					__levelData = DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel+1);
				}
                
				_MapMaxZone = __levelData.ZoneId;
			}
			return _MapMaxZone;
		}
		set{
			_MapMaxZone = value;
		}
	}
	
	private int _maxZoneId;
	
    private int _MapHardMaxZone;
	/// <summary>
	/// Same caching for hard mode; from 2000149 upward the current hard level is looked up instead
	/// of the next one.
	/// </summary>
	private int MapHardMaxZone{
		get {
			if(_MapHardMaxZone < 0)
			{
				LevelData __levelData = null;
				if(GameRunningData.Instance.CurrLevel_Hard+1 > 2000149)
				{
					__levelData = DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel_Hard);
				}
				else
				{
					__levelData = DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel_Hard+1);
				}
                
				_MapHardMaxZone = __levelData.ZoneId;
			}
			return _MapHardMaxZone;
		}
		set{
			_MapHardMaxZone = value;
		}
	}

	/// <summary>
	/// Returns the zone of a normal-mode level from the level table, capped at 7, or -1 when the
	/// table has no normal level. The result bounds the zones InitLevelData builds and decides when
	/// the right arrow shows.
	/// </summary>
	private int GetMaxZoneId()
	{
		int levelid = -1;
		LevelData level = null;
		foreach(LevelData _level in DataManager.Levels.Objects)
		{
			if(_level.Type == (int)Level_Type.Level_normal && _level.Id > levelid)
			{
				level = _level;
			}
		}
		
		if(level != null) 
		{
			if(level.ZoneId >= 7)
				return 7;
			else
				return level.ZoneId;
		}
		else
			return -1;
	}
	
	
	public Transform leftButton;
	public Transform rightButton;
	
	public MainButton[] mainTabBtn;

	public Transform titleRoot;
	
	public Transform NormalUIGrid;
	public Transform HardUIGrid;

	public Transform map_Lighting;
	
	public GameObject lockMask;

	private UICenterOnChild centerChild;
	private Transform root;

	public Transform[] GoRewards;
	List<ZoneRewardsData> _zoneRewardsDatas;
	private int	_starsCount;
	
	public override void OnEnable()
	{
		base.OnEnable ();
		MainButton.OnGroupButtonClick += OnButtonClick;
		MapMaxZone = -1;
		MapHardMaxZone = -1;
		_maxZoneId = GetMaxZoneId();
		mainTabBtn [0].OnClick ();
		
		// The gift offer is skipped while a guide step is running; otherwise, when ShowOpenGift is
		// 1, gift 10 is shown on roughly three in ten enables.
		if(HudManager.Instance.GetOpenHud(HudType.PanelGuide) != null && (HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler).currGuide!=null)
			return;
		if(PGIAPManager.sharedInstance.ShowOpenGift==1&&Random.value<0.3f)
		{
			GiftData gift = DataManager.GiftDatas.GetObject(10);
			GiftControler.Instance.ShowGiftDialog(gift, null, null);
            CollectInfoManager.PopupGift(gift.TalkingDataID);
		}
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		
		MainButton.OnGroupButtonClick -= OnButtonClick;
	}
	
	public override void Init ()
    {
        base.Init ();
		currZoneID=-1;
    }

	public void InitLevelData()
	{
		root = NormalUIGrid;
		map_Lighting.SetChildActive(((int)levelType).ToString());
		if(levelType == Level_Type.Level_hard)
		{
			root = HardUIGrid;
			HardUIGrid.parent.gameObject.SetActive(true);
			NormalUIGrid.parent.gameObject.SetActive(false);
		}
		else if(levelType == Level_Type.Level_normal)
		{
			root = NormalUIGrid;
			HardUIGrid.parent.gameObject.SetActive(false);
			NormalUIGrid.parent.gameObject.SetActive(true);
		}
		
		List<LevelData> list = new List<LevelData>();
		// Zones are built from _maxZoneId down to 1. Zone 0 is built only in normal mode while the
		// current level is negative.
		for(int i=_maxZoneId;i>=0;i--)
		{
			if(i == 0)
			{
				if(levelType == Level_Type.Level_hard) continue;
				
				else if(levelType == Level_Type.Level_normal && GameRunningData.Instance.CurrLevel>=0) continue;
			}
			
			// An existing child is reused only when its name is the zone number; otherwise a
			// ZoneScrollView is borrowed. Either way it is handed to ZoneItem.Init with that
			// zone's levels.
			Transform item = root.FindChild(i.ToString());

			list.Clear();
			foreach(LevelData obj in DataManager.Levels.Objects)
			{
				if(obj.Type == (int)levelType && obj.ZoneId==i)
				{
					list.Add(obj);
				}
			}
			if(item==null)
			{
				item = PoolManager.Instance.BorrowResource("Prefab/Scene/Map/ZoneScrollView").transform;
				root.AttachChild(item);
			}
			
			item.GetComponent<ZoneItem>().Init(i,list,levelType);
		}
		
		// AddMissingComponent keeps a single centring component on the grid across mode switches,
		// and the jump to MaxZone is deferred by 0.2 seconds through Invoke.
		centerChild = NGUITools.AddMissingComponent<UICenterOnChild>(root.gameObject);
		centerChild.onCenter = OnCenterCallback;
		centerChild.springStrength = 5;
		Invoke("ScrallToMaxZone",0.2f);
	}

	void ScrallToMaxZone()
	{
		ScrallToZone(MaxZone);
	}
	
	void OnCenterCallback(GameObject centeredObject)
	{
		currZoneID=centeredObject.GetComponent<ZoneItem>().ZoneID;
		
		lockMask.SetActive(Util.ZoneIsLock(currZoneID));
		Tips.SetChildActive(currZoneID.ToString());
		RefreshZoneName();
		LeftRightRefresh();
		RefreshMapReward();
	}

	public void RefreshZoneName()
	{
		if(currZoneID==-1)
		{
			return;
		}
		
		LevelData levelData = null;
		foreach(LevelData obj in DataManager.Levels.Objects)
		{
			if(obj.ZoneId == currZoneID && obj.Type == (int)levelType)
			{
				levelData = obj;
				break;
			}
		}
		
		UILabel title = titleRoot.SetChildActive(((int)levelType).ToString()).GetComponent<UILabel>();
		title.text = string.Format(GlobalText.LevelZoneName, 
		                           Util.NumToString(levelData.ZoneId),
		                           levelData.ZoneName);
	}
	
	public void OnButtonClick(int Group,int which)
	{
		if(Group != (int)MainButton.MainButton_Type.MapUIControler)
			return;

		ChangeTJL((Level_Type)which);
	}
	
	public void ScrallToZone(int zoneID)
	{
		// A zone id with no matching child, such as one past the last built zone, does nothing.
		// The callback is also called directly here, alongside the scroll.
		if(root.FindChild(zoneID.ToString()) != null)
		{
			root.FindChild(zoneID.ToString()).GetComponent<ZoneItem>().ScrallToThis();
			OnCenterCallback(root.FindChild(zoneID.ToString()).gameObject);
		}
	}
	
	public void LeftOnClick()
	{
		ScrallToZone(currZoneID-1);
	}
	
	public void RightOnClick()
	{
		ScrallToZone(currZoneID+1);
	}
	
	void LeftRightRefresh()
	{
		// The right arrow shows mirrored (x scale -1) while zones remain above the current one,
		// and the left arrow shows while the zone is above 1; scale zero hides either. With
		// _maxZoneId 7 and zone 7, only the left arrow shows.
		rightButton.localScale = (currZoneID<_maxZoneId)?new Vector3(-1,1,1):Vector3.zero;
		leftButton.localScale = (currZoneID>1)?Vector3.one:Vector3.zero;
	}

	/// <summary>
	/// Sets the mode from the tab's button id, takes the target zone from the matching cached
	/// property and sets a fixed starting LevelId for that mode before rebuilding.
	/// </summary>
	public void ChangeTJL(Level_Type _levelType)
	{
		levelType = _levelType;
		if(levelType == Level_Type.Level_normal)
		{
			currZoneID = MapMaxZone;
			MaxZone = MapMaxZone;
			GameRunningData.Instance.LevelId = 1;
		}
		else
		{
			currZoneID = MapHardMaxZone;
			MaxZone = MapHardMaxZone;
			GameRunningData.Instance.LevelId = 2000101;
		}
		InitLevelData();
	}
	
	void RefreshMapReward()
	{
		// A missing save, mode or zone is filled in. A new zone gets slots 0 to 2 set to 0 and is
		// saved at once, which GetReward relies on when it indexes the saved entry.
		Dictionary<int,Dictionary<int,Dictionary<int,int>>> lastMapReward = GameRunningData.Load<Dictionary<int,Dictionary<int,Dictionary<int,int>>>>(Pref_Key.Zone_StarReward.ToString(),null);
		if(lastMapReward == null)
		{
			lastMapReward = new Dictionary<int, Dictionary<int,Dictionary<int, int>>> ();
		}
		Dictionary<int,Dictionary<int, int>> lastMapRewardLevel = null;
		if(!lastMapReward.TryGetValue((int)levelType, out lastMapRewardLevel))
		{
			lastMapRewardLevel = new Dictionary<int, Dictionary<int, int>>();
		} 

		Dictionary<int, int> lastMapRewardLevelZone = null;
		if(!lastMapRewardLevel.TryGetValue(currZoneID, out lastMapRewardLevelZone))
		{
			lastMapRewardLevelZone = new Dictionary<int, int>();
			lastMapRewardLevelZone[0] = 0;
			lastMapRewardLevelZone[1] = 0;
			lastMapRewardLevelZone[2] = 0;
			
			lastMapRewardLevel[currZoneID] = lastMapRewardLevelZone;
			lastMapReward[(int)levelType] = lastMapRewardLevel;
			GameRunningData.Save(Pref_Key.Zone_StarReward.ToString(), lastMapReward);
		} 
		
		// Stars are summed over every level of this mode and zone.
		_starsCount = 0;
		List<int>mylevels = new List<int>();
		mylevels.Clear();
		foreach(LevelData _levelData in DataManager.Levels.Objects)
		{
			if(_levelData.Type == (int)levelType && _levelData.ZoneId == currZoneID)
			{
				mylevels.Add(_levelData.Id);
			}
		}
		foreach(int _leveId in mylevels)
		{
			_starsCount += Util.GetCurLevelStarCount(_leveId);
		}
		
		_zoneRewardsDatas = new List<ZoneRewardsData>();
		foreach(ZoneRewardsData zoneRewardsData in DataManager.ZoneRewards.Objects)
		{
			if(zoneRewardsData.ZoneId == currZoneID && zoneRewardsData.Type == (int)levelType)
			{
				_zoneRewardsDatas.Add(zoneRewardsData);
			}
		}
		
		// Only the first three reward rows get slots, and unused slots are hidden. With 7 stars
		// against 10 needed, the label gets 7 and 10 and R0 does not spin. Once the requirement is
		// met, both numbers show the requirement and R0's tween runs. R0 marks an unclaimed slot,
		// R1 a claimed one.
		for(int i = 0;i<3;i++)
		{
			if(i<_zoneRewardsDatas.Count)
			{
				GoRewards[i].gameObject.SetActive(true);
				GoRewards[i].Find("Open").gameObject.SetActive(false);
				
				if(_starsCount >= _zoneRewardsDatas[i].Stars)
				{
					GoRewards[i].Find("StarsSize").GetComponent<UILabel>().text  = string.Format(GlobalText.LevelText,_zoneRewardsDatas[i].Stars, _zoneRewardsDatas[i].Stars);
					GoRewards[i].Find("R0").GetComponent<TweenRotation>().enabled = true;
				}
				else
				{
					GoRewards[i].Find("StarsSize").GetComponent<UILabel>().text  = string.Format(GlobalText.LevelText,_starsCount, _zoneRewardsDatas[i].Stars);
					GoRewards[i].Find("R0").GetComponent<TweenRotation>().enabled = false;
				}
					
				if(lastMapRewardLevelZone[i] == 0)
				{					
					GoRewards[i].Find("R0").gameObject.SetActive(true);
					GoRewards[i].Find("R1").gameObject.SetActive(false);
				}
				else
				{					
					GoRewards[i].Find("R0").gameObject.SetActive(false);
					GoRewards[i].Find("R1").gameObject.SetActive(true);
				}			
				
			}
			else
			{
				GoRewards[i].gameObject.SetActive(false);
			}
		}
		
	}
	
	public void Invoke_GetReward()
	{
	}
	
	public void GetReward(GameObject sender)
	{
		// The slot object's name is its reward index, parsed as an int. A claim needs enough stars
		// and R0 still active, so a slot that is already claimed does nothing.
		int rewardGroup = int.Parse( sender.name);
		if(rewardGroup >= _zoneRewardsDatas.Count)
			return;
		
		if(_starsCount < _zoneRewardsDatas[rewardGroup].Stars)
		{				
			return;
		}
		
		if(sender.transform.Find("R0") && sender.transform.Find("R0").gameObject.activeSelf)
		{							
			sender.transform.Find("Open").gameObject.SetActive(true);
			sender.transform.Find("R0").gameObject.SetActive(false);
			sender.transform.Find("R1").gameObject.SetActive(true);	
			
			Util.GetItem(Item_Type.Gem,0,_zoneRewardsDatas[rewardGroup].RewardGem ,true,HudType.None,true);
			
			//埋点－地图奖励
			CollectInfoManager.GetZoneRewardsSuccess(_zoneRewardsDatas[rewardGroup].Id.ToString());
			
			// The stored flag for this mode, zone and slot becomes 1, so RefreshMapReward later
			// shows the slot as claimed.
			Dictionary<int,Dictionary<int,Dictionary<int,int>>>  lastMapReward = GameRunningData.Load<Dictionary<int,Dictionary<int,Dictionary<int,int>>>>(Pref_Key.Zone_StarReward.ToString(),null);
		
			Dictionary<int,Dictionary<int, int>> lastMapRewardLevel = lastMapReward[(int)levelType];
			lastMapRewardLevel[currZoneID][rewardGroup] = 1;
			
			lastMapReward[(int)levelType] = lastMapRewardLevel;
			GameRunningData.Save(Pref_Key.Zone_StarReward.ToString(), lastMapReward);
		}
	}
}
