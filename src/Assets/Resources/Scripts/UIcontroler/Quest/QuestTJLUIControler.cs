/*
 * Shows the quest panel for one TJL level, with three difficulty tabs. InitData stores the level
 * id, shows the remaining attempts for its type and selects a tab. Each tab click rebuilds the
 * level id from the id's hundreds block plus the tab number, then fills either the gold or the
 * normal quest view. Accepting the task starts the battle only while attempts for that TJL type
 * remain.
 */
using UnityEngine;

public class QuestTJLUIControler : BaseWin 
{
	private LevelData m_LevelData;
	private int m_LevelID;
	public QuestUI normalQuestUI;
	public QuestUI goldQuestUI;
	public MainButton[] mbs;
	private int type;
	
	public UILabel TJLCount;
	
	public void InitData(int levelID,int _Degree=-1)
	{
		gameObject.SetActive (true);
		m_LevelID = levelID;
		
		// Takes the hundreds digit: an id of 12345 gives 345, then 3.
		type=(m_LevelID%1000)/100;
		
		// The default -1 clamps to 1, so the first tab is chosen.
		_Degree=Mathf.Clamp(_Degree,1,3);
		mbs[2].gameObject.SetActive(true);
		mbs[1].gameObject.SetActive(true);
		mbs[0].gameObject.SetActive(true);
		
		if(TJLCount!=null)
		{
			TJLCount.text=GameRunningData.GetTJLTypeCount(type).ToString() ;
		}
		
		OpenNotByClick(_Degree);

        AudioManager.PlaySound(AudioManager.CloseDoorFilePath,0.1f,1);
	}
	
	public override void AddListener()
	{
		base.AddListener();
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TJ_SIZE.ToString(),RefreshTJLSize);
		
		MainButton.OnGroupButtonClick += OnButtonClick;
	}
	
	public override void RemoveListener()
	{
		base.RemoveListener();
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TJ_SIZE.ToString(),RefreshTJLSize);
		MainButton.OnGroupButtonClick -= OnButtonClick;
	}
	
	public void OnButtonClick(int Group,int which)
	{
		if (Group != (int)Main_Button_Group.GameMode) return ;
		
		int level=0;
		switch(which)
		{
		case 1:
			// Keeps the id's hundreds block and sets the last two digits to the tab number: 12345
			// with tab 2 gives 12302. Any other tab value leaves level at 0.
			level=(m_LevelID/100)*100+1;
			break;
		case 2:
			level=(m_LevelID/100)*100+2;
			break;
		case 3:
			level=(m_LevelID/100)*100+3;
			break;
		}
		m_LevelData = DataManager.Levels.GetObject(level);
		
		// TJL type 1 uses the gold quest view, and every other type uses the normal one.
		if(Util.GetTJLType(m_LevelData.Id)==1)
		{
			normalQuestUI.gameObject.SetActive(false);
			goldQuestUI.gameObject.SetActive(true);
			goldQuestUI.InitData(m_LevelData);
		}
		else
		{
			normalQuestUI.gameObject.SetActive(true);
			goldQuestUI.gameObject.SetActive(false);
			normalQuestUI.InitData(m_LevelData);
		}
	}
	
	void OpenNotByClick(int flag)
	{
		foreach(MainButton mainButton in mbs)
		{
			if(mainButton.Group == (int)Main_Button_Group.GameMode&&mainButton.ButtonID==flag )
			{
				// The matching tab's active flags are reset before OnClick is called on it, and
				// the loop stops at the first match.
				mainButton.startsActive = true;
				mainButton.mIsActive = false;
				mainButton.OnClick();
				break;
			}
		}
	}
	
	public void Invoke_OpenTeam()
	{
		CloseOwn();
		HudManager.Instance.OpenHud(HudType.PanelTeam,true,HudType.PanelTJL);
	}
	
	public void Invoke_AcceptTask()
	{
		EnterBattle();
	}
	
	private void EnterBattle()
	{
		int tjlType=Util.GetTJLType(m_LevelData.Id);
        // With no attempts left for this type, a tip is shown and nothing else happens. Otherwise
        // the refresh message is broadcast, the level id is set and the battle scene loads.
        if(GameRunningData.GetTJLTypeCount(tjlType) <= 0)
		{
			(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.NotEnoughTimes);
			return;
		}
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_TJ_SIZE.ToString());
		
		GameRunningData.Instance.LevelId = m_LevelData.Id;
		
		//埋点－关卡开始
		CollectInfoManager.LevelStart( GameRunningData.Instance.LevelId.ToString());
        GameRunningData.Instance.LastResult = true;
		(HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Battle);
	}
	
	private void RefreshTJLSize()
	{
	}
}
