/*
 * Lose panel that shows a recommendation entry for hero 2 and for the gold weapon skin while each
 * is not owned, and logs the failed level. Its gift buttons pass Recommend as the gift's callback,
 * so the entries are checked again after a gift is shown.
 */
using UnityEngine;

public class BattleStatsPanelLose : MonoBehaviour {

    public Transform recommend1;
    public Transform recommend2;
    public GameObject tipText;

    private LevelData mLevelData;

    public void Show()
    {
        mLevelData = BattleScene.Instance.levelData;
        Recommend();

        CollectInfoManager.LevelFailed(new string[1] { mLevelData.Id.ToString() });
    }

    void Recommend()
    {
        recommend1.gameObject.SetActive(!Util.IsHaveHero(2));
        recommend2.gameObject.SetActive(!GameRunningData.Instance.GoldWeaponSkinIsBuy);
    }

    public void ReturnLevel()
    {
        (HudManager.Instance.OpenHud(HudType.PanelLoading).BaseWin as Loading).ApplicationLoadLevel(SceneName.Level);
    }

    public void PanelDownFinish()
    {

    }

    /// <summary>
    /// With no score icons to animate, this goes straight to the controller's continue prompt.
    /// </summary>
    public void PanelScoreIconsDown()
    {
        (HudManager.Instance.GetOpenHud(HudType.PanelBattleStats).BaseWin as BattleStatsPanelController).ShowTouch();
    }

    public void GiftWeaponShow()
    {
        var giftData = DataManager.GiftDatas.GetObject(29);

        (HudManager.Instance.OpenHud(HudType.GiftWeapon).BaseWin as Gift).Show(giftData, Recommend);
    }

    public void GiftRoleShow()
    {
        var giftData = DataManager.GiftDatas.GetObject(11);

        (HudManager.Instance.OpenHud(HudType.GiftJueSe).BaseWin as Gift).Show(giftData, Recommend);
    }


    void GiftShowEnd()
    {
        ReturnLevel();
    }
}
