/*
 * Borrows a floor-banner object from the pool, parents it beside the UI camera, and plays its
 * animation unless it is loading a street. LoadingStreet fills the floor and level labels from the
 * endless quest, and CengFinish destroys the object.
 */
using UnityEngine;

public class Ceng : MonoBehaviour {

    float timeBefore;
    public UILabel cengShu;
    public UILabel levelName;
    public bool loadingStreet = false;
    public void CengStart()
    {
        if(!loadingStreet)
            GetComponent<Animator>().Play("LouCengShu1");
    }

    public void LoadingStreet()
    {
        // The FinalBoss change-level message is broadcast only in street-loading mode.
        if(loadingStreet)
            Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ENDLESS_MSG_CHANGELEVEL.ToString(), (int)LevelManager.Type.FinalBoss);

        cengShu.text = (BattleScene.Instance.quest.objectives as QuestObjective_EndLess).currStage.ToString();
        levelName.text = DataManager.EndlessLevels.GetObject(
            (BattleScene.Instance.quest.objectives_stage as QuestObjective_StageForEndless).baselevel).BaseLevelName;
    }

    public void CengFinish()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public static void ShowCeng(bool loadingStreet=true)
    {
        GameObject ceng =
            PoolManager.Instance.BorrowResource(PoolManager.DianTiCengFilePath);
        ceng.transform.parent = BattleUIController.Instance.uiCamera.transform.parent;
        ceng.transform.localPosition = Vector3.zero;
        ceng.transform.localScale = Vector3.one;
        // This is set before CengStart, which reads it, and the default of true skips the
        // animation.
        ceng.GetComponent<Ceng>().loadingStreet = loadingStreet;
        ceng.GetComponent<Ceng>().CengStart();
    }
}
