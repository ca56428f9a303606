/*
 * Runs the main lobby HUD: it repaints red-dot prompts, the two team slots and the gift buttons,
 * and decides which popup, if any, opens when the lobby is entered. While enabled it listens for
 * four broadcast messages and redraws the matching part when one arrives. OnEnable refreshes
 * everything once, schedules the free-spin push, may show the daily award or opening gift, then
 * 0.1 s later lets CheckGiftHudTip open a purchase gift on even-numbered lobby entries. Init sets
 * which buttons exist from platform and server switches. Most state is read from singletons and
 * saved prefs, while the static giftCount is kept across instances.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;
using LitJson;
using System;

public class LevelMainUIController : BaseWin
{
    // 武将可升级相关  氪金控制 显示不同动画
    public GameObject m_WeaponPrompt;
    public GameObject m_PartnerPrompt;
    public GameObject m_HeroPrompt;
    // 武将可升星相关
    public GameObject m_WeaponPrompt_Star;
    public GameObject m_PartnerPrompt_Star;
    public GameObject m_HeroPrompt_Star;

    /// <summary>
    /// Red dot for the JueJin button, set in RefreshSystemPrompt once a saved JueJin timer has run
    /// out.
    /// </summary>
    public GameObject m_JueJinPromot;
    /// <summary>
    /// RefreshSystemPrompt always hides this dot.
    /// </summary>
    public GameObject m_RankPromot;
    //邮件红点
    public GameObject m_MailPromot;
    //活动更新红点
    public GameObject m_HuoDong;
    //成就红点
    public GameObject m_MedalPrompt;
    //直接送红点
    public GameObject m_GiftPrompt;
    //每日礼包红点
    public GameObject m_DailyPrompt;
    //老虎机红点
    public GameObject m_SlotPrompt;
    //无尽红点
    public GameObject m_EndlessPrompt;
    //转盘次数
    public UILabel m_wheelPrompt;

    //大按钮上的成就
    public GameObject m_MedalForIOS;

    // 开局 队伍摆放 1后 0前
    public Transform TeamHero1Root;
    public Transform TeamHero0Root;
    public Transform TeamHero1InfoRoot;
    public Transform TeamHero0InfoRoot;
    // 奖励
    public Transform BtnReward;
    // 每日任务 成就
    public Transform BtnTask;
    // 直接送--新手
    public Transform BtnGiftFst;
    // 直接送--装备
    public Transform BtnGiftWeapon;
    // 直接送--武将
    public Transform BtnGiftRole;
    // 投诉
    public Transform BtnComplaint;
    /// <summary>
    /// Shown in place of the front hero when team slot 0 is empty; its click goes to
    /// OnClickHeroPosBlank.
    /// </summary>
    public Transform BtnHeroBlank;

    /// <summary>
    /// Static, so the count survives when this controller is destroyed and created again. OnEnable
    /// adds one per lobby entry and CheckGiftHudTip acts only when it is even. Example: entries 1,
    /// 2, 3, 4 give counts 1, 2, 3, 4, so gifts are checked on the 2nd and 4th. Entries that return
    /// early to show the daily award are not counted.
    /// </summary>
    static int giftCount = 0;
    public override void OnEnable()
    {
        base.OnEnable();
        GameUIControler.SetTitle(string.Empty);

        // Each listener added here is released in OnDisable with the same delegate. Without that
        // pairing, every re-enable would stack another callback for the same message.
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_SYSTEM_PROMPT.ToString(), RefreshSystemPrompt);
        BroadcastMsg.Instance.AddListener(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString(), RefreshButton);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TEAM_POS.ToString(), RefreshTeamShow);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GIFT.ToString(), RefrshGiftShow);

        // 刷新按键提示
        RefreshSystemPrompt();
        // 队伍摆放
        RefreshTeamShow();
        // 刷新直接送相关按键
        RefrshGiftShow();
        //检查轮盘推送
        CheckLotteryPush();
        // Popups are skipped at level 0, at level 200 and while a guide step is running. In every
        // other case the daily award is tried first and then the opening gift.
        if (GameRunningData.Instance.CurrLevel == 0)
        {
        }
        else if (GameRunningData.Instance.CurrLevel == 200)//暗星
        {

        }
        else if (HudManager.Instance.GetOpenHud(HudType.PanelGuide) != null && 
                (HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler).currGuide != null)
        {

        }
        else
        {
            //每日奖励
            if (!GameUIControler.m_pIns.dailyAwardsIsShow && GameRunningData.Instance.CurrLevel >= 3)
            {
                // Stays false when key 0 is missing, so the award then counts as not yet received.
                bool active = false;
                // 判断是否已领取
                Dictionary<int, bool> DailyAward_HasReceived = GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString());
                // Load can return null when nothing has been saved, so an empty dictionary stands
                // in.
                if (DailyAward_HasReceived == null)
                    DailyAward_HasReceived = new Dictionary<int, bool>();
                // TryGetValue leaves active false on a miss, and that false is also written to the
                // local dictionary. This method does not save the dictionary.
                if (!DailyAward_HasReceived.TryGetValue(0, out active))
                        DailyAward_HasReceived[0] = active;

                // Showing the daily award returns at once. This skips the opening gift, the
                // giftCount increment, the delayed gift check and the test-data grant for this
                // entry.
                if (!active)
                {
                    DailyAwardsControler.Instance.getDaily(0);
                    GameUIControler.m_pIns.dailyAwardsIsShow = true;
                    return;
                }
            }

            //开启时直充
            if (!GameUIControler.m_pIns.mainGiftIsShow && PGIAPManager.sharedInstance.ShowOpenGift == 1)
            {
                GiftControler.Instance.ShowGiftWhenOpen();
                GameUIControler.m_pIns.mainGiftIsShow = true;
            }
        }

        // 每两次进大厅才查看的礼包值得加在这里
        giftCount++;
        // Invoke finds the method by its string name, so renaming CheckGiftHudTip would silently
        // stop the delayed gift check.
        Invoke("CheckGiftHudTip", 0.1f);

        if (PGIAPManager.sharedInstance.GiveTestData)
        {
            GiveTestData();
        }
    }
    /// <summary>
    /// Only acts outside the guide and when giftCount is even. It tries the first-charge gift, then
    /// the VIP gift, then the role gift, in that order, and opens at most one before returning.
    /// Each one needs its purchase not yet made and its server switch open.
    /// </summary>
    void CheckGiftHudTip()
    {
        if (!GuideUIControler.IsGuideProcess() && giftCount % 2 == 0)
        {
            if (!GameRunningData.Instance.ShouChongGiftIsBuy)
            {
                bool IsOpen = HXController.Instance.CheckFuncIsActive(HXController.HxFuncType.GiftShouChong.GetDescription(), HXController.GiftFuncType.IsOpen);
                if (IsOpen)
                {
                    GiftData gf = DataManager.GiftDatas.GetObject(5);

                    (HudManager.Instance.OpenHud(HudType.GiftShouChong, false, HudType.None, true).BaseWin as Gift).Show(gf, null, null);
                    return;
                }
            }
            // HasVIP is read from saved prefs, with false as the default when it was never saved.
            if (!GameRunningData.LoadData<bool>(Pref_Key.HasVIP.ToString(), false))
            {
                bool IsOpen = HXController.Instance.CheckFuncIsActive(HXController.HxFuncType.GiftVip.GetDescription(), HXController.GiftFuncType.IsOpen);
                if (IsOpen)
                {
                    GiftData gf = DataManager.GiftDatas.GetObject(30);

                    (HudManager.Instance.OpenHud(HudType.GiftVip, false, HudType.None, true).BaseWin as Gift).Show(gf, null, null);
                    return;
                }
            }
            // The role gift is offered only while hero 2 is not owned.
            if (!Util.IsHaveHero(2))
            {
                bool IsOpen = HXController.Instance.CheckFuncIsActive(HXController.HxFuncType.GiftJueSe.GetDescription(), HXController.GiftFuncType.IsOpen);
                if (IsOpen)
                {
                    GiftData gf = DataManager.GiftDatas.GetObject(11);

                    (HudManager.Instance.OpenHud(HudType.GiftJueSe, false, HudType.None, true).BaseWin as Gift).Show(gf, null, null);
                    return;
                }
            }
        }

    }

    /// <summary>
    /// Releases exactly the four listeners added in OnEnable.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_SYSTEM_PROMPT.ToString(), RefreshSystemPrompt);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString(), RefreshButton);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TEAM_POS.ToString(), RefreshTeamShow);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GIFT.ToString(), RefrshGiftShow);
    }


	/// <summary>
	/// Sets button visibility once here; the SPECIFICFUNTION_CONN_SUCCESS message also calls
	/// RefreshButton.
	/// </summary>
	public override void Init()
	{
		base.Init();
        RefreshButton();
	}

    /// <summary>
    /// The platform branches set visibility from ActiveDeclaration, and the lines after them take
    /// precedence. The activity button and the mail button's parent always end hidden. The reward
    /// button always ends following the Lottery switch, whatever the branch set.
    /// </summary>
    void RefreshButton()
    {
        // On iOS the medal button on the big button swaps with the separate medal and slot
        // buttons. m_MedalForIOS shows only when ActiveDeclaration is not 1.
        if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS)
        {
            if (PGIAPManager.sharedInstance.ActiveDeclaration == 1)
            {
                m_HuoDong.SetActive(true);
                m_MailPromot.transform.parent.gameObject.SetActive(true);
                m_wheelPrompt.transform.parent.gameObject.SetActive(true);
                m_MedalForIOS.SetActive(false);
                m_SlotPrompt.transform.parent.gameObject.SetActive(true);
                m_MedalPrompt.transform.parent.gameObject.SetActive(true);
                BtnReward.gameObject.SetActive(true);
            }
            else
            {
                m_HuoDong.SetActive(false);
                m_MailPromot.transform.parent.gameObject.SetActive(false);
                m_wheelPrompt.transform.parent.gameObject.SetActive(false);
                m_MedalForIOS.SetActive(true);
                m_SlotPrompt.transform.parent.gameObject.SetActive(false);
                m_MedalPrompt.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            if (PGIAPManager.sharedInstance.ActiveDeclaration == 1)
            {
                m_HuoDong.SetActive(true);
                m_MailPromot.transform.parent.gameObject.SetActive(true);
                m_wheelPrompt.transform.parent.gameObject.SetActive(true);
                BtnReward.gameObject.SetActive(true);
            }
            else
            {
                m_HuoDong.SetActive(false);
                m_MailPromot.transform.parent.gameObject.SetActive(false);
                m_wheelPrompt.transform.parent.gameObject.SetActive(false);
            }
            m_MedalForIOS.SetActive(false);
            //sdk免推送需求
        }
        // Passes 1 or 0 to the native push switch, following the AndroidPush server function, on
        // either platform.
        if (HXController.Instance.CheckFuncIsActive(HXController.HxFuncType.AndroidPush))
        {
            CallJavaManager.Instance.SetPushSwitch(1);
        }
        else
        {
            CallJavaManager.Instance.SetPushSwitch(0);
        }
        
        //活动隐藏
        m_HuoDong.SetActive(false);
        m_MailPromot.transform.parent.gameObject.SetActive(false);
        //投诉客服
        BtnComplaint.gameObject.SetActive(HXController.Instance.CheckFuncIsActive(HXController.HxFuncType.Complain));
        //转盘
		BtnReward.gameObject.SetActive(HXController.Instance.CheckFuncIsActive(HXController.HxFuncType.Lottery));
    }


    // 红点提示
    /// <summary>
    /// 大厅整体系统提示
    /// Refresh the system prompt.
    /// </summary>
    public void RefreshSystemPrompt()
    {
        // For weapon, partner and hero, the star prompt wins over the level prompt, so at most one
        // dot of each pair shows. The level dot is checked only when no star upgrade is pending.
        if (WeaponControler.Instance.GetEquipedPrompt_Star())
        {
            m_WeaponPrompt_Star.SetActive(true);
            m_WeaponPrompt.SetActive(false);
        }
        else
        {
            m_WeaponPrompt_Star.SetActive(false);
            m_WeaponPrompt.SetActive(WeaponControler.Instance.GetEquipedPrompt_Level());
        }
        // Partner dots are queried with 200 and hero dots with 100.
        if (HeroControler.Instance.GetPrompt_Star(200))
        {
            m_PartnerPrompt_Star.SetActive(true);
            m_PartnerPrompt.SetActive(false);
        }
        else
        {
            m_PartnerPrompt_Star.SetActive(false);
            m_PartnerPrompt.SetActive(HeroControler.Instance.GetPrompt_Level(200));
        }
        if (HeroControler.Instance.GetPrompt_Star(100))
        {
            m_HeroPrompt_Star.SetActive(true);
            m_HeroPrompt.SetActive(false);
        }
        else
        {
            m_HeroPrompt_Star.SetActive(false);
            m_HeroPrompt.SetActive(HeroControler.Instance.GetPrompt_Level(100));
        }
        m_RankPromot.SetActive(false);
        // The endless dot shows only if its button's HudButton is unlocked and the saved ENDLESS
        // count is above zero.
        if (!m_EndlessPrompt.transform.parent.GetComponent<HudButton>().lockFlag)
        {
            m_EndlessPrompt.SetActive(GameRunningData.GetTJLTypeCount((int)TJLType.ENDLESS)>0);
        }
        else
        {
            m_EndlessPrompt.SetActive(false);
        }
        //邮件有无附件且未查看的提示
        int count = 0;
        // count is only a flag: it becomes 1 at the first mail whose per-mail key, MailIsCheck
        // plus EmailID, is not saved as true. An empty mail list leaves the dot hidden.
        List<MailBean> mailBeans = JsonUtil.GetMailBean(ServerLogic.Instance.serviceMailData);
        foreach (var mailBean in mailBeans)
        {
            if (!GameRunningData.LoadData(Pref_Key.MailIsCheck.ToString() + mailBean.EmailID, false))
            {
                count = 1;
                break;
            }
        }
        m_MailPromot.SetActive(count > 0);
        //转盘
        int times = GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0);
        // times defaults to 0 and lottery to 1, so the wheel dot needs at least one saved spin.
        // The label is then filled with times and the constant 5 through GlobalText.LevelText.
        int lottery = GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 1);
        bool active = times > 0 && lottery > 0;
        m_wheelPrompt.gameObject.SetActive(active);
        m_wheelPrompt.text = string.Format(GlobalText.LevelText, times, 5);
        //乐透幸运转盘
        if (Util.CanBuy(0, SlotControler.TenSlotGem) && !m_SlotPrompt.transform.parent.GetComponent<HudButton>().lockFlag)
        {
            m_SlotPrompt.SetActive(true);
        }
        else
        {
            m_SlotPrompt.SetActive(false);
        }


        //免10次抽奖才开启 免单次抽奖关闭
        if (SlotControler.OneSlotGem == 0)
        {
            BtnReward.Find("Tip").gameObject.SetActive(true);
        }
        else
        {
            BtnReward.Find("Tip").gameObject.SetActive(false);
        }
        //成就
        List<AchievementData> achievementDatas = new List<AchievementData>();
        // Only achievements and dailies whose Progress equals -100 are counted. The lists are used
        // for their counts alone, and the task tip shows when the two counts together are above
        // zero.
        foreach (AchievementData achievementData in MedalControler.GetAllAchievementDataShouldShow())
        {
            if (achievementData.Progress == -100)
            {
                achievementDatas.Add(achievementData);
            }
        }
        int count1 = achievementDatas.Count;
        List<AchievementData> dailyDatas = new List<AchievementData>();
        foreach (var dailyData in MedalControler.GetAllDailyDataShouldShow())
        {
            if (dailyData.Progress == -100)
            {
                dailyDatas.Add(dailyData);
            }
        }
        int count2 = dailyDatas.Count;

        BtnTask.Find("Tip").gameObject.SetActive(count1 + count2 > 0);

        //直接送
        m_GiftPrompt.SetActive(!GameRunningData.Instance.EffectiveUser);

        //每日奖励
        bool bActive = false;
        // Checks daily award indexes 0 to 4 and stops at the first one that can be received.
        for (int i = 0; i < 5; i++)
        {
            if (DailyAwardsUIControler.CanReceive(i))
            {
                bActive = true;
                break;
            }
        }
        m_DailyPrompt.gameObject.SetActive(bActive);

        // 掘金
        bool bJueJin = false;
        // Breaks after the first type with a nonzero saved timestamp, so only that type is
        // checked, even if its data is missing. timeLeft is lastTime plus NuggetsTime minus the
        // server time in seconds, taken from milliseconds divided by 1000. Example: 1000 + 600 -
        // 1700 gives -100, so the dot shows. Exactly 0 does not show it yet.
        for (int type = 1; type <= 3; type++)
        {
            if (GameRunningData.LoadData(Pref_Key.JueJin.ToString() + type, 0L) != 0L)
            {
                JueJinData data = DataManager.JueJinDatas.GetObject(type);
                if (data != null)
                {
                    long lastTime = GameRunningData.LoadData(Pref_Key.JueJin.ToString() + type, 0L);
                    long RewardTime = lastTime + data.NuggetsTime;
                    long timeLeft = RewardTime - DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime()) / 1000;
                    if (timeLeft < 0)
                    {
                        bJueJin = true;
                    }
                }
                break;
            }
        }
        m_JueJinPromot.gameObject.SetActive(bJueJin);

    }

    /// <summary>
    /// Closes the weapon and hero panels so the lobby view is uncovered.
    /// </summary>
    public void OpenMain()
    {
        HudManager.Instance.CloseHud(HudType.PanelWeapon);
        HudManager.Instance.CloseHud(HudType.PanelHero);
    }

 
    /// <summary>
    /// 装备界面
    /// </summary>
    public void InvokeOpenWeapon()
    {
        GameUIControler.m_pIns.InvokeOpenWeapon();
    }

    /// <summary>
    /// 打开武将界面
    /// </summary>
    public void InvokeOpenToHero()
    {
        GameUIControler.m_pIns.InvokeOpenToHero();
    }

    /// <summary>
    /// 打开伙伴界面
    /// </summary>
    public void InvokeOpenToPartner()
    {
        GameUIControler.m_pIns.InvokeOpenToPartner();
    }

    /// <summary>
    /// 打开掘金界面
    /// </summary>
    public void InvokeOpenJueJin()
    {
        GameUIControler.m_pIns.InvokeOpenJueJin();
    }

    //打开装备界面
    public void InvokeOpenShopBuy()
    {
        GameUIControler.m_pIns.InvokeOpenShopWeapon();
    }

 


    /// <summary>
    /// Left empty, so a close request sent to this window does nothing.
    /// </summary>
    public override void CloseOwn() { }

    /// <summary>
    /// Adds three TJLScore entries per type from 10001 to 10015, each type times 100 plus 1, 2 or
    /// 3; for 10001 that is 1000101 to 1000103. It also marks every level from CurrLevel+1 to 49
    /// with three true flags, sets CurrLevel to 51 and saves.
    /// </summary>
    public void OpenAllLevel()
    {
        // 开通 常规 以及 天九 所有关卡
        for (int type = 10001; type < 10016; type++)
        {
            GameRunningData.Instance.TJLScore.Add(type * 100 + 1);
            GameRunningData.Instance.TJLScore.Add(type * 100 + 2);
            GameRunningData.Instance.TJLScore.Add(type * 100 + 3);
        }
        for (int i = GameRunningData.Instance.CurrLevel + 1; i < 50; i++)
        {
            GameRunningData.Instance.LevelScore.Add(i, new bool[] { true, true, true });
        }
        GameRunningData.Instance.CurrLevel = 51;
        GameRunningData.Save();
    }


    /// <summary>
    /// Does nothing while BattleHeroTeam is null. Key 1 is the back slot and key 0 the front slot,
    /// as the team root fields note. Each present slot reads Weapons[0], so a team entry needs at
    /// least one weapon. Slot 1 has no else branch, so when key 1 is absent its model and labels
    /// are left as they were.
    /// </summary>
    void RefreshTeamShow()
    {
        if (GameRunningData.Instance.BattleHeroTeam == null)
            return;

        if (GameRunningData.Instance.BattleHeroTeam.ContainsKey(1))
        {
            // BattleHeroTeam stores a HeroId that Util.GetOriginalID maps before the base hero
            // data is fetched. The level label comes from Util.GetCurrMaxID for this hero.
            HeroData heroData = DataManager.GetBaseHeroData(Util.GetOriginalID(GameRunningData.Instance.BattleHeroTeam[1].HeroId));
            Transform runManModel = Util.ShowHero(heroData, GameRunningData.Instance.BattleHeroTeam[1].Weapons[0].WeaponId, TeamHero1Root, false);
            runManModel.GetComponent<BoxCollider2D>().enabled = false;

            TeamHero1InfoRoot.Find("Name").GetComponent<UILabel>().text = heroData.Name;
            TeamHero1InfoRoot.Find("LevelRoot/Num").GetComponent<UILabel>().text = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id)).ToString();
            // The tip shows if any of the hero level, hero star, weapon level or weapon star
            // prompts holds for this hero.
            TeamHero1InfoRoot.Find("Tip").gameObject.SetActive(HeroControler.Instance.HeroLevelPrompt(heroData.Id)
                                                               || HeroControler.Instance.HeroStarPrompt(heroData.Id)
                                                               || HeroControler.Instance.HeroWeaponLevelPrompt(heroData.Id) || HeroControler.Instance.HeroWeaponStarPrompt(heroData.Id));
        }

        if (GameRunningData.Instance.BattleHeroTeam.ContainsKey(0))
        {
            TeamHero0InfoRoot.gameObject.SetActive(true);
            HeroData heroData = DataManager.GetBaseHeroData(Util.GetOriginalID(GameRunningData.Instance.BattleHeroTeam[0].HeroId));
            Transform heroModel = Util.ShowHero(heroData, GameRunningData.Instance.BattleHeroTeam[0].Weapons[0].WeaponId, TeamHero0Root, false);
            heroModel.GetComponent<BoxCollider2D>().enabled = false;

            TeamHero0InfoRoot.Find("Name").GetComponent<UILabel>().text = heroData.Name;
            TeamHero0InfoRoot.Find("LevelRoot/Num").GetComponent<UILabel>().text = Util.GetLevel(Util.GetCurrMaxID(false, heroData.Id)).ToString();
            TeamHero0InfoRoot.Find("Tip").gameObject.SetActive(HeroControler.Instance.HeroLevelPrompt(heroData.Id)
                                                               || HeroControler.Instance.HeroStarPrompt(heroData.Id)
                                                               || HeroControler.Instance.HeroWeaponLevelPrompt(heroData.Id) || HeroControler.Instance.HeroWeaponStarPrompt(heroData.Id));
            BtnHeroBlank.gameObject.SetActive(false);
        }
        else
        {
            // An empty front slot hides its info, destroys any model left under the root and shows
            // the blank button in its place.
            TeamHero0InfoRoot.gameObject.SetActive(false);
            TeamHero0Root.DestroyAllChild();
            BtnHeroBlank.gameObject.SetActive(true);
            TeamHero0InfoRoot.Find("Tip").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Reads key 1 without checking it, so the back slot must be filled before this click is used.
    /// </summary>
    public void OnClickTeamHero1()
    {
        HeroData heroData = DataManager.GetBaseHeroData(Util.GetOriginalID(GameRunningData.Instance.BattleHeroTeam[1].HeroId));
        (HudManager.Instance.OpenHud(HudType.PanelRole, false, HudType.Level_PanelMain, true).BaseWin as PanelRoleController).InitData(heroData, true);
    }
    /// <summary>
    /// Only opens the role panel when the front slot is filled; otherwise the click does nothing.
    /// </summary>
    public void OnClickTeamHero0()
    {
        if (GameRunningData.Instance.BattleHeroTeam.ContainsKey(0))
        {
            HeroData heroData = DataManager.GetBaseHeroData(Util.GetOriginalID(GameRunningData.Instance.BattleHeroTeam[0].HeroId));
            (HudManager.Instance.OpenHud(HudType.PanelRole, false, HudType.Level_PanelMain, true).BaseWin as PanelRoleController).InitData(heroData, true);
        }
    }

    /// <summary>
    /// Each of these four handlers shows one fixed GiftDatas entry in a gift HUD fetched with
    /// GetHud. None of them calls OpenHud.
    /// </summary>
    public void GiftBeginnerShow()
    {
        GiftData giftData = DataManager.GiftDatas.GetObject(1);
        (HudManager.Instance.GetHud(HudType.GiftFirst).BaseWin as Gift).Show(giftData, null, null);
    }

    public void GiftWeaponShow()
    {
        GiftData giftData = DataManager.GiftDatas.GetObject(29);
        (HudManager.Instance.GetHud(HudType.GiftWeapon).BaseWin as Gift).Show(giftData, null, null);
    }

    public void GiftRoleShow()
    {
        GiftData giftData = DataManager.GiftDatas.GetObject(11);
        (HudManager.Instance.GetHud(HudType.GiftJueSe).BaseWin as Gift).Show(giftData, null, null);
    }

    public void GiftXinBingShow()
    {
        GiftData giftData = DataManager.GiftDatas.GetObject(8);
        (HudManager.Instance.GetHud(HudType.GiftXinBing).BaseWin as Gift).Show(giftData, null, null);
    }

    /// <summary>
    /// Each gift button stays visible until its matching purchase flag is set; the REFRESH_GIFT
    /// message re-runs this check.
    /// </summary>
    void RefrshGiftShow()
    {
        BtnGiftFst.gameObject.SetActive(!GameRunningData.Instance.LuckyGiftIsBuy);
        BtnGiftWeapon.gameObject.SetActive(!GameRunningData.Instance.GoldWeaponSkinIsBuy);
    }

    /// <summary>
    /// Turns the free-slot time into minutes by integer division and raises 0 to 1, so the push is
    /// never scheduled for 0. Example: 90 gives 1 and 30 gives 0, which becomes 1.
    /// </summary>
    void CheckLotteryPush()
    {
        int time = SlotControler.GetFreeSlotTime() / 60;
        if (time == 0)
        {
            time = 1;
        }
        CallJavaManager.Instance.SetPushTime(1, time, "转盘可免费抽取", "转盘可免费抽取");
    }

    /// <summary>
    /// Looks for hero Id 2 or 4 among the bought heroes of group 100. If neither is found it opens
    /// role gift 11; otherwise it opens the hero panel.
    /// </summary>
    public void OnClickHeroPosBlank()
    {
        bool isHaveRetain = false;
        List<HeroData> heroDatas = HeroControler.Instance.GetAllBuyHeroData(100);
        foreach (HeroData hd in heroDatas)
        {
            if (hd.Id == 2 || hd.Id == 4)
            {
                isHaveRetain = true;
                break;
            }
        }
        if (!isHaveRetain)
        {
            GiftData gf = DataManager.GiftDatas.GetObject(11);

            (HudManager.Instance.OpenHud(HudType.GiftJueSe, false, HudType.None, true).BaseWin as Gift).Show(gf, null, null);
        }
        else
        {
            InvokeOpenToHero();
        }
    }

    /// <summary>
    /// Grants hero 82 first and returns early when it is already owned, so the rest runs only once
    /// per save. It then unlocks TJL types 10001 to 10025 and levels up to 49, sets CurrLevel to 50
    /// and saved Player_Level to 70, and adds gold, gems and fragments. Finally it saves and
    /// broadcasts a gold and gem refresh.
    /// </summary>
    void GiveTestData()
    {
        if (Util.IsHaveHero(82))
        {
            return;
        }

        Util.GetItem(Item_Type.Character, 82, 1);
        for (int i = 10001; i < 10026; i++)
        {
            GameRunningData.Instance.TJLScore.Add(i * 100 + 1);
            GameRunningData.Instance.TJLScore.Add(i * 100 + 2);
            GameRunningData.Instance.TJLScore.Add(i * 100 + 3);
        }

        for (int i = GameRunningData.Instance.CurrLevel + 1; i < 50; i++)
        {
            GameRunningData.Instance.LevelScore.Add(i, new bool[] { true, true, true });
        }

        GameRunningData.Instance.CurrLevel = 50;

        GameRunningData.SaveData(Pref_Key.Player_Level.ToString(), 70);

        Util.GetItem(Item_Type.Gold, 0, 100000000);
        Util.GetItem(Item_Type.Gem, 0, 100000000);
        foreach (WeaponData weaponData in DataManager.Weapons.Objects)
        {
            // Every weapon gets 1000 fragments under the key formed as weapon Id times 100 plus 1.
            FragmentUtils.AddFragment(Fragment_Type.Weapon, weaponData.Id * 100 + 1, 1000);
        }

        Util.GetItem(Item_Type.CharacterFragment, 201, 1000);
        Util.GetItem(Item_Type.CharacterFragment, 301, 1000);
        Util.GetItem(Item_Type.CharacterFragment, 401, 1000);
        GameRunningData.Save();
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());

    }

    /// <summary>
    /// Despite the name, this calls GameUIControler's InvokeOpenGift.
    /// </summary>
    public void OpenShopGem()
    {
        GameUIControler.m_pIns.InvokeOpenGift();
    }
}
