/*
 * Drives automated test fights from the MockFightDatas table. Each row sets the level, hero,
 * partner and their weapons, and is played as many times as its Times field says before the next
 * row loads; when no row is left, the main menu opens. Each finished quest triggers ReloadLevel,
 * which appends one result line to a CSV file before loading the next fight. Update keeps the game
 * time scale at the current row's value.
 */
using UnityEngine;

public class MockFights : MonoBehaviour
{
	//---------- 单实例 -------------
	private static MockFights m_pIns = null;
	/// <summary>
	/// Returns null until Awake has run; this property never creates an instance.
	/// </summary>
	public static MockFights Instance {
		get {
			return m_pIns;
		}
	}

	void Awake()
	{
	    // 看是否重复
		if (m_pIns != null)
		{
			// 重复,撤销
			
			if (m_pIns != this)
			{
				Destroy(gameObject);
			}
			return;	
		}
		
		// 初始化这个组件
		m_pIns = this; //Awake实始化单件
		DontDestroyOnLoad(this); //切换场景时不被销毁
	}
	//--------------------------------

	public int currCsvId;

	public int oneLevelTimesLeft;

	public int heroDieTime = 0;

	private MockFightData mMockFightData;

	// Use this for initialization
	void Start ()
	{
		currCsvId = 0;

		oneLevelTimesLeft = 0;

		LoadLevel();
	}

	/// <summary>
	/// 每次注册进来的东西
	/// </summary>
	void OnEnable ()
	{
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.QUEST_FINISH.ToString(), ReloadLevel);

	}

	/// <summary>
	/// 当失效的时候调用它来注销global对象的事件
	/// </summary>
	void OnDisable ()
	{
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.QUEST_FINISH.ToString(), ReloadLevel);
	
	}

	// Update is called once per frame
	void Update ()
	{
		if(mMockFightData == null)
		{
			TimeManager.SetTimeScale(1);
			return;
		}

		if(Mathf.Approximately(TimeManager.GetTimeScale(), mMockFightData.TimeScale))
			return;

		TimeManager.SetTimeScale(mMockFightData.TimeScale);
	}

	private void ReloadLevel()
	{
		SaveData();
		LoadLevel();
	}
	
	/// <summary>
	/// Counts down repeats. Start sets the counter to 0, so the first call drops it to -1 and loads
	/// row 1. With Times = 3, the row loads with 3 left; the next two finishes reload at 2 and 1,
	/// and the third finish reaches 0 and moves on to row 2.
	/// </summary>
	private void LoadLevel(bool first = false)
	{
		oneLevelTimesLeft--;
		heroDieTime = 0;

		if(oneLevelTimesLeft > 0)
		{
			Loading loading = HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading;
			
			loading.ApplicationLoadLevel(SceneName.Battle);

			return;
		}

		
		currCsvId++;
		mMockFightData = DataManager.MockFightDatas.GetObject(currCsvId);
		
		// Past the last row the table returns null, and mMockFightData stays null, which makes
		// Update reset the time scale to 1.
		if(null == mMockFightData)
		{
			Loading loading = HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading;
			
			loading.ApplicationLoadLevel(SceneName.MainMenu);

			return;
		}
		
		oneLevelTimesLeft = mMockFightData.Times;
		
		GameRunningData.Instance.LevelId = mMockFightData.LevelID;
		
		GameRunningData.Instance.BattleHero.HeroId = mMockFightData.HeroID;
		// The hero gets three weapon slots with the last one empty, and the partner gets one
		// weapon plus two empty slots. Clearing the partner list first leaves exactly one partner.
		GameRunningData.Instance.BattleHero.Weapons = new BattleWeapon[]{new BattleWeapon(){WeaponId = mMockFightData.HeroWeapon1},
																		new BattleWeapon(){WeaponId = mMockFightData.HeroWeapon2},
																		null};
																		
		GameRunningData.Instance.BattleAllPartners.Clear();
		GameRunningData.Instance.BattleAllPartners.Add(new BattleHeroData(){HeroId = mMockFightData.PartnerID,
																			Weapons = new BattleWeapon[]{new BattleWeapon(){WeaponId = mMockFightData.PartnerWeapon1},
																										null,null}});
		
		
		Loading loadingg = HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading;
		
		loadingg.ApplicationLoadLevel(SceneName.Battle);
	}

	public void	SaveData()
	{
		//id,hero life,hero die time,partner life
		Debug.Log("LevelTime:" + oneLevelTimesLeft);
		Debug.Log("HeroLife:" + BattleScene.Instance.GetHero().life);
		Debug.Log("PlayTime:" + BattleScene.Instance.PlayTime);

		// The path is relative to Application.dataPath, three folders up. The whole file is read,
		// one row is added, and the result is written back. Partner lives are joined inside a
		// single comma field, each followed by a semicolon.
		var path = "/../../../Design/MockFights.csv";
		var csv = MemoryTools.ReadFile(Application.dataPath + path);
		if(string.IsNullOrEmpty(csv))
		{
			csv = "LevelID,HeroLife,HeroDieTime,PartnerLife,PlayTime\n";
		}

		var partnerLives = string.Empty;
		foreach(var character in BattleScene.Instance.partner)
		{
			partnerLives += character.life + ";";
		}

		csv += mMockFightData.LevelID + "," 
					+ BattleScene.Instance.GetHero().life + ","
					+ heroDieTime + ","
					+ partnerLives + ","
					+ BattleScene.Instance.PlayTime + "\n";

		MemoryTools.WriteFile(Application.dataPath + path, csv, true);
	}
}
