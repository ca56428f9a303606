/*
 * Fills a hero detail view from a HeroData: level, name, power, quality and stars, a 3D model, and
 * a right-hand area that switches between info, level-upgrade and star-upgrade pages. A
 * HERO_UPGRADE broadcast plays level-up tweens and the model's level-up animation. That animation
 * uses the model built by InitLeft_Info, so InitLeft_Info has to run first.
 */
using UnityEngine;

public class PanelHeroInfoUI : MonoBehaviour {
    public GameObject btn_Remove;
    public GameObject btn_Equip;

	public Transform RightRoot;
    public UILabel heroLevel;
    public UILabel heroName;
    public UILabel fighting;
	public Transform quality;
	public Transform starBg;
    public Transform heroRoot;
    public PlayAllTweenerWhenEnable[] levelAnim;
    public GameObject icon_Equiped;
    /// <summary>
    /// Set by InitLeft_Info and used by ShowLevelAnim; it stays null until a hero has been shown.
    /// </summary>
    HeroAnimShow _heroAnimShow;
	
    public void InitLeft_Info(HeroData _heroData)
    {
        // The level and stars come from the hero's current maximum IDs, not directly from the
        // HeroData.
        heroLevel.text = Util.GetLevel(Util.GetCurrMaxID(false, _heroData.Id)).ToString();
        heroName.text = _heroData.Name;
        fighting.text = HeroControler.Instance.GetCurFinalOverall(_heroData).ToString();
        var mStarId = Util.GetCurMaxStarID(false, _heroData.Id);
        mStarId = Util.GetWeaponHeroLevelID(mStarId);
        quality.SetChildActiveForStar(mStarId);
        starBg.SetChildActiveForStar(Util.GetMaxStar(false, _heroData.Id));
        // Heroes show their favourite weapon. For a partner, the first weapon of the matching
        // battle partner replaces it, found by comparing original IDs.
        var weapId = _heroData.FavoriteWeaponID;
        if (_heroData.Type == HeroData.TYPE_TEAMMATE)
        {
            foreach (var heroData in GameRunningData.Instance.BattleAllPartners)
            {
                if (Util.GetOriginalIDEqual(heroData.HeroId, _heroData.Id))
                {
                    weapId = heroData.Weapons[0].WeaponId;
                    break;
                }
            }
        }
        _heroAnimShow = Util.ShowHero(_heroData, weapId, heroRoot, false).GetComponent<HeroAnimShow>();
    }

	/// <summary>
	/// Switches the right area to its "Info" child and fills it from the hero data and the
	/// HeroControler display stats.
	/// </summary>
	public void InitRight_Info(HeroData _heroData)
	{
		Transform t = RightRoot.SetChildActive("Info");

        skillText.text = _heroData.SkillText;
        heroText.text = _heroData.HeroText;
        // The colour tables are offset by one from Quality, so Quality 0 reads entry 1.
        heroText.gradientTop = GlobalText.WeaponNameTopColor[_heroData.Quality + 1];
        heroText.gradientBottom = GlobalText.WeaponNameBottomColor[_heroData.Quality + 1];

        healthText.text = HeroControler.Instance.GetCurDisplayFinalLife(_heroData).ToString();
        speedText.text = HeroControler.Instance.GetCurDisplayFinalSpeed(_heroData).ToString();
        armorText.text = HeroControler.Instance.GetCurDisplayFinalArmor(_heroData).ToString();
        damageText.text = HeroControler.Instance.GetCurDisplayFinalDamage(_heroData).ToString();
        overallText.text = HeroControler.Instance.GetCurFinalOverall(_heroData).ToString();

        heroLevel.text = Util.GetLevel(Util.GetCurrMaxID(false, _heroData.Id)).ToString();

        WeaponData favWeapon = DataManager.GetBaseWeaponData(_heroData.FavoriteWeaponID);

        weaponText.text = favWeapon.WeaponDescribe;
    }

	public void InitRight_UpgradeLevel(HeroData _heroData)
	{
		// Each right-side page is a named child of RightRoot; the page's own controller loads the
		// hero.
		Transform t = RightRoot.SetChildActive("UpgradeLevel");
		t.GetComponent<PanelHeroUpgradeControler>().InitUpGradeLevel_Hero(_heroData);
	}

	public void InitRight_UpgradeStar(HeroData _heroData)
	{
		Transform t = RightRoot.SetChildActive("UpgradeStar");
		t.GetComponent<PanelHeroStarControler>().InitUpGradeStar_Hero(_heroData);
	}

	/// <summary>
	/// Each flag shows or hides the prompt marker on one main button.
	/// </summary>
	public void RefreshMainButtonPrompt(bool _upgradeLevel, bool _upgradeStar, bool _upgradeWeapon)
	{
		mainBut_UpgradeLevel_Prompt.SetActive( _upgradeLevel );
		mainBut_UpgradeStar_Prompt.SetActive( _upgradeStar );
		mainBut_Weapon_Prompt.SetActive( _upgradeWeapon );
	}
	
	public UILabel skillText;
	public UILabel heroText;
    public UILabel weaponText;
    public UILabel healthText;
    public UILabel speedText;
    public UILabel armorText;
    public UILabel damageText;
    public UILabel overallText;

	public WeaponItemScript_PanelHero[] weaponItems;
	public GameObject mainBut_UpgradeLevel_Prompt;
	public GameObject mainBut_UpgradeStar_Prompt;
	public GameObject mainBut_Weapon_Prompt;

    /// <summary>
    /// The listener exists only while enabled, so a hidden view plays no upgrade animation.
    /// </summary>
    private void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_UPGRADE.ToString(), ShowLevelAnim);
    }

    private void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_UPGRADE.ToString(), ShowLevelAnim);
    }

    /// <summary>
    /// The broadcast id is ignored; every tweener plays, then the shown model animates.
    /// </summary>
    public void ShowLevelAnim(int id)
    {
        foreach (var tweener in levelAnim)
        {
            tweener.Play();
        }
        _heroAnimShow.LevelUpAnim();
    }
}
