/*
 * Drives the battle HUD and turns simulated input into hero actions each frame. Update reads the
 * SimInput axes and drops the hero out of auto battle on any input. A series of state gates then
 * decides whether fire, movement and roll reach the hero. Button handlers for the unique skill,
 * teammate switching and pausing each check a RollButton cooldown or the hero's state before
 * acting, and start that cooldown themselves. While enabled, the instance listens for two
 * broadcast messages. It exposes itself through a static Instance set in Awake, which other
 * scripts such as BossArmor read to reach attackButtons.
 */
using UnityEngine;

public class BattleUIController : BaseWin
{
    /// <summary>
    /// Set in Awake and never cleared here, so Instance keeps pointing at the last controller that
    /// woke.
    /// </summary>
    private static BattleUIController _instance;
    public static BattleUIController Instance
    {
        get
        {
            return _instance;
        }
    }
    public Camera uiCamera;

    public QuestInfo questInfo;

    public GoldLevel_ExtraTime goldLevel_ExtraTime;

    // LIFE BAR
    public LifeBar lifeBar;
    public LifeBar partnerLifeBar;
    public LifeBar partner2LifeBar;

    public GameObject partnerLifeBar_empty;
    public GameObject partner2LifeBar_empty;

    //角色头像
    public Transform avatar;

    public UILabel level;
    public UILabel RoleName;

    //血量条
    public BossBlood _bossBlood;

    //评分条
    public ScoreCount scoreCount;

    //弹药
    public UILabel AmmoText;

    //buttons
    public RollButton rollButton;
    public DaoButton daoButton;
    public GameObject AttributeRestraint;

    public GameObject heroUI;
    public GameObject otherUI;

    public WeaponButton[] attackButtons;
    public RollButton DaZhao_RollButton;
    public RollButton Weapon1Skill_RollButton;
    public RollButton Weapon2Skill_RollButton;
    
    /// <summary>
    /// Counted down by Update in seconds, and forced to zero as soon as BattleScene has no break
    /// zombies left.
    /// </summary>
    public float breakCooldown;

    //掉落奖励包
    public Transform lootRewardBag;

    public GameObject streetRoot;

    //武器加倍并发增强
    public WeaponJiaBei weaponjiaBei;
	
    public Transform BtnSwitchHero;
	
    void Awake()
    {
        _instance = this;
    }
	
	public override void  OnEnable()
	{
		base.OnEnable();
		// These listeners are released in OnDisable with the same message names and handlers, so
		// they do not stay registered while the HUD is disabled.
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_FIGHTING.ToString(), RefreshFighting);
		Broadcast.BroadcastMsg.Instance.AddListener<string>(MSG_HUD.SHOW_GIRL_TIP.ToString(), ShowGirlTip);
		TipGirlRoot.gameObject.SetActive(false);
		
		// Reset on every enable, so an unlock recorded through this field does not survive a
		// disable and enable cycle.
		UnlockSkillHeroId = 0;
	}
	
    void Start()
    {
        // Start runs after the first OnEnable, so RefreshSkillIcon below already sees
        // UnlockSkillHeroId reset to 0.
        TransformExtension.SetChildActive(lootRewardBag, string.Empty);
        RefreshSkillIcon();
        // Delayed by one second, so the gift check runs after the HUD has started rather than in
        // the same frame.
        Invoke("CheckGiftHudTip", 1f);
    }
	public int UnlockSkillHeroId;

    private void CheckGiftHudTip()
    {
        if (!GuideUIControler.IsGuideProcess())
        {
            bool isGiftOpen = HXController.Instance.CheckFuncIsActive(EnumHelper.GetDescription(HXController.HxFuncType.GiftZunXiang), HXController.GiftFuncType.IsOpen);
            // Only odd level ids open the gift window; for example, level 3 does and level 4 does
            // not.
            if (isGiftOpen && GameRunningData.Instance.LevelId % 2 == 1)
            {
                GiftData giftData = DataManager.GiftDatas.GetObject(31);
                (HudManager.Instance.OpenHud(HudType.GiftZunXiang).BaseWin as Gift).Show(giftData, null, null);
            }
        }
    }

    /// <summary>
    /// Returns the live break zombie with the smallest horizontal (x only) distance to the hero, or
    /// null if none is within 10 units. Because the test uses &lt;=, a later zombie at the same
    /// distance replaces an earlier one. For example, offsets of 4 and -3 lower minDistance to 4
    /// and then 3, so the second zombie wins.
    /// </summary>
    public Zombie GetNearBreakZombie()
    {
        float minDistance = 10f;
        Zombie nearZombie = null;
        foreach (Zombie zombie in BattleScene.Instance.currBreakZombie)
        {
            if (zombie != null && !zombie.Dying)
            {
                Vector3 offset = zombie.transform.position - BattleScene.Instance.hero.transform.position;
                if (Mathf.Abs(offset.x) <= minDistance)
                {
                    nearZombie = zombie;
                    minDistance = Mathf.Abs(offset.x);
                }
            }
        }
        return nearZombie;
    }

	public override void OnDisable()
	{
		base.OnDisable();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_FIGHTING.ToString(), RefreshFighting);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<string>(MSG_HUD.SHOW_GIRL_TIP.ToString(), ShowGirlTip);
	}

	private void RefreshFighting()
	{
		FightingControler.GetAllFighting();
		FightingControler.ShowChangeDialog();
	}
	
    /// <summary>
    /// The order of steps matters. The tip countdown runs even after the battle ends, the break
    /// cooldown only ticks while the hero can act, and input is forwarded only after every state
    /// gate below lets it through.
    /// </summary>
    void Update()
    {
        // Reaching exactly 0 from 1 hides the tip once; at 0 nothing happens.
        if (_tipCountDown > 0)
        {
            _tipCountDown--;
            if (_tipCountDown == 0)
            {
                HideGirlTip();
            }
        }

        if (BattleScene.Instance.isComplete)
        {
            // After completion the hero is fed zero fire and a zero direction every frame, so held
            // axis values are no longer passed on.
            BattleScene.Instance.GetHero().HandleFireButton(0f, Vector3.zero);
            return;
        }
		
		Hero hero = BattleScene.Instance.hero as Hero;
		//如果角色死亡则不能操作
		if (!hero.gameObject.activeSelf || hero.Dying || hero.Freezed)
		{
			return;
		}
		
        // In the guide's level 0 the break cooldown is frozen. Elsewhere it falls by frame time
        // and is zeroed at once when the break list is empty.
        if (GameRunningData.Instance.isGuide && GameRunningData.Instance.LevelId == 0)
        { }
        else if (breakCooldown > 0f)
        {
            breakCooldown -= Time.deltaTime;

            if (BattleScene.Instance.currBreakZombie.Count == 0)
            {
                breakCooldown = 0f;
            }
        }

        float roll = SimInput.GetAxis("Roll");
        float fire = SimInput.GetAxis("Fire");
        Vector3 dir = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));

        // Any movement, fire or roll input counts as the player taking over. If the hero is in
        // auto battle, ChangeStateToAuto(0) is called before the state gates below.
        bool autoBattleChange = false;
        if (!dir.Equals(Vector3.zero))
        {
            autoBattleChange = true;
        }

        if (fire != 0)
        {
            autoBattleChange = true;
        }

        if (roll != 0)
        {
            autoBattleChange = true;
        }

        if (autoBattleChange && hero.autoBattle)
        {
            hero.ChangeStateToAuto(0);
        }
        //放大招时屏蔽操作
        if (hero.currState.stateID == CharacterState.HERO_UNIQUE_SKILL)
        {
            return;
        }

        // A state that returns here swallows the whole frame's input, including the roll and fire
        // handling further down.
        switch(hero.heroState)
        {
            case HeroState.Breaking:
            case HeroState.Appearing:
            case HeroState.KnockBacking:
            case HeroState.DaoSkill:
            case HeroState.Rolling:
                return;
            case HeroState.AutoAttack:
            case HeroState.MeleeAttack:
                //连续0.5秒自动攻击状态不让操作
                if ((hero.currState as HeroAutoAttackState) != null)
                {
                    if ((hero.currState as HeroAutoAttackState)._DurationTemp > 0f && (hero.currState as HeroAutoAttackState)._DurationTemp < 0.5f)
                    {
                        return;
                    }
                }
                else if ((hero.currState as HeroMeleeAttackState) != null)
                {
                    if ((hero.currState as HeroMeleeAttackState)._DurationTemp > 0f && (hero.currState as HeroMeleeAttackState)._DurationTemp < 0.5f)
                    {
                        return;
                    }
                }

                // With player input, the running attack's Duration is set to 0 and control falls
                // through to roll and fire handling. Without input, auto attack keeps the frame,
                // and melee keeps it while its Duration is still positive.
                if (autoBattleChange)
                {
                    if (hero.heroState == HeroState.AutoAttack)
                    {
                        if ((hero.currState as HeroAutoAttackState) != null)
                        {
                            (hero.currState as HeroAutoAttackState).Duration = 0f;
                        }
                    }
                    else
                    {
                        if ((hero.currState as HeroMeleeAttackState) != null)
                        {
                            (hero.currState as HeroMeleeAttackState).Duration = 0f;
                        }
                    }
                }
                else
                {
                    if (hero.heroState == HeroState.AutoAttack)
                    {
                        return;
                    }
                    else
                    {
                        if ((hero.currState as HeroMeleeAttackState) != null && (hero.currState as HeroMeleeAttackState).Duration > 0f)
                        {
                            return;
                        }
                
                    }
                }
                break;
        }

        // A roll needs both a pressed Roll axis and a ready roll button cooldown. Fire and
        // direction are still passed on in the same frame.
        if (rollButton.IsCanRoll() == true && roll != 0)
        {
            hero.ChangeState(HeroState.Rolling);
        }

        hero.HandleFireButton(fire, dir);

        // Roll is cleared once handled, unlike Fire, Horizontal and Vertical, which keep their
        // values until ResetSiminput.
        SimInput.SetAxis("Roll", 0);
    }

    /// <summary>
    /// A capacity below 0 hides the counter and 0 shows the unlimited label. Above 0 the counter
    /// shows owned/capacity, for example 12/30.
    /// </summary>
    public void RefreshAmmotext()
    {
        Hero hero = BattleScene.Instance.GetHero();
        if (hero == null)
        {
            return;
        }
        int ammoCapacity = hero.currWeaponData.AmmoCapacity;
        if (ammoCapacity < 0)
        {
            AmmoText.gameObject.SetActive(false);
        }
        else if (ammoCapacity == 0)
        {
            AmmoText.gameObject.SetActive(true);
            AmmoText.text = "无限  ";
        }
        else
        {
            AmmoText.gameObject.SetActive(true);
            int AmmoOwned = hero.weapons[hero.weaponIndex].Ammo;
            AmmoText.text = AmmoOwned.ToString() + "/" + ammoCapacity;
			
			// changeWeaponAmmo stops a second refill from starting while one is animating, since
			// this runs every time the counter is refreshed with an empty magazine.
			if ((AmmoOwned <= 0 && !(hero.changeWeaponAmmo)))
			{
				
				ChangeWeaponAmmo();
			}


        }
    }



    /// <summary>
    /// Starts a timed refill. The flag is set now, but the weapon is refilled only in the callback
    /// passed to AddExtraPrefab.
    /// </summary>
    public void ChangeWeaponAmmo()
    {
        Hero hero = BattleScene.Instance.GetHero();
        int AmmoCapacity = hero.currWeaponData.AmmoCapacity;
        int AmmoOwned = hero.weapons[hero.weaponIndex].Ammo;
        //启动上下摆动动画
        int ammoWeaponIndex = hero.weaponIndex;

        AudioManager.PlaySound(AudioManager.changeWeaponAmmoSound, 0.1f, 1f);
        hero.changeWeaponAmmo = true;
        Transform lifeBarTransform = hero.transform.Find("LifeBar");
        hero.AddExtraPrefab(PoolManager.changeWeaponAmmoPrefab, new Vector3(0.36f, 0.59f), 0f, 2.2f, lifeBarTransform, () =>
        {
            //动画结束后赋值
				hero.changeWeaponAmmo = false;

            hero.weapons[ammoWeaponIndex].Ammo = AmmoCapacity;
            AmmoOwned = hero.weapons[ammoWeaponIndex].Ammo;
            // The label is rewritten only if the refilled weapon is still the current one. For
            // example, after a switch to the other weapon, the empty one is refilled without
            // touching the text.
            if (ammoWeaponIndex == hero.weaponIndex)
            {
                AmmoText.text = AmmoOwned.ToString() + "/" + AmmoCapacity;
            }	
        });
    }

    /// <summary>
    /// Three conditions gate the unique skill: the DaZhao button cooldown must be ready, the hero
    /// must not already be in HERO_UNIQUE_SKILL, and auto battle is dropped first. The same
    /// UniqueSkillCD then drives both the hero's cooldown and the button's roll.
    /// </summary>
    public void OnDaoSkillClick()
    {
        Hero hero = BattleScene.Instance.GetHero();
        if (DaZhao_RollButton.IsCanRoll() == false)
        {
            return;
        }

        //大招期间，不能放
        if (hero.currState != null)
        {
            if (hero.currState.stateID == CharacterState.HERO_UNIQUE_SKILL)
            {
                return;
            }
        }

        if (hero.autoBattle)
        {
            hero.ChangeStateToAuto(0);
        }

        hero.ChangeState(HeroState.DaoSkill);
        hero.StartSkillCd(HeroSkillType.UniqueSkill);
        DaZhao_RollButton.StartRoll(hero.heroData.UniqueSkillCD);
    }

    public void ResetSiminput()
    {
        SimInput.SetAxis("Fire", 0f);
        SimInput.SetAxis("Horizontal", 0f);
        SimInput.SetAxis("Vertical", 0f);
    }

    //游戏暂停
    void OnApplicationPause(bool isPause)
    {
        // Only resuming does anything here. Pausing returns at once, so REFRESH_CAMERA is
        // broadcast only when the app comes back.
        if (isPause)
            return;
        // On resume the pause panel opens only if a hero exists, time runs at scale 1, the battle
        // is not complete and no guide step is showing.
        if (BattleScene.Instance.GetHero() != null &&
            TimeManager.GetTimeScale() == 1 &&
            !BattleScene.Instance.isComplete)
        {
            if (HudManager.Instance.GetOpenHud(HudType.PanelGuide) != null &&
                ((HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin) as GuideUIControler).currGuide != null)
            {
            }
            else
            {
                HudManager.Instance.OpenHud(HudType.PausePanel);
            }
        }
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_CAMERA.ToString());
    }

    //切换队友
    public void SwitchTeammate()
    {

        // Switching is refused when there is no hero, during skill or break states, or while the
        // hero is dying.
        if (BattleScene.Instance.hero == null ||
            BattleScene.Instance.hero.currState is HeroSkillState||
            BattleScene.Instance.hero.currState is HeroBreakState||
            BattleScene.Instance.hero.Dying)
        {
            return;
        }

        RollButton rollButton = BtnSwitchHero.GetComponent<RollButton>();
        if (rollButton.IsCanRoll())
        {
            Hero switchHero = BattleScene.Instance.hero as Hero;
            // ChangeStateToAuto(-1) is called on the hero before SwitchHero, and
            // ChangeStateToAuto(1) on whatever BattleScene.Instance.hero is afterwards, so auto
            // battle is reapplied after the switch.
            bool behindAuto = switchHero.autoBattle;
            if (behindAuto)
            {
                switchHero.ChangeStateToAuto(-1);
            }
            rollButton.StartRoll(SwitchHeroCD);
            BattleScene.Instance.SwitchHero();

            if (behindAuto)
            {
                (BattleScene.Instance.hero as Hero).ChangeStateToAuto(1);
            }
        }
    }

    /// <summary>
    /// Cooldown value passed to the switch button's StartRoll.
    /// </summary>
    public int SwitchHeroCD = 5;

    public void OpenTest()
    {
        HudManager.Instance.OpenHud(HudType.BattleOverUpgrade);
    }

    /// <summary>
    /// Under both skill buttons, shows the weapon icon child named after the hero, then sets each
    /// lock mask from the hero's current level. For example, Weapon2OpenLevel 10 at level 8 keeps
    /// that lock visible. The hero whose id equals UnlockSkillHeroId has both locks removed
    /// regardless of level.
    /// </summary>
    public void RefreshSkillIcon()
    {

        Hero currHero = BattleScene.Instance.GetHero();

        TransformExtension.SetChildActive(Weapon1Skill_RollButton.gameObject.transform.Find("WeaponRoot"), currHero.name);
        TransformExtension.SetChildActive(Weapon2Skill_RollButton.gameObject.transform.Find("WeaponRoot"), currHero.name);
        int currlevel = Util.GetLevel(Util.GetCurrMaxID(false, currHero.heroData.Id));
        //解锁武器技能
        if (currHero.heroData.Id==UnlockSkillHeroId)
        {
            Weapon2Skill_RollButton.gameObject.transform.Find("MaskLock").gameObject.SetActive(false);
            DaZhao_RollButton.gameObject.transform.Find("MaskLock").gameObject.SetActive(false);
        }
        else
        {
            Weapon2Skill_RollButton.gameObject.transform.Find("MaskLock").gameObject.SetActive(currHero.heroData.Weapon2OpenLevel>currlevel);
            DaZhao_RollButton.gameObject.transform.Find("MaskLock").gameObject.SetActive(currHero.heroData.UniqueSkillOpenLevel > currlevel);
        }
    }

    //按下MaskLock
    public void OnPressMaskLock(GameObject tip)
    {
        // Paired with OnReleaseMaskLock, so the lock tip is visible only while the mask is held.
        if (tip != null)
            tip.gameObject.SetActive(true);
    }

    public void OnReleaseMaskLock(GameObject tip)
    {
        if (tip != null)
            tip.gameObject.SetActive(false);
    }

    //暂停按钮
    public void OpenPausePanel()
    {
		// Skipped when the time scale is already 0, so no pause panel opens over a paused game.
		// The gift window below still opens outside the guide either way.
		if(TimeManager.GetTimeScale() != 0)
		{
        	HudManager.Instance.OpenHud(HudType.PausePanel);
		}

        if (!GuideUIControler.IsGuideProcess())
        {
            bool isGiftOpen = HXController.Instance.CheckFuncIsActive(EnumHelper.GetDescription(HXController.HxFuncType.GiftBanJia), HXController.GiftFuncType.IsOpen);
            if (isGiftOpen)
            {
                GiftData giftData = DataManager.GiftDatas.GetObject(32);
                (HudManager.Instance.OpenHud(HudType.GiftBanJia).BaseWin as Gift).Show(giftData, null, null);
            }
        }
    }

    public Transform TipGirlRoot;

    /// <summary>
    /// Non-empty text shows the tip and restarts a 180-frame countdown, so a new tip resets the
    /// timer. Empty text hides it immediately.
    /// </summary>
    void ShowGirlTip(string content)
    {
        if (content != string.Empty)
        {
            TipGirlRoot.gameObject.SetActive(true);
            TipGirlRoot.GetComponentInChildren<UILabel>().text = content;
            _tipCountDown = 180;
        }
        else
        {
            TipGirlRoot.gameObject.SetActive(false);
        }
    }

    void HideGirlTip()
    {
        TipGirlRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Counts frames, not seconds, so the tip's time on screen depends on the frame rate.
    /// </summary>
    private int _tipCountDown;

    public Zombie nbZombie;
}
