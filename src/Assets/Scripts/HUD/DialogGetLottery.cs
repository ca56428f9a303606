/*
 * OK handler that opens a quest panel before the normal close. It collects normal-type levels
 * whose rewards include lottery loot, picks one relative to the player's current level, and opens
 * the quest panel for that level.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogGetLottery : DialogBean {
    public DialogGetLottery () {
    }

    public override void OnOkClick() {
        List<LevelRewardData> lotteryLevels = new List<LevelRewardData>();
        foreach(LevelRewardData levelRewardData in DataManager.LevelRewads.Objects) {
            LevelData levelData = DataManager.Levels.GetObject(levelRewardData.LevelId);
            if(levelData.Type != (int)Level_Type.Level_normal) {
                continue;
            }
            // Only levels that award at least one lottery are kept, in the order DataManager lists
            // them.
            if (levelRewardData.LootLotteryAmount > 0) {
                lotteryLevels.Add(levelRewardData);
            }
        }
        if (lotteryLevels != null && lotteryLevels.Count > 0) {
            int levelId = lotteryLevels[0].LevelId;
            // Keeps the last entry in list order whose id is not above CurrLevel. For ids 3, 8, 15
            // and CurrLevel 10 the result is 8; with CurrLevel 1 the first entry, 3, is kept.
            for (int i = 0; i<lotteryLevels.Count ;i++) {
                if(lotteryLevels[i].LevelId <= GameRunningData.Instance.CurrLevel)
                    levelId = lotteryLevels[i].LevelId;
            }
            LevelData levelData = DataManager.Levels.GetObject(levelId);
            HudBase hudPanelQuest = HudManager.Instance.OpenHud(HudType.PanelQuest);
            ((QuestUIControler)hudPanelQuest.BaseWin).InitData (levelData);
        }

        // The base close runs last, after the quest panel has been opened.
        base.OnOkClick ();
    }
}
