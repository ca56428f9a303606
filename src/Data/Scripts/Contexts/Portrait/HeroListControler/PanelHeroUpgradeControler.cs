/*
 * Drives the hero level-up panel. InitUpGradeLevel_Hero stores the hero, looks up its current
 * upgrade record and the record it leads to, then calls RefreshParameter. RefreshParameter uses
 * those two records to write the current and next overall, the level text, the price and the
 * button state. While the panel is enabled it also re-runs on every REFRESH_GOLD_AND_GEM
 * broadcast, so the affordability tips follow the player's currency. OnUpgradeClick checks the
 * player-level cap and the funds, spends the cost, records the new level id, broadcasts the change
 * and re-runs InitUpGradeLevel_Hero so the panel moves on to the next step.
 */
using UnityEngine;

public class PanelHeroUpgradeControler : MonoBehaviour
{
    /// <summary>
    /// HeroLevel Upgrade
    /// </summary>
    public UILabel upLevel_currOverallText;
    public UILabel upLevel_nextOverallText;
    public UILabel upLevel_currLevel;
    public UILabel upLevel_nextLevel;
    public PriceIconNew upLevel_price;
    public GameObject upLevel_UpButton;
    public GameObject upLevel_UpButton2;

    HeroData heroData;
    HeroUpgrades _toHeroData; // 下一级别
    HeroUpgrades _heroUpgradeData; // 当前或下一级别消耗

    public void OnEnable()
    {
        // The listener is paired with ReleaseListener in OnDisable. RefreshParameter relies on
        // InitUpGradeLevel_Hero having stored heroData and both records first.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshParameter);
    }

    public void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshParameter);
    }
    #region Upgrade the Herolevel

    public void InitUpGradeLevel_Hero(HeroData _heroData)
    {
        heroData = _heroData;
        _heroUpgradeData = HeroControler.Instance.GetOwnMaxHeroOtherData(_heroData.Id, true);
        // A ToId above 0 means another level exists, so the display data of that target id is
        // fetched. Otherwise the hero is at the cap and the current record is reused, so the
        // next-level figures match the current ones.
        if (_heroUpgradeData.ToId > 0)
        {
            _toHeroData = HeroControler.Instance.GetOwnMaxHeroOtherData(_heroUpgradeData.ToId, false);
        }
        else
        {
            // after 70
            _toHeroData = HeroControler.Instance.GetOwnMaxHeroOtherData(_heroData.Id, true);
        }

        RefreshParameter();
    }

    /// <summary>
    /// 刷新界面上文本
    /// </summary>
    private void RefreshParameter()
    {
        // The star data for the highest star reached from FromId supplies DisplayOverall and
        // OverallFixedGrowth. Together with the target level and _toHeroData.DisplayOverall these
        // feed Util.ParameterFormula, whose result is truncated to int as the predicted next
        // overall.
        int topHeroStarID = Util.GetCurMaxStarID(false, _heroUpgradeData.FromId);

        HeroStarData topHeroStarData = DataManager.HeroStars.GetObject(topHeroStarID);
        upLevel_currOverallText.text = HeroControler.Instance.GetCurFinalOverall(heroData).ToString();
        upLevel_nextOverallText.text = ((int)Util.ParameterFormula(Util.GetLevel(_heroUpgradeData.ToId), _toHeroData.DisplayOverall, topHeroStarData.DisplayOverall, topHeroStarData.OverallFixedGrowth)).ToString();
        // Both level labels pass a fixed 70 as the second argument of GlobalText.LevelText.
        upLevel_currLevel.text = string.Format(GlobalText.LevelText, Util.GetLevel(_heroUpgradeData.FromId), 70);
        upLevel_nextLevel.text = string.Format(GlobalText.LevelText, Util.GetLevel(_heroUpgradeData.ToId), 70);

        if (_heroUpgradeData.ToId > 0)
        {
            upLevel_UpButton.SetActive(true);
            upLevel_UpButton2.SetActive(true);
            upLevel_price.gameObject.SetActive(true);
            upLevel_price.UpdatePrice(new PriceItem(_heroUpgradeData.Gold, _heroUpgradeData.Gems, 0));
            // The Tips label on the second button carries the shortfall text, and the Text label
            // on the first button carries the action wording. The first button's Prompt child
            // follows HeroControler.HeroLevelPrompt.
            UILabel enoughLabel = upLevel_UpButton2.transform.FindChild("Tips").GetComponent<UILabel>();
            UILabel enoughLabel2 = upLevel_UpButton.transform.FindChild("Text").GetComponent<UILabel>();
            upLevel_UpButton.transform.FindChild("Prompt").gameObject.SetActive(HeroControler.Instance.HeroLevelPrompt(heroData.Id));

            enoughLabel.color = GlobalText.UpgradeColor;
            if (Util.CanBuy(_heroUpgradeData.Gold, _heroUpgradeData.Gems))
            {
                enoughLabel.text = string.Empty;
                enoughLabel2.text = GlobalText.UpgradeLevel;
            }
            else
            {
                // If the cost has gold in it, the plain gold shortfall text is shown. Otherwise
                // the gem cost is mapped by Util.GetBuyDataByGem to an offer whose Price and Gem
                // fill the gem tip.
                if (_heroUpgradeData.Gold > 0)
                {
                    enoughLabel.text = GlobalText.Not_Enough_Golds;
                }
                else
                {
                    var temp = Util.GetBuyDataByGem(_heroUpgradeData.Gems);
                    enoughLabel.text = string.Format(GlobalText.Not_Enough_Gems, temp.Price, temp.Gem);
                }
                enoughLabel2.text = GlobalText.GouMaiShengji;
            }
        }
        else
        {
            // At the cap, the next-level columns repeat the current values, and the buttons and
            // price are hidden.
            upLevel_nextOverallText.text = HeroControler.Instance.GetCurFinalOverall(heroData).ToString();
            upLevel_nextLevel.text = string.Format(GlobalText.LevelText, Util.GetLevel(_heroUpgradeData.FromId), 70);
            upLevel_UpButton.SetActive(false);
            upLevel_UpButton2.SetActive(false);
            upLevel_price.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Called by name through Invoke one second after the level-limit tip, and opens the experience
    /// gift.
    /// </summary>
    void openGiftDealy()
    {
        GiftControler.Instance.ShowExpGift();
    }

   public void OnUpgradeClick()
    {
        if (null == _heroUpgradeData) return;

        // The target level may not exceed the stored player level, which defaults to 1. For
        // example, target level 12 with player level 10 shows the limit tip and schedules
        // openGiftDealy instead of upgrading.
        if (Util.GetLevel(_heroUpgradeData.ToId) > GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1))
        {
            ((HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin) as SimpleDialog).ShowTips(GlobalText.SimpleText_PlayLevelLimit);
            Invoke("openGiftDealy", 1.0f);
            return;
        }

        if (!Util.CanBuy(_heroUpgradeData.Gold, _heroUpgradeData.Gems))
        {
            // When funds fall short, the buy-gems dialog gets the cost plus RefreshParameter as
            // its callback, so the labels update after a purchase.
            DialogUIControl.ShowBuyGemsDialog(true, _heroUpgradeData.Gold, _heroUpgradeData.Gems, RefreshParameter);
            return;
        }
        // The cost is passed negated so that it is deducted.
        Util.GetGoldAndGem(-_heroUpgradeData.Gold, -_heroUpgradeData.Gems);

        CollectInfoManager.RoleUpgradeSuccess(new string[]{heroData.Name, Util.GetLevel(_heroUpgradeData.ToId).ToString()});
        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f);
        // Progress is keyed by the original id of FromId and stores the new ToId.
        GameRunningData.Instance.HerosUpgradesFlag[Util.GetOriginalID(_heroUpgradeData.FromId)] = _heroUpgradeData.ToId;
        GameRunningData.Instance.AchievementHeroUpgrades++;
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.HERO_UPGRADE.ToString(), _heroUpgradeData.ToId);
        // 任务系统统计【change the hero】
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());

        // Re-reading the records moves the panel to the following step, and then the hero list
        // redraws this hero's icon.
        InitUpGradeLevel_Hero(heroData);
        ((HudManager.Instance.GetHud(HudType.PanelHero).BaseWin) as PanelHeroSelControler).RefreshHeroIcon(heroData);
    }
    #endregion
}
