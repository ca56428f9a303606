/*
 * Shows a hero's star upgrade panel. InitUpGradeStar_Hero stores the hero and looks up the upgrade
 * row for its current star, or null at max star. RefreshParameter then draws the current and next
 * stars, the overall values and the fragment count. RefreshParameter also runs on every
 * REFRESH_GOLD_AND_GEM broadcast while the panel is enabled, so InitUpGradeStar_Hero must have set
 * _heroData first. OnUpgradeClick either opens the get-hero panel when fragments are short, or
 * spends them, records the new star, broadcasts updates and redraws.
 */
using UnityEngine;
using Broadcast;

public class PanelHeroStarControler : MonoBehaviour
{
	public UILabel upStar_fragmentCount;
	public Transform upStar_currStar;
	public Transform upStar_starBg;
	public Transform upStar_nextStar;
	public Transform upStar_nextStarBg;
	public UILabel upStar_overallText;
    public UILabel upStar_nextOverall;
    public GameObject upStar_UpButton;

    HeroData _heroData;

    /// <summary>
    /// Null means the hero is at max star. This gates both the upgrade button and OnUpgradeClick.
    /// </summary>
    HeroStarUprades _heroStarUpgradData;

    public void OnEnable()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshParameter);
    }

    public void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshParameter);
    }

	public void InitUpGradeStar_Hero (HeroData _heroData) 
	{
        this._heroData = _heroData;

        var currStarId = Util.GetCurMaxStarID(false, _heroData.Id);
        
        // Compares the star level of the current star id against the hero's max star count.
        if (Util.GetLevel(currStarId) >= Util.GetMaxStar( false, _heroData.Id))
        {
            _heroStarUpgradData = null;
        }
        else
        {
            _heroStarUpgradData = DataManager.HeroStarUpgrades.GetObject(currStarId);
        }
        RefreshParameter();
	}

    void RefreshParameter()
    {
		var currStarId = Util.GetCurMaxStarID(false, _heroData.Id);
		// The converted id drives the star icons. The next-star display uses this id plus one.
		currStarId = Util.GetWeaponHeroLevelID(currStarId);
        var overall = HeroControler.Instance.GetCurFinalOverall(_heroData);
        upStar_currStar.SetChildActiveForStar(currStarId);
        upStar_starBg.SetChildActiveForStar(Util.GetMaxStar(false, _heroData.Id));
		upStar_nextStarBg.SetChildActiveForStar(Util.GetMaxStar(false, _heroData.Id));
        upStar_overallText.text = overall.ToString();

        if (_heroStarUpgradData != null)
        {
            upStar_UpButton.SetActive(true);

            upStar_fragmentCount.transform.parent.gameObject.SetActive(true);

            // The fragment count turns green when the owned fragments cover the requirement and
            // red otherwise. It is shown as owned against required.
            if (FragmentUtils.GetHeroFragment(_heroData.Id) >= _heroStarUpgradData.Fragment)
            {
                upStar_fragmentCount.color = Color.green;
            }
            else
            {
                upStar_fragmentCount.color = Color.red;
            }
            upStar_fragmentCount.text = string.Format(GlobalText.LevelText,
                                                      FragmentUtils.GetHeroFragment(_heroData.Id),
                                                      _heroStarUpgradData.Fragment);
            var starPrompt = upStar_UpButton.transform.FindChild("Prompt").gameObject;
            var curPrompt = HeroControler.Instance.HeroStarPrompt(_heroData.Id);
            starPrompt.SetActive(curPrompt);

            var nextStarData = DataManager.HeroStars.GetObject(_heroStarUpgradData.ToId);
            var otherData = HeroControler.Instance.GetOwnMaxHeroOtherData(_heroData.Id);
            int level = Util.GetLevel(Util.GetCurrMaxID(false, _heroData.Id));
            // Estimates the overall after upgrading by keeping the hero's current level but using
            // the next star's DisplayOverall and OverallFixedGrowth.
            int temp = (int)Util.ParameterFormula(level,
                                       otherData.DisplayOverall,
            nextStarData.DisplayOverall, nextStarData.OverallFixedGrowth, false);

            upStar_nextOverall.text = temp.ToString();

			upStar_nextStar.SetChildActiveForStar(currStarId + 1);
        }
        else
        {
            // At max star the button and fragment row are hidden, and the "next" fields repeat the
            // current overall and star.
            upStar_UpButton.SetActive(false);
            upStar_fragmentCount.transform.parent.gameObject.SetActive(false);
            upStar_nextOverall.text = overall.ToString();
			upStar_nextStar.SetChildActiveForStar(currStarId);

        }

    }

	public void OnUpgradeClick()
	{
        if (_heroStarUpgradData == null)
            return;

        if (FragmentUtils.GetHeroFragment(_heroStarUpgradData.FromId) < _heroStarUpgradData.Fragment)
        {
            (HudManager.Instance.OpenHud(HudType.PanelGetHero, false, HudType.None, true).BaseWin as PanelGetHeroControler).InitUI(_heroData);
        }
        else
        {
			// Passing the negative requirement spends exactly Fragment fragments.
			FragmentUtils.AddFragment(Fragment_Type.Hero, FragmentUtils.GetFragmentIDByHeroMechID(_heroData.Id), -_heroStarUpgradData.Fragment, false, true);//消耗碎片

            AudioManager.PlaySound(AudioManager.StarUpFilePath, 0.1f);
            CollectInfoManager.RoleStarSuccess(new string[] { _heroData.Name,Util.GetLevel(_heroStarUpgradData.ToId).ToString()});
			// Stores the new star id under the hero's original ID before the broadcasts and the
			// redraw, so listeners and InitUpGradeStar_Hero read the upgraded star.
			GameRunningData.Instance.HerosStarsFlag[Util.GetOriginalID(_heroData.Id)] = _heroStarUpgradData.ToId;
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
            BroadcastMsg.Instance.Broadcast(MSG_HUD.HERO_UPGRADE.ToString(), _heroData.Id);
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());

            // Re-running init fetches the next upgrade row, or null if the new star is the max,
            // then redraws this panel.
            InitUpGradeStar_Hero(_heroData);
            (HudManager.Instance.GetHud(HudType.PanelHero).BaseWin as PanelHeroSelControler).RefreshHeroIcon(_heroData);

            (HudManager.Instance.OpenHud(HudType.PanelDialog,false, HudType.None, true).BaseWin as DialogUIControl).ShowHeroStarSuccess(_heroData.Id);
		}
	}
}
