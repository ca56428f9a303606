/*
 * Draws one achievement or daily task and pays its reward once. Init fills the labels and shows
 * the receive button when Progress is -100. OnReceiveClick records the ID in the daily or the
 * achievement list, grants the gold and gems, reports the event, and asks the medal panel to
 * refresh.
 */
using UnityEngine;

/// <summary>
/// 勋章界面的一条成就或每日任务：进度（Progress 为 -100 表示已完成）、奖励、领取按钮
/// </summary>
public class AchievementItem : MonoBehaviour
{
    public UILabel nameText;
    public UILabel explainText;
    public UILabel progressText;
    public UILabel rewardText;
    public GameObject receiveButton;

    AchievementData mData;
    bool mIsDaily;
    MedalUIControler mMedal;

    public void Init(AchievementData _data, bool _isDaily, MedalUIControler _medal)
    {
        mData = _data;
        mIsDaily = _isDaily;
        mMedal = _medal;
        bool finished = _data.Progress == -100;
        nameText.text = _data.Name;
        explainText.text = _data.Explain;
        // When finished, Target stands in for the -100 marker, so the progress shows the target
        // over the target.
        progressText.text = string.Format(GlobalText.LevelText, finished ? _data.Target : _data.Progress, _data.Target);
        rewardText.text = _data.RewardGold + "金币 " + _data.RewardGems + "钻石";
        receiveButton.SetActive(finished);
    }

    // 领取按钮：完成的成就/每日任务只领一次
    public void OnReceiveClick()
    {
        // The daily and achievement received lists are kept apart, so the same ID can appear in
        // both.
        System.Collections.Generic.List<int> received = mIsDaily ? GameRunningData.Instance.ReceivedDaily : GameRunningData.Instance.ReceivedAchievement;
        // An unfinished task or an ID already received does nothing, which stops the reward being
        // paid twice.
        if (mData.Progress != -100 || received.Contains(mData.Id))
            return;
        received.Add(mData.Id);
        Util.GetGoldAndGem(mData.RewardGold, mData.RewardGems);
        if (mIsDaily)
            CollectInfoManager.DailySuccess(mData.Id.ToString());
        else
            CollectInfoManager.AchievementSuccess(mData.Id.ToString());
        AudioManager.PlaySound(AudioManager.GainGemsFilePath);
        mMedal.Refresh();
    }
}
