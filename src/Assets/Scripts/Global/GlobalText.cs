/// <summary>
/// Holds the game's display strings, format templates and text colors as static members, so any UI
/// code can read them without an instance. Most members are plain fields used as composite format
/// strings, with numbered placeholders filled by string.Format and inline [rrggbb]...[-] color tags
/// around highlighted values. A group of computed properties picks its text or color on each read,
/// from the current PGIAPManager.sharedInstance MobileType or Declaration value. TipsText draws a
/// random entry from DataManager.LoadingTips. No field is readonly, so a value reassigned at
/// runtime is seen by every reader.
/// </summary>
public class GlobalText
{
    /// <summary>
    /// Maps a quest type name to a template with one {0} slot. Defense, Money and Endless use a
    /// bare {0}, so formatting them returns just the argument's text. The indexer throws
    /// KeyNotFoundException for an unlisted name, so pass a listed key or use TryGetValue. Keys
    /// compare case-sensitively, so this dictionary must be queried with "Endless" and
    /// QuestTypeDesc with "EndLess".
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, string> QuestText =
        new System.Collections.Generic.Dictionary<string, string>
            {
                { "Escape", "{0}秒内抵达撤离点!" },
                { "Survive", "抵挡{0}波敌人的进攻!" },
                { "Defense", "{0}" },
                { "Boss", "击杀{0}!" },
                { "Money", "{0}" },
                { "Endless", "{0}" },
                { "Kill", "击杀{0}只敌人!" }
            };

    /// <summary>
    /// Not_Enough_Golds (with the trailing s) and Not_Enough_Gold are separate fields with
    /// different text, so callers must use the exact name.
    /// </summary>
    public static string Not_Enough_Golds = "当前金币不足，是否去购买礼包?";
    public static string Not_Enough_Gold = "当前金币不足!";
    public static string Not_Enough_SLB = "试炼币不足！";
    public static string LijiFuHuoGuanKan = "立即观看";
    /// <summary>
    /// Takes two arguments in order, {0} then {1}, joined by the fixed separator and suffix in the
    /// template.
    /// </summary>
    public static string warzoneFormat = "{0}·{1}区";
    public static string DailyAwardsTitle = "第{0}天";
    public static string DialogTitleTip = "提示";
    public static string DialogTip1 = "是否允许上传积分到服务器，用以进行游戏排行和获得丰厚奖励!";
    public static string DialogTip2 = "当前赛季即将结束，如在赛季结束前未能完成挑战，则积分不计入赛季中。是否继续挑战？";
    public static string DialogOk = "继续";
    public static string DialogClose = "返回";
    public static string Purchase_Fail = "购买失败";
    public static string Please_Try_Again = "真遗憾，您的购买失败了，何不再试一次？";
    public static string WeaponFragmentName = "碎片";
    public static string MainLineLockTips = "完成前置关卡后开启";
    /// <summary>
    /// UnLockTips and UnLockTips2 both take one argument but differ in their fixed wording, so they
    /// are not interchangeable.
    /// </summary>
    public static string UnLockTips = "通过 {0} 后解锁";
    public static string UnLockTips2 = "通过关卡 {0} 后解锁";
    public static string LevelZoneName = "第{0}章 {1}";
    public static string ChangeWeaponTip = "专属武器无法替换哦！";
    /// <summary>
    /// Needs three arguments. Formatting with a task name, 2 and 5 yields the colored prefix, then
    /// the name, then (2/5). Only the word inside [ffff00]...[-] is colored.
    /// </summary>
    public static string TaskButtonContent = "【[ffff00]主线[-]】{0}({1}/{2})";
    /// <summary>
    /// Takes only {0}. The name and the fixed suffix sit inside a second color tag, closed by the
    /// final [-].
    /// </summary>
    public static string TaskButtonFinishedContent = "【[ffff00]主线[-]】[00cc00]{0}(领取奖励)[-]";
    public static string TJLCountTips = "今日{0}/{1}";
    public static string QuestScorePassLevel = "通过关卡";
    public static string QuestScoreLife = "血量{0}以上";
    public static string QuestScoreSurvive = "护盾能量{0}/5以上";
    public static string QuestScoreTime = "用时不超过{0}秒";
    public static string QuestScoreEscape = "剩余时间超过{0}秒";
    /// <summary>
    /// The three difficulty templates each wrap {0} in a different color tag. Easy and Hard add a
    /// suffix inside the tag, while Simple shows the argument alone.
    /// </summary>
    public static string QuestFightingEasy = "[00ff00]{0}(简单)[-]";
    public static string QuestFightingSimple = "[ffff00]{0}[-]";
    public static string QuestFightingHard = "[ff0000]{0}(困难)[-]";
    public static string Shop_fragmentName = "{0}碎片";
    public static string Shop_vipLoginReward = "3）{0}登录奖励";
    public static string Shop_vipFighting = "5）战斗力提高{0}%";
    /// <summary>
    /// The numbering prefixes in the three Shop_vip strings are literal text. Shop_vipWeapon needs
    /// two arguments: {0} goes before the fixed word and {1} after the colon.
    /// </summary>
    public static string Shop_vipWeapon = "4）赠送{0}星武器：{1}";
    public static string BuyVIPSuccess = "恭喜成为{0}会员!";
    public static string InheritWarn_weaponTip = "[ffff00]{0}[-]的等级会回到1级哦！";
    public static string SimpleText_PlayLevelLimit = "不能高于战队等级";
    public static string BattleOverUpgrade_Unlock = "{0},快回去看看吧！";
    /// <summary>
    /// JiCheng and Inherit hold the same text but are separate fields, so editing one does not
    /// change the other.
    /// </summary>
    public static string JiCheng = "继承";
    public static string LijiLingqu = "立即领取";

    public static string FragmentWay_TJL = "世界Boss";
    public static string FragmentWay_NormalLevel = "关卡{0}";
    public static string FragmentWay_HardLevel = "精英关卡{0}";
    public static string FragmentWay_Slot = "贩卖机抽取";
    public static string FragmentWay_Gift = "礼包获取";
    public static string FragmentWay_Shop = "商城碎片购买";
    public static string FragmentWay_Shop2 = "商城购买";
    public static string FragmentWay_Shop3 = "试炼商店";

    public static string GiftRealPrice = "特价{0}元";
    public static string GiftRealPrice2 = "仅需{0}元即购买";

    public static string TousuText1 = "0000-00000000";
    public static string TousuText2 = "10000001";
    public static string TousuText3 = "官方唯一投诉热线.";
    public static string TousuText4 = "7X24";
    public static string TousuText5 = "10000002";

    public static string TargetKill = "还需消灭[ffd200]{0}[-]个敌人";
    /// <summary>
    /// Formatting with (2, 5) renders 2/5 inside the [ffd200] color span between the fixed words.
    /// TargetSurviveText gives the same colored pair without the surrounding words.
    /// </summary>
    public static string TargetSurvive = "第[ffd200]{0}/{1}[-]波";
    public static string TargetSurviveText = "[ffd200]{0}/{1}[-]";
    public static string TargetEscapeTipText = "毒气[ffd200]{0}[-]秒后来袭，赶快突围！";
    public static string TargetSurviveTipText = "守住护盾，别让敌人突破防线";
    public static string TargetBossOne = "击杀[ffd200]{0}[-]";
    public static string TargetBoss = "还需击杀[ffd200]{0}[-]个Boss";
    public static string TargetBoss_Guide = "找到[ffd200]龙翼[-]";
    public static string TargetSpawnDelayTime = "距离下一波还剩[ffd200]{0}[-]秒";
    /// <summary>
    /// The percent sign is a literal character after {0}, since string.Format gives % no meaning
    /// here. Pass the already-scaled number: 40 shows as 40%, while 0.4 would show as 0.4%.
    /// </summary>
    public static string TargetProgressText = "进度：{0}%";
    /// <summary>
    /// The trailing s after the colored {0} is literal text, so the argument should be a plain
    /// number of seconds.
    /// </summary>
    public static string TargetTJL = "还剩[ffd200]{0}[-]s时间";

    public static string Partner = "伙伴";
    public static string Hero = "主角";
    public static string Weapon = "武器";
    public static string Info = "信息";
    public static string UpgradeLevel = "升级";
    public static string UpgradeStar = "升星";
    public static string Inherit = "继承";
    public static string Skin = "皮肤";
    public static string EquipWeapon = "武器";

    public static string EndLess = "无尽试炼";
    public static string Gift = "礼包";
    public static string Slot = "贩卖机";
    public static string JueJin = "掘 金";
    public static string Shop = "商 城";
    public static string Setting = "游戏设置";
    public static string Instruction = "操作说明";

    public static string VIPLeft = "剩余{0}天";
    public static string LevelText = "{0}/{1}";
    /// <summary>
    /// Needs three arguments: the remaining count, a colored name, and the quantity after x.
    /// SlotRewardText takes the same three and differs only in the fixed word after {1}.
    /// </summary>
    public static string SlotRewardFragText = "再抽{0}次送[ffe400]{1}[-]碎片x{2}！";
    public static string SlotRewardText = "再抽{0}次送[ffe400]{1}[-]x{2}！";
    public static string NotFavoriteWeapon = "非专属武器";
    
    public static string RegistSuccess = "注册成功";
    public static string NameHasUsed = "好可惜，这么好的名字已被使用过了，换个试试看！";
    public static string FormatError = "用户名格式不正确！";
    public static string NetworkConnectionFailed = "咦，网络好像有问题？快去更换信号通畅的网络吧！";
    public static string NotEnoughTimes = "今日次数已用完，请明日再战！";
    public static string TJLCountdownTime = "休息一下再来战斗吧！";
    public static string LevelNotOpened = "关卡尚未开启！";
    public static string NameIsNull = "用户名不能为空，请输入用户名！";
    /// <summary>
    /// The 8 in this message is literal text, not a placeholder.
    /// </summary>
    public static string NameIsToLong = "用户名不能多于8个字符！";
    public static string NameHasSpace = "用户名内有空格，请去掉空格！";
    public static string NameIsAllNum = "用户名不能是纯数字，请加入汉字或拼音！";
    public static string NameIsDisharmony = "名字内有不和谐的词语哦，换个试试看！";
    public static string BigWheelMax = "今天的抽奖次数已达到上限，请明天再来吧！";
    public static string BigWheelNoTimes = "抽奖次数不足";
    public static string InputRedeemCode = "请输入激活兑换码！";
    public static string RedeemCodeError = "输入的激活有误，请检查！";
    public static string NoGift = "暂无礼包，去收集碎片吧！";
    /// <summary>
    /// The \n embeds a line break in the message.
    /// </summary>
    public static string ConnectFail = "当前网络信号不好，\n请更换通畅的网络连接";
    /// <summary>
    /// Needs five arguments. {2:D2} and {3:D2} zero-pad to two digits, so an hour of 9 and a minute
    /// of 5 render as 09:05. D2 only accepts integral types, so passing a float or double for those
    /// two throws FormatException.
    /// </summary>
    public static string SeasonTime = "赛季持续至{0}月{1}日{2:D2}:{3:D2}，还有{4}结束";
    public static string NoSeasonTime = "当前赛季已结束，下一赛季即将开启！";
    public static string HardLevelNotOpened = "精英关卡未开启!";
    public static string EndlessNotOpened = "无尽试炼未开启!";
    public static string BigWheelNotOpened = "大转盘未开启!";
    public static string ShowPoJie = "版本验证失败\n请使用正版!";
    public static string ShowPoJie1 = "您手机里安装了{0}\n请卸载后重新打开!";
    public static string ChangeTeamPosTip1 = "队长位置不能空置!";
    public static string GiftGoldWeaponSuccess = "恭喜获得黄金武器礼包!";
    public static string GiftTeamExpSuccess = "恭喜获得战队经验礼包!";
    public static string FuHuoRmbDesc1 = "马上就要过关了，是否进行{0}元复活，并获得";
    public static string RmbDesc1 = "{0}元";
    public static string GoldDesc1 = "金币x{0}";
    public static string GemDesc1 = "钻石x{0}";
    public static string ExpDesc1 = "经验x{0}";
    public static string NumDesc1 = "x{0}";
    public static string LockDesc1 = "{0}级解锁";
    public static string SaveTeamPosSucc = "队伍配置成功!";

    public static string TipGirlGift1 = "甩卖，甩卖，今天特价哦！";
    public static string TipGirlGift2 = "这是我们最新尖端装备，\n可以极大的增强你的战斗力。";
    public static string TipGirlLottery1 = "运气不错哦。";
    public static string TipGirlLottery2 = "耶，史诗品质。";
    public static string TipGirlLottery3 = "哇哦，传说品质。";

    /// <summary>
    /// Holds three entries. TipCombo2 and TipCombo3 repeat its first two as separate fields, so
    /// changing one copy does not update the other.
    /// </summary>
    public static string[] TipCombo1 = new string[] { "好强势的进攻，一鼓作气击垮敌人", "重创敌人！", "哇....下手好重..." };
    public static string TipCombo2 = "好强势的进攻，一鼓作气击垮敌人";
    public static string TipCombo3 = "重创敌人！";

    public static string[] TipEnterBattle = new string[] { "进入战区，侦测到大量敌人。", "基地遭到不明怪兽袭击，快速前往支援" };
    public static string TipBoss = "侦测到强烈能量源，请小心！";
    public static string TipBossDie = "敌方老大干掉了，漂亮";
    public static string TipDie = "哇，不行了，快救救我们。";

    /// <summary>
    /// Only five keys are listed. QuestText has Defense and Money, which are missing here, so
    /// indexing this dictionary with those keys throws KeyNotFoundException.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, string> QuestTypeDesc =
        new System.Collections.Generic.Dictionary<string, string>
            {
                { "Kill", "扫荡" },
                { "Boss", "Boss" },
                { "Escape", "逃脱" },
                { "Survive", "生存" },
                { "EndLess", "无尽" }
            };

    /// <summary>
    /// Re-evaluated on every read and returns an independently chosen tip each time, so keep the
    /// result if the same tip must appear twice.
    /// </summary>
    public static string TipsText
    {
        get
        {
            // The int overload of Random.Range excludes its upper bound, so a count of 4 gives an
            // index from 0 to 3. The list must hold at least one tip: Range(0, 0) returns 0, and
            // indexing an empty list throws.
            int count = DataManager.LoadingTips.Objects.Count;
            return DataManager.LoadingTips.Objects[UnityEngine.Random.Range(0, count)].Tip;
        }
    }

    /// <summary>
    /// Chosen on every read. DX gets {0} wrapped in a color tag with spaces, and any other
    /// MobileType gets plain text. Both variants take the same two arguments, so callers format
    /// them the same way.
    /// </summary>
    public static string Not_Enough_Gems
    {
        get
        {
            if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.DX)
            {
                return "当前水晶不足，是否花费 [ffff00]{0}[-] 元购买{1}水晶?";
            }
            return "当前水晶不足，是否花费{0}元购买{1}水晶?";
        }
    }

    /// <summary>
    /// Returns the same template as RmbDesc1 on every read, whatever the platform.
    /// </summary>
    public static string BuyPrice
    {
        get
        {
            return "{0}元";
        }
    }

    /// <summary>
    /// GouMaiQueding, GouMaiShengji, GouMaiJiCheng, LijiGouMai and LijiFuHuo share one pattern. A
    /// Declaration of exactly 1 selects the first label, and any other value selects the second.
    /// </summary>
    public static string GouMaiQueding
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1)
            {
                return "确定";
            }
            return "购买";
        }
    }

    public static string GouMaiShengji
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1)
            {
                return "升级";
            }
            return "购买";
        }
    }

    /// <summary>
    /// With Declaration 1 this returns the same text as the JiCheng and Inherit fields.
    /// </summary>
    public static string GouMaiJiCheng
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1)
            {
                return "继承";
            }
            return "购买";
        }
    }

    /// <summary>
    /// With Declaration 1 this returns the same text as the LijiLingqu field.
    /// </summary>
    public static string LijiGouMai
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1)
            {
                return "立即领取";
            }
            return "立即购买";
        }
    }

    public static string LijiFuHuo
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1)
            {
                return "立即复活";
            }
            return "立即购买";
        }
    }

    /// <summary>
    /// The IOS check runs first, so IOS gets an empty string even when Declaration is 1. Only a
    /// non-IOS type with Declaration 1 gets the two-placeholder template. Formatting an empty
    /// template returns an empty string, so callers can format it without checking.
    /// </summary>
    public static string GiftBuyTips
    {
        get
        {
            if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.IOS)
            {
                return string.Empty;
            }
            if (PGIAPManager.sharedInstance.Declaration == 1)
            {
                return "尊敬的用户，点击领取即同意够买{0}，信息费{1}元，客服电话：0000-00000000";
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Follows the Not_Enough_Gems pattern: DX gets {0} wrapped in spaces and a color tag. Both
    /// variants take one argument.
    /// </summary>
    public static string ZhouMoText
    {
        get
        {
            if (PGIAPManager.sharedInstance.MobileType == PGIAPManager.Mobile_Type.DX)
            {
                return "仅需 [ffff00]{0}[-] 元。";
            }
            return "仅需{0}元。";
        }
    }

    /// <summary>
    /// Holds five entries, the same count as WeaponNameBottomColor, so one index picks a matching
    /// top and bottom pair. Any index of 5 or more throws IndexOutOfRangeException.
    /// </summary>
    public static UnityEngine.Color[] WeaponNameTopColor = new UnityEngine.Color[]
    {
        new UnityEngine.Color(1f, 1f, 1f),
        new UnityEngine.Color(0.5647059f, 1f, 0.30980393f),
        new UnityEngine.Color(0.5137255f, 1f, 1f),
        new UnityEngine.Color(1f, 0.49019608f, 0.92156863f),
        new UnityEngine.Color(1f, 0.99607843f, 0.70980394f)
    };

    public static UnityEngine.Color[] WeaponNameBottomColor = new UnityEngine.Color[]
    {
        new UnityEngine.Color(0.3372549f, 0.3372549f, 0.3372549f),
        new UnityEngine.Color(0.105882354f, 0.7490196f, 0f),
        new UnityEngine.Color(0f, 0.23529412f, 1f),
        new UnityEngine.Color(0.42352942f, 0f, 1f),
        new UnityEngine.Color(1f, 0.5176471f, 0f)
    };

    /// <summary>
    /// ComboTopColor holds three identical entries, and ComboBottomColor likewise, so any index
    /// from 0 to 2 returns the same color.
    /// </summary>
    public static UnityEngine.Color[] ComboTopColor = new UnityEngine.Color[]
    {
        new UnityEngine.Color(1f, 1f, 1f),
        new UnityEngine.Color(1f, 1f, 1f),
        new UnityEngine.Color(1f, 1f, 1f)
    };

    public static UnityEngine.Color[] ComboBottomColor = new UnityEngine.Color[]
    {
        new UnityEngine.Color(1f, 0.7254902f, 0.30980393f),
        new UnityEngine.Color(1f, 0.7254902f, 0.30980393f),
        new UnityEngine.Color(1f, 0.7254902f, 0.30980393f)
    };

    /// <summary>
    /// Holds only three entries, so its valid index range (0 to 2) is smaller than that of the
    /// weapon name color arrays.
    /// </summary>
    public static UnityEngine.Color[] WeaponQualityColor = new UnityEngine.Color[]
    {
        new UnityEngine.Color(0.6627451f, 0.5568628f, 0.47843137f),
        new UnityEngine.Color(1f, 1f, 1f),
        new UnityEngine.Color(1f, 0.93333334f, 0.25490195f)
    };

    /// <summary>
    /// Builds a new Color on each read. Declaration 1 gives an opaque gray, and any other value
    /// gives opaque white. UpgradeColor follows the same rule with a slightly lighter gray.
    /// </summary>
    public static UnityEngine.Color TipColor
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1)
            {
                return new UnityEngine.Color(0.4f, 0.4f, 0.4f, 1.0f);
            }
            return new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    public static UnityEngine.Color UpgradeColor
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1)
            {
                return new UnityEngine.Color(0.44f, 0.44f, 0.44f, 1.0f);
            }
            return new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }
}
