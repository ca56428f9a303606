/*
 * Builds the endless-mode floor selectors and tracks which one is selected. The selected floor is
 * held in the static currSelectCeng. Clicking a selector sets that value and broadcasts
 * ENDLESS_SELECT_CENG. Every enabled selector then re-checks its own highlight. InitData creates
 * one selector for every tenth floor, counting down from the saved endless level.
 */
using UnityEngine;

public class EndlessCengSelect:MonoBehaviour
{
	public bool isSelect;
	public int mCeng;
	public GameObject selectShow;
	public UILabel cengUILable;

	public void Init(int ceng)
	{
		mCeng = ceng;
		cengUILable.text = mCeng.ToString();
		isSelect = false;
		selectShow.SetActive(isSelect);
		RefreshUI();
	}

	private void OnEnable()
	{
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ENDLESS_SELECT_CENG.ToString(), RefreshUI);
	}

	private void OnDisable()
	{
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ENDLESS_SELECT_CENG.ToString(), RefreshUI);
	}

	private void RefreshUI()
	{
		// Nothing changes when the highlight already matches the shared selection, so the
		// broadcast costs little for unaffected selectors.
		if(isSelect == (EndlessQuestUIControler.currSelectCeng == mCeng))
		{
			return;
		}
		isSelect = (EndlessQuestUIControler.currSelectCeng == mCeng);
		selectShow.SetActive(isSelect);
	}

	private void OnClick()
	{
		AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f,1f);
		EndlessQuestUIControler.currSelectCeng = mCeng;
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ENDLESS_SELECT_CENG.ToString());
	}

}

public class EndlessQuestUIControler : QuestUIControler
{
	public Transform cengRoot;
	public static int currSelectCeng = 1;

	public override void InitData (LevelData levelData)
	{
		base.InitData (levelData);
		cengRoot.DestroyAllChild();
		int curLevel = GameRunningData.LoadData(Pref_Key.EndlessLevel.ToString(),0);
		
		// Integer division truncates toward zero. Level 27 gives 22/10*10+1 = 21, so the floors
		// are 21, 11 and 1. Levels 0 to 14 give 1, and level 15 gives 11.
		int tempCeng = (curLevel - 5) / 10 * 10 + 1;
		// This is set before any Init call, so the highest floor starts highlighted.
		currSelectCeng = tempCeng;
		while(tempCeng > 0)
		{
			var ceng = PoolManager.Instance.BorrowResource(PoolManager.CengSelectFilePath).transform;
			
			cengRoot.AttachChild(ceng);
			
			// The highest floor sits at y=54 and each lower floor sits 44 below it. With a top
			// floor of 21, floor 21 is at 54, floor 11 at 10 and floor 1 at -34.
			ceng.localPosition = new Vector3(0,tempCeng / 10 * 44 - currSelectCeng / 10 * 44 + 54,0);
			var cengController = ceng.GetComponent<EndlessCengSelect>();
			cengController.Init(tempCeng);
			tempCeng -= 10;
		}
	}
}
