/*
 * Builds the map page for TJL-type levels. Each tab of the mainButs group picks a zone, and
 * InitLevelData fills StreetRoot with one pooled marker for each distinct TJL type in that zone,
 * then refreshes the title and background. OnEnable subscribes to the group click event before
 * clicking the first tab, so that click reaches OnButtonClick, which ignores repeats of the tab
 * already shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapTJLUIControler:BaseWin 
{
	public int currZoneID=0;
	public Transform BG;
	public Transform StreetRoot;
	private int MaxZone = 0;
	private int TJLMaxZone = 0;

	public UILabel titleText;
	public MainButton[] mainButs;
	
	private List<int> tjlLevelsID=new List<int>();
	private List<int> curLevelsID = new List<int>();
	private int mLastSwitch = -1;
	public override void OnEnable()
	{
		base.OnEnable ();
		MainButton.OnGroupButtonClick += OnButtonClick;
		GameUIControler.SetTitle (string.Empty);
		// Reset to -1 so the forced click below is not dropped as a repeat of the tab shown last
		// time.
		mLastSwitch = -1;
		currZoneID = 1;

		mainButs [0].OnClick ();
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		
		MainButton.OnGroupButtonClick -= OnButtonClick;
	}
	
	public override void Init ()
    {
        base.Init ();
		currZoneID = 1;
		TJLMaxZone = 0;
		List<LevelData> list = new List<LevelData>();
		foreach(LevelData obj in DataManager.Levels.Objects)
		{
			if(obj.Type == (int)Level_Type.TJL)
			{
				list.Add(obj);
			}
		}
		
		// TJLMaxZone ends as the highest zone holding a TJL level whose OpenLevel does not exceed
		// the current level, or 0 if no level qualifies.
		int CurrId = GameRunningData.Instance.CurrLevel;
		foreach(LevelData _levelData in list)
		{
			if(_levelData.OpenLevel>CurrId)
			{
				continue;
			}
			
			if(TJLMaxZone<_levelData.ZoneId)
			{
				TJLMaxZone=_levelData.ZoneId;
			}
		}
		
    }
	
	public void InitLevelData(int ZoneId=-1)
	{
		currZoneID=ZoneId;
		List<LevelData> list = new List<LevelData>();
		curLevelsID.Clear();
		foreach(LevelData obj in DataManager.Levels.Objects)
		{
			if(obj.Type == (int)Level_Type.TJL&&obj.ZoneId==ZoneId)
			{
				list.Add(obj);
				curLevelsID.Add(obj.Id);
			}
		}
		
		StreetRoot.DestroyAllChild();
		
		RefreshZoneName();
		
		string path = null;
		path = PoolManager.TJL_TargetEffectFilePath;
		tjlLevelsID.Clear();
		// Only the first level of each TJL type gets a marker. It is placed at that level's street
		// coordinates and named Id/100, so an Id of 1205 gives the name 12.
		foreach(LevelData _levelData in list)
		{
			int tjlType=Util.GetTJLType(_levelData.Id);
			if(tjlLevelsID.Contains(tjlType))
				continue;
			tjlLevelsID.Add(tjlType);
			Transform item = PoolManager.Instance.BorrowResource(path).transform;
			item.name=(_levelData.Id/100).ToString();
			StreetRoot.AttachChild(item,true);
			item.localPosition = new Vector3(_levelData.StreetLocX,_levelData.StreetLocY);
			item.GetComponent<StreetItem_TJL>().Init(tjlType);
		}
	}
	
	public void RefreshZoneName()
	{
		// The default -1 passed to InitLevelData means no zone, and the title and background are
		// then left as they are.
		if(currZoneID==-1)
		{
			return;
		}
		
		LevelData levelData = null;
		foreach(LevelData obj in DataManager.Levels.Objects)
		{
			if(obj.ZoneId == currZoneID && obj.Type == (int)Level_Type.TJL)
			{
				levelData = obj;
				break;
			}
		}
		
		string spritePath = string.Empty;
		titleText.text = levelData.ZoneName;
		// The background prefab path is fixed, yet the background is destroyed and borrowed again
		// on every zone change.
		spritePath="Prefab/Scene/Map/TJLBG";
		BG.DestroyAllChild();
		Transform tmpTransform = PoolManager.Instance.BorrowResource(spritePath).transform;
		BG.AttachChild(tmpTransform);
		tmpTransform.localPosition = Vector3.zero;
	}
	
	public void ShowTJLGuiZe()
	{
		(HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl).ShowGuiZe("TJL");
	}

	public void OnButtonClick(int Group,int which)
	{
		if (Group != (int)MainButton.MainButton_Type.MapTJLUIControler) return;
		if(mLastSwitch == which)	return;
		
		mLastSwitch = which;

		InitLevelData (which);
	}
}
