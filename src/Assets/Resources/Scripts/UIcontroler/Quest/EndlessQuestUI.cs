/*
 * Fills the endless-mode quest panel after the base setup: total fighting power, the current stage
 * and score, and which attribute child is shown in each of the two slots.
 */
using UnityEngine;

public class EndlessQuestUI : QuestUI 
{
	public UILabel mCeng;
	public UILabel mScore;
	public Transform Attribute1;
	public Transform Attribute2;
	
	public override void InitData(LevelData levelData)
	{
		base.InitData(levelData);
		m_curFighting.text = FightingControler.GetAllFighting().ToString();
		
		QuestObjective_EndLess _endLess = BattleScene.Instance.quest.objectives as QuestObjective_EndLess;
		mCeng.text = _endLess.currStage.ToString();
		mScore.text = _endLess.score.ToString();
		
		string _data = GameRunningData.LoadData(Pref_Key.EndlessAttributes.ToString(),string.Empty);
		if(string.IsNullOrEmpty(_data)) _data = "1,2";
        
		// The first two parsed values name the children to turn on, so the fallback "1,2" shows
		// child "1" in the first slot and child "2" in the second.
		int[] _index = Util.GetIntArrayFromString(_data,',');
		Attribute1.SetChildActive(_index[0].ToString());
		Attribute2.SetChildActive(_index[1].ToString());
	}
}
