/*
 * Fills a level briefing panel from one LevelData. It picks a reward row from
 * DataManager.LevelRewads and shows its gold, experience and fragment loot, the earned stars, the
 * three score targets, the recommended and current fighting power and the highest active VIP tier.
 * For Type 2 levels it also locks or unlocks the panel by comparing OpenLevel with CurrLevel. For
 * levels whose TJL type is 1 it shows saved gold progress against the reward row's gold. Each
 * widget is checked for null before use, so prefabs that leave some widgets out can share this
 * script, and InitData is virtual so derived panels can extend it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestUI : MonoBehaviour
{
    //界面元素
    public UILabel m_GoldText;//把金币
    public UILabel experienceText;//经验值
    public UILabel m_Title;//标题
    public UILabel scoreTarget1;//目标1
    public UILabel scoreTarget2;//目标2
    public UILabel scoreTarget3;//目标3
    public Transform scoreStars;//三个目标
    public UILabel m_TJLTargetTip;
    public LootFragmentUI lootFragmentUI;
    public UILabel m_Fighting;//推荐战斗力
    public UILabel m_curFighting;//当前战斗力
    public Transform attributeRestraint;

    /// <summary>
    /// Set only for Boss objectives and cleared for every other objective type except Escape, which
    /// leaves it unchanged.
    /// </summary>
    private ZombieData bossZombieData;//boss

    public GameObject lockMask;
    public GameObject btn_Team;
    public GameObject btn_Battle;
    public UILabel lockMask_Tip;
    protected LevelData mLevelData;
    protected LevelRewardData mRewardData;
    public Transform vip;
    //周常黄金本
    public UISlider goldLevel_uiSlider;
    public UILabel goldLevel_curReward;
    public UILabel goldLevel_curReward1;
    public UILabel goldLevel_maxReward;
    public UILabel goldLevel_maxReward1;
    public UILabel goldLevel_maxReward2;
	
   
	
    /// <summary>
    /// Stores the level in mLevelData, where derived panels can read it after this call.
    /// </summary>
    public virtual void InitData(LevelData levelData)//刷新界面UI
    {
        mLevelData = levelData;
        // Type 2 levels take the first reward row with a matching LevelId. Other types take only
        // the matching row whose Score is 0.
        if (mLevelData.Type == 2)
        {
            mRewardData = null;
            foreach (LevelRewardData reward in DataManager.LevelRewads.Objects)
            {
                if (reward.LevelId == mLevelData.Id)
                {
                    mRewardData = reward;
                    break;
                }
            }
            bool unlock = true;
            bool teamState = true;
            // A prefab without a lock mask is always treated as unlocked.
            if (lockMask != null)
            {
                //加载锁定
                int currLevel = GameRunningData.Instance.CurrLevel;
                // A level is locked while its OpenLevel is above the player's current level. The
                // tip then names the ZoneId_Index of the level that opens it.
                if (levelData.OpenLevel > currLevel)
                {
                    lockMask.SetActive(true);
                    unlock = false;
                    teamState = false;
                    LevelData openLevlData = DataManager.Levels.GetObject(levelData.OpenLevel);
                    lockMask_Tip.text = string.Format(GlobalText.UnLockTips2, openLevlData.ZoneId_Index);
                }
                else
                {
                    unlock = true;
                    teamState = true;
                    lockMask.SetActive(false);
                }
            }
            else
            {
                unlock = true;
                teamState = true;
            }
            if (btn_Battle != null)
                btn_Battle.SetActive(unlock);
            if (btn_Team != null)
                btn_Team.SetActive(teamState);
        }
        else
        {

            mRewardData = null;
            foreach (LevelRewardData reward in DataManager.LevelRewads.Objects)
            {
                if (reward.LevelId == mLevelData.Id && reward.Score == 0)
                {
                    mRewardData = reward;
                    break;
                }
            }
        }
        // The gold and experience shown come from the row chosen above, so they follow the Score
        // filter for non-Type-2 levels.
        if (m_GoldText != null)
        {
            m_GoldText.text = mRewardData.Gold.ToString();
        }
        if (experienceText != null)
        {
            experienceText.text = mRewardData.Experience.ToString();
        }

        // Both branches take the first reward row with a matching LevelId, with no Score filter,
        // so a non-Type-2 level may show loot from a different row than its gold.
        LevelRewardData lootData = null;
        if (mLevelData.Type == 2)
        {
            lootData = null;
            foreach (LevelRewardData reward in DataManager.LevelRewads.Objects)
            {
                if (reward.LevelId == mLevelData.Id)
                {
                    lootData = reward;
                    break;
                }
            }
        }
        else
        {
            lootData = null;
            foreach (LevelRewardData reward in DataManager.LevelRewads.Objects)
            {
                if (reward.LevelId == mLevelData.Id)
                {
                    lootData = reward;
                    break;
                }
            }
        }
        if (lootFragmentUI != null)
            lootFragmentUI.Show(lootData.LootHeroFragment, lootData.LootHeroFragmentAmount, lootData.LootWeaponFragment, lootData.LootWeaponFragmentAmount, lootData.LootLotteryAmount, null);

        string defaultText = "{0}";
        GlobalText.QuestText.TryGetValue(mLevelData.QuestObjectiveType, out defaultText);
        string objtype = mLevelData.QuestObjectiveType;
        string objetive = mLevelData.QuestObjectiveTarget.ToString();
        // Keeps the text after the last comma of the target; for example, "3,10" gives "10".
        string[] strArray = objetive.Split(new char[] { ',' });
        objetive = strArray[strArray.Length - 1];
        if (objtype.Equals("Escape"))
        {
            objetive = mLevelData.QuestObjectiveParam.ToString();
        }
        else if (objtype.Equals("Boss"))
        {
            // The objective parameter is truncated to an int zombie id. If the lookup fails, the
            // generic word "Boss" is used.
            int zombieId0 = (int)mLevelData.QuestObjectiveParam;
            bossZombieData = DataManager.Zombies.GetObject(zombieId0);
            if (bossZombieData != null)
            {
                objetive = bossZombieData.Name;
            }
            else
            {
                objetive = "Boss";
            }
        }
        else
        {
            bossZombieData = null;
        }
        if (scoreStars != null)
        {
            bool[] gotStars = new bool[3];
            // A failed TryGetValue sets the out array to null, so a new array of three false flags
            // replaces it. The three children are named "0", "1" and "2", and each is shown when
            // its flag is set.
            if (!GameRunningData.Instance.LevelScore.TryGetValue(levelData.Id, out gotStars))
            {
                gotStars = new bool[3];
            }
            for (int k = 0; k < 3; k++)
            {
                scoreStars.FindChild(k + string.Empty).gameObject.SetActive(gotStars[k]);
            }
        }

        if (m_Title != null)
        {
            // Types 2 and 4 show the short street name; every other type shows the full name.
            if (mLevelData.Type == 2)
            {
                m_Title.text = mLevelData.StreetName;
            }
            else if (mLevelData.Type == 4)
            {
                m_Title.text = mLevelData.StreetName;
            }
            else
            {
                m_Title.text = mLevelData.FullStreetName;
            }
        }

        if (scoreTarget1 != null)
        {
            scoreTarget1.text = GlobalText.QuestScorePassLevel;
        }
        if (scoreTarget2 != null)
        {
            // Survive levels show ScoreLife as it is; other levels show it converted by
            // Util.ToPercentage.
            if (mLevelData.QuestObjectiveType.Equals("Survive"))
                scoreTarget2.text = string.Format(GlobalText.QuestScoreSurvive, mLevelData.ScoreLife);
            else
                scoreTarget2.text = string.Format(GlobalText.QuestScoreLife, Util.ToPercentage(mLevelData.ScoreLife));
        }
        if (scoreTarget3 != null)
        {
            // ScoreCombo fills the escape text on Escape levels and the time text on all others.
            if (mLevelData.QuestObjectiveType.Equals("Escape"))
                scoreTarget3.text = string.Format(GlobalText.QuestScoreEscape, mLevelData.ScoreCombo);
            else
                scoreTarget3.text = string.Format(GlobalText.QuestScoreTime, mLevelData.ScoreCombo);
        }

        if (attributeRestraint != null)
        {
            attributeRestraint.SetChildActive(mLevelData.RecommendAttribute.ToString());
        }

        if (m_Fighting != null)
        {
            m_Fighting.text = mLevelData.RecommendedFighting.ToString();
        }
        //推荐战斗力匹配
        if (m_curFighting != null)
        {
            // Relative gap between current and recommended power. Multiplying by 1f makes the
            // division use floats. With a recommendation of 1000, a current power of 850 gives
            // -0.15, which is hard, and 1400 gives 0.4, which is easy. Anything from -0.1 to 0.3
            // inclusive counts as even.
            float 比较差值 = (FightingControler.GetAllFighting() - levelData.RecommendedFighting) * 1f / levelData.RecommendedFighting;
            string fightinger = string.Empty;

            if (比较差值 < -0.1f)
            {
                fightinger = GlobalText.QuestFightingHard;
            }
            else if (比较差值 > 0.3f)
            {
                fightinger = GlobalText.QuestFightingEasy;
            }
            else
            {
                fightinger = GlobalText.QuestFightingSimple;
            }

            m_curFighting.text = string.Format(fightinger, FightingControler.GetAllFighting().ToString());
        }


        //vip
        if (vip != null)
        {
            // Checks tiers from VIP4 down, and the first tier with time left wins. With VIP2 and
            // VIP4 both active the index is 4, and with none active it is 0.
            int lvOne = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP1);
            int lvTwo = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP2);
            int lvTre = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP3);
            int lvFor = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP4);
            int index = 0;
            if (lvFor > 0)
            {
                index = 4;
            }
            else if (lvTre > 0)
            {
                index = 3;
            }
            else if (lvTwo > 0)
            {
                index = 2;
            }
            else if (lvOne > 0)
            {
                index = 1;
            }
            vip.SetChildActive(index.ToString());
        }

        if (Util.GetTJLType(mLevelData.Id) == 1)
        {
            // Saved map from level id to the gold collected so far. A missing map or missing entry
            // counts as 0.
            Dictionary<int, int> record = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.GoldLevel_Record.ToString(), null);
            if (record == null)
            {
                record = new Dictionary<int, int>();
            }
            int cur = 0;
            if (record.TryGetValue(levelData.Id, out cur))
            {

            }
            else
            {
                cur = 0;
            }

            if (goldLevel_curReward != null)
                goldLevel_curReward.text = cur.ToString();
            if (goldLevel_curReward1 != null)
                goldLevel_curReward1.text = cur.ToString();
            if (goldLevel_maxReward != null)
                goldLevel_maxReward.text = mRewardData.Gold.ToString();
            if (goldLevel_maxReward1 != null)
                goldLevel_maxReward1.text = mRewardData.Gold.ToString();
            if (goldLevel_maxReward2 != null)
                goldLevel_maxReward2.text = mRewardData.Gold.ToString();
            if (goldLevel_uiSlider != null)
            {
                // Fill is the collected share of the row's gold; for example, 300 of 1200 gives
                // 0.25.
                goldLevel_uiSlider.value = cur * 1f / mRewardData.Gold;
            }
        }
    }

}
