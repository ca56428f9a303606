using UnityEngine;

/// <summary>
/// 此文件包括 服务器端与客户端的枚举数据类型  以及服务器端所需数据结构类型
/// </summary>

#region 服务器端 与 客户端 的枚举数据类型
/// <summary>
/// 登录账型
/// </summary>
public enum AccountType
{
    /// <summary>
    /// These values are shared by server and client, so keep each number fixed. 6 to 10 are unused
    /// and the numbered types start at 11.
    /// </summary>
    ANONYMOUS = 0,
    REGISTERED = 1,
    SINA_WEIBO = 2,
    QQ = 3,
    QQ_WEIBO = 4,
    ND91 = 5,
    TYPE1 = 11,
    TYPE2 = 12,
    TYPE3 = 13,
    TYPE4 = 14,
    TYPE5 = 15,
    TYPE6 = 16,
    TYPE7 = 17,
    TYPE8 = 18,
    TYPE9 = 19,
    TYPE10 = 20   
}
/// <summary>
/// 服务器地址环境   正式服   测试服
/// </summary>
public enum DB_ENV
{
    PRD = 0,
    DEV = 1
}

/// <summary>
/// 服务器端   主要是接口调用   客户端  公用
/// 每日抽奖活动类型
/// </summary>
public enum DailyData_Type
{    
    /// <summary>
    /// Like AchievementType, Level_Type and VIPFLAG, this enum starts at 1, so an unset field of
    /// its type holds 0, which has no name here.
    /// </summary>
    WeaponUpgrades = 1,//武器强化   完成一次武器升级消耗super top2随机新手礼包
    HeroUpgrades = 2,//人物角色强化   完成一次角色升级消耗super top2随机新手礼包
    Level = 3,//关卡   完成一次过关消耗super top2随机新手礼包
    Level_Hard = 4,//困难关卡   完成一次过关消耗super top2随机新手礼包
    TJLBossGold = 5,//完成一次铜钱帮 击杀本关boss得一个super top2随机新手礼包
    TJLBossE = 6,//完成一次能源帮 击杀本关boss得一个super top2随机新手礼包
    TJLBossWeapon = 7,//完成一次重火力杀本关boss得一个了TOP2玩法的新手武器随机新手礼包，玩法的新手属于TOP3玩法的新手武器
    BigWheel = 8,//转大转盘消耗1个super top2随机新手礼包
    Slot = 9,//大转盘转一次消耗一个super top2随机新手礼包
    Endless = 10//迷宫关卡结束/死亡时就随机赠送一个一次性礼包
}

/// <summary>
/// 服务器端 主要是接口调用   客户端  公用
/// 活动类型（成就）
/// </summary>
public enum AchievementType
{
    Kill=1,//累计杀僵尸数量
    Boss=2,//累计杀BOSS数量
    PlayTime=3,//累计游戏时间
    Day=4,//累计游戏天数
    WeaponOwn=5,//累计拥有阶级X武器数量
    WeaponUpgrades=6,//累计进行武器升级次数
    HeroUpgrades=7//累计进行人物升级次数
}

/// <summary>
/// 碎片道具的类型 （1角色碎片  2武器碎片
/// </summary>
public enum Fragment_Type
{
    /// <summary>
    /// Hero is 0 and Weapon is 1, so stored values use 0 for hero fragments and 1 for weapon
    /// fragments.
    /// </summary>
    Hero = 0,
    Weapon = 1,
}

/// <summary>
/// 掉落的物品类型
/// </summary>
public enum Item_Type
{
    /// <summary>
    /// None is -1, so an unset Item_Type field defaults to 0, which is Gold, not None.
    /// </summary>
    None = -1,//无
    Gold = 0,//金币
    Gem = 1,//钻石
    CharacterFragment = 2,//人物碎片
    WeaponFragment = 3,//武器碎片
    Item_Type4 = 4,//无
    Item_Type5 = 5,//无
    Character = 6,//人物角色
    Weapon = 7,//武器
    Item_Type8 = 8,//无
    Item_Type9 = 9,//无
    Item_Type10 = 10,//无
    Fighting = 11,//战力

    Experience = 12, //玩家(账号)经验
    HardLevel = 13,//困难关卡钥匙
    Item_Type14 = 14,//无
    Upgrade= 15,//升级物品
    /// <summary>
    /// 碎片，金币，宝石，角色，等都有
    /// </summary>
    Entity = 16,
    /// <summary>
    /// 幸运转盘
    /// </summary>
    Lottery = 17,
    /// <summary>
    /// 时限武器标识(2017-4-13修复：当这个TYPE对应的道具的累积值大于0，则表示有正在赠送的时限武器。，原因是前端逻辑会判断一个道具的累计值大于0则会构造出该道具的预制并使用，在此时用TYPES了）
    /// </summary>
    VipWeaponBuff=18,
    /// <summary>
    /// 时限武器开启标识
    /// </summary>
    VipWeaponOwn=19,

    EndlessGold=20,//无尽关内的抢到的金币总和

    VIP = 21,
    GoldWeaponSkin = 22,

    /// <summary>
    /// This is an alias with the same value, 3, as WeaponFragment, so the two compare equal.
    /// </summary>
    Weapon_Fragment = WeaponFragment,//武器碎片（商城）
    WeaponInEndless = 23,//无尽商店的武器（商城类型/100）
    Shen = 29,//神器：屠尸者
    /// <summary>
    /// The shelf type is 400 plus the login day, so login day 3 gives 403.
    /// </summary>
    Gift = 400,//商城碎片货架（类型为 400+登录天）
    /// <summary>
    /// BoxWow has the same value, 23, as WeaponInEndless. A cast from 23 cannot tell them apart,
    /// and ToString on either may return either name.
    /// </summary>
    BoxWow = 23,//礼盒（转盘奖励）
}

/// <summary>
/// 关卡类型
/// </summary>
public enum Level_Type
{
    Level_normal = 1,//普通关卡
    Level_TJL = 2,//铜钱帮挑战
    /// <summary>
    /// This is an alias of Level_TJL, so both names mean 2.
    /// </summary>
    TJL = Level_TJL,//铜钱帮挑战
    Level_hard = 3,//困难关卡
    Level_Endless = 4//无尽
}

/// <summary>
/// VIP类型  IOS PC Android
/// </summary>
public enum VIP_Type
{
    None=0,
    QTVIP=1,
    BYVIP=2,
    HJVIP=3,
    ZSVIP=4,
}

/// <summary>
/// VIP框  IOS PC Android  Config
/// </summary>
public enum VIPFLAG
{
    VIP1 = 1,
    VIP2 = 2,
    VIP3 = 3,
    VIP4 = 4,
}

#endregion

#region 服务器端  要用的数据结构类型
/// <summary>
/// 刮刮乐票型
/// </summary>
public enum TICKET_TYPE
{
    Cu = 0,
    Ag = 1,
    Au = 2
}

#endregion

#region 客户端端 独有的枚举数据类型
/// <summary>
/// 游戏场景类型
/// </summary>
public enum SceneName
{
    MainMenu = 0,
    Level = 1,
    Battle = 2,
}

/// <summary>
/// 事件命令类型
/// </summary>
public enum MSG_HUD
{
    /// <summary>
    /// Listeners subscribe with the member's ToString() as the event key, as TeamUIControler does.
    /// Renaming a member changes its key, and both sides must use the same name.
    /// </summary>
    OPEN_HUD = 0, //打开Hud窗口
    CLOSE_HUD = 1, //关闭hud窗口
    HERO_UPGRADE = 2, //角色升级
    WEAPON_UPGRADE = 3, //武器升级
    LEVEL_UPGRADE = 4,//关卡升级
    HERO_FRAGMENT_GET = 5,//角色碎片获得成功
    HERO_BUY_SUCCESS = 6, //购买英雄成功
    WEAPON_FRAGMENT_GET = 7,//武器碎片获得成功
    WEAPON_BUY_SUCCESS = 8, //购买武器成功
    WEAPON_INHERIT_CHANGE = 9, //武器传承
    WEAPON_CHANGE_SUCCESS = 10, //更换武器
    HERO_CHANGE_SUCCESS = 11, //更换角色
    SLOT_BUIDFRAGMENT_SUCCESS = 12,

    REFRESH_TJ_SIZE = 13, //铜钱大小刷新
    REFRESH_GOLD_AND_GEM = 14,
    REFRESH_FIGHTING = 15,//刷新战斗力
    REFRESH_SYSTEM_PROMPT = 16,
    REFRESH_GIFT = 17,//刷新礼包
    REFRESH_PLAY_EXPERIENCE = 18,//刷新玩家经验值
    REFRESH_EQUIPE_WEAPON = 19,//装备武器后刷新界面
    REFRESH_SLOT_REWARD = 20,//刷新老虎机次数

    REFRESH_SERVICE_DATA = 21,

    REFRESH_CAMERA = 22,
    //迷宫生成通知
    ENDLESS_LEVEL_FINISH = 23,
    ENDLESS_SELECT_CENG = 24,
    ENDLESS_MSG_CHANGELEVEL = 25,

    SHOW_DAMAGEEFFECT = 26,
    SHOW_GO = 27,
    ADD_COMBO = 28,
    CHARACTER_DIE = 29,
    ON_STAGE_COMPLETE = 30,
    QUEST_FINISH = 31,//任务完成
    BATTLE_PLAY_TIME_TICK = 32,
    REFRESH_WEAPON_BUTTON = 33,
    BATTLE_COMPLETE = 34,//一关战斗结束
    GUIDE_OVER = 35,//新手教程结束
    GUIDE_LEVELSTART_OVER= 36,//新手教程结束
    UPDATE_AUTO_BETTLE=37,//更新自动战斗按钮
    STOP_SLOT_MUSIC =38,
    SPECIFICFUNTION_CONN_SUCCESS = 39,
    REFRESH_RANK_TAB_PROMPT=40,
    REFRESH_GLORY_UI=41,
    REFRESH_TOP_VIP =42,
    REQUEST_FINISH=43,//接口请求返回完成
    REGIST_SUCCESS=44,//接口请求返回完成
    REGIST_FAIL = 45,//接口请求返回完成
    REFRESH_MAIL=46,
    WEBVIEW_CALLBACK=47,
    GUIDE_SKIP=48,//新手教程结束
    REFRESH_SLOT_TIME=49,
    REFRESH_JUEJIN_TIME=50,
    REFRESH_TEAM_POS=51,
    SELECTED_HERO_IN_PANELHERO = 52,//选择舰长
    REFRESH_TEAM_SKIN=53,
    VIP_REFRESH=54,//VIP状态刷新
    SHOW_GIRL_TIP=55,//播放毒蜘蛛的广播
}

/// <summary>
/// Hud窗口类型
/// </summary>
public enum HudType
{
    None = 0,

    PanelTJLQuest=1,
    /// <summary>
    /// The members after PanelTJLQuest take consecutive values. PanelTouSu's explicit 8 equals its
    /// position, so inserting a member above it would make two members share a value. Inserting
    /// anywhere shifts every later value.
    /// </summary>
    PanelQuest, //成就窗口
    PanelLoading, //载入界面
    PanelSimpleDialog, //对话
    PausePanel, //暂停菜单按钮
    LoadingMask,
    PanelWeaponInherit,//武器传承界面
    PanelTouSu = 8,//投诉战界面
    PanelExit,//退出界面
    PanelDailyAwards,//每日奖励
    PanelSetting,//设置
    Level_PanelMain,//关卡主界面
    PanelGuide,//新手指引
    PanelDialog,
    GiftFirst, //首冲
    GiftWeapon,
    GiftFuHuoFirst,//复活满血
    PanelBattleStats, //超出战力计算
    PanelHero,
    GiftHero,
    PanelWeapon, //武器
    PanelMedal,
    PanelMap,
    PanelGift,//金币不足，礼包
    PanelGetWeapon,//获得武器
    PanelEndlessShop,
    PanelGetHero,
    GiftDailyFree, //每日免费
    PanelTJL,
    PanelShop, //商城
    PanelChangeHero, //替换Hero

    PanelMailInfo, //邮件信息
    GiftFuHuo, //复活
    PanelWeaponSelect,//武器选择
    PanelChangeWeapon, //替换武器
    PanelWeaponInfo,
    PanelSlot, //老虎机
    PanelTeam, //队伍配置
    PanelHeroInfo,
    PanelActive,//领奖
    PanelBig_Wheel, //抽奖
    PanelMail,   //邮箱
    PanelSlotResult, //王者归来
    PanelUserInfo,
    BattleOverUpgrade,//战斗结算页面
    
    GiftVipBox,//VIP礼包
    PanelSlotShow, //老虎机展示界面
    PanelEndLess,
    PanelAchievement,//成就
    PanelEndlessQuest,//无尽任务
    PanelBattleStatsEndless, //无尽战斗战力
    GiftFuHuoEndless,//无尽复活
    PanelJueJin,//倒数计时
    PanelJueJining,//觉进中
    GiftVip_Baiyin,
    GiftXinBing,//新兵礼包
    PanelRole,//角色配置
    PanelTeamPos,//队伍配装
    GiftVip,
    GiftJueSe,//角色礼包
    PanelBuyRole,//购买角色
    GiftExp,//经验礼包
    GiftBanJia,//搬家礼包
    GiftZunXiang,//尊享礼包
    GiftJueSeXt,//特训角色
    PanelComfirm,//提示面板
    GiftFree,//免费礼包
    GiftShouChong,//首冲礼包

}

/// <summary>
/// 武器类型
/// </summary>
public enum WeaponType
{
    Dao = 0,//刀  冲刺斩
    Machinegun = 1,//机枪  火力压制
    JTL = 2,//加特林  铜钱
    Energy = 3,//能源  神殿
    Sniper = 4,//狙击  爆头
    RPG = 5//火箭炮  轰炸
}

/// <summary>
/// Hero的状态机
/// </summary>
public enum HeroState
{
    /// <summary>
    /// 其他
    /// </summary>
    Other = 1000,
    /// <summary>
    /// 僵尸撞击后被击退状态（小怪，boss，elite等都可以产生）
    /// </summary>
    KnockBacking = 1001,
    /// <summary>
    /// 主角出场状态
    /// </summary>
    Appearing = 1002,
    /// <summary>
    /// 滚动翻滚状态
    /// </summary>
    Rolling = 1003,
    /// <summary>
    /// 刀技能攻击状态
    /// </summary>
    DaoSkill = 1004,
    /// <summary>
    /// 自动射击模式
    /// </summary>
    AutoAttack = 1005,
    /// <summary>
    /// 僵尸攻击表水泥/木桩状态时 切换过去的状态（停止自动瞄准）
    /// </summary>
    Breaking = 1006,
    /// <summary>
    /// 武器技能
    /// </summary>
    WeaponSkill = 1007,
    /// <summary>
    /// 近体攻击
    /// </summary>
    MeleeAttack = 1008,
    //无尽战斗状态
    EndLessRun = 2020,
}

/// <summary>
/// 角色的类型
/// </summary>
public enum CharacterType {
    /// <summary>
    /// 其他
    /// </summary>
    Other = 0,
    /// <summary>
    /// 小怪
    /// </summary>
    OrdinaryZombie = 1,
    /// <summary>
    /// BOSS
    /// </summary>
    BossZombie = 4,
    /// <summary>
    /// 精英怪
    /// </summary>
    EliteZombie = 8,
    /// <summary>
    /// 主角
    /// </summary>
    ZhuJue = 100,
    /// <summary>
    /// 伙伴
    /// </summary>
    HuoBan = 200
}


/// <summary>
/// Hero技能类型
/// </summary>
public enum HeroSkillType
{
    Weapon1Skill = 1,//武器1技能（刀技能）
    Weapon2Skill = 2,//武器2技能
    UniqueSkill = 3,//绝技技能(丧尸炸弹)
}

/// <summary>
/// 关闭Hud窗口的模式
/// </summary>
public enum HudDestroyType
{
    /// <summary>
    /// Hide is implicitly 1.
    /// </summary>
    Destroy = 0,
    Hide,
}

/// <summary>
/// Hud窗口层级关系
/// </summary>
public enum HudLevelType
{
    /// <summary>
    /// 最低级， 无用
    /// </summary>
    None = 0,

    /// <summary>
    /// 正常级
    /// </summary>
    Default = 1,

    /// <summary>
    /// UI层级，一般界面，全屏背景级 ， 同一时刻只能存在一个，用后销毁
    /// </summary>
    UI = 2,
    /// <summary>
    /// UI层级， 一些特殊对话的小窗口
    /// </summary>
    DialogUI = 3,
}

/// <summary>
/// 客户端 Player Prefs 中 取值的key
/// </summary>
public enum Pref_Key {
    /// <summary>
    /// 整个游戏数据
    /// </summary>
    GameRunningData = 0,
    /// <summary>
    /// 铜钱 次数
    /// </summary>
    TJLTypeCount = 1,
    GoldLevel_Record = 2,//最近进入的关卡
    RankRefreshTime = 3,//排行榜刷新时间
    WarZone = 4,//军区
    /// <summary>
    /// 购买金币 武器新手礼包弹出标志位
    /// </summary>
    WeaponBuyPrompted = 5,
    ShowGuide = 6,
    /// <summary>
    /// 战力值
    /// </summary>
    Fighting = 7,
    /// <summary>
    /// 购买过任意 VIP
    /// </summary>
    HasVIP = 8,
    /// <summary>
    /// 购买过了青铜至尊
    /// </summary>
    VIP1 = 9,
    /// <summary>
    /// 购买过了白银至尊
    /// </summary>
    VIP2 =10,
    /// <summary>
    /// 购买过了黄金至尊
    /// </summary>
    VIP3 = 11,
    /// <summary>
    /// 购买过了钻石至尊
    /// </summary>
    VIP4 = 12,
    /// <summary>
    /// 免费转动老虎机计数
    /// </summary>
    SlotCount=13,
    /// <summary>
    /// 老虎机 次数统计
    /// </summary>
    SlotRewardCount=14,
    OneSlotCount=15,
    TenSlotCount=16,
    DailyAward_LastWitch = 17,
    /// <summary>
    /// 领取每日奖励的标志
    /// </summary>
    DailyAward_HasReceived = 18,
    Player_Level = 19,
    Player_Experience = 20,
    Zone_StarReward = 21,
    HardLevelCount = 22,
    HardLevelResetCount = 23,//困难关卡，今日刷新剩余次数
    LoginDay = 24,
    USER_ID = 25,
    USER_Name = 26,
    USER_IconID = 27,
    USER_IDCode = 28,
    BigWheelLottery = 29,
    BigWheelTimes = 30,
    MailIsCheck = 31,
    ShopBuy_Fragment_New = 32,
    Last_Level = 33,
    FreeSlot_One_New = 34,
    TJLCoolDownTime = 35,
    DailyTask_New = 36,
    ShiYongWFZ = 37,
    ShiYongWFZF = 38,
    EndlessLevel = 39,
    EndlessScore = 40,
    EndlessAttributes=41,//无尽属性
    EndlessOther=42,//无尽其他
    EndlessGold=43,
    RankTip=44,//排行版奖励
    SeasonEndTime=45,//赛季结束结束时间
    ShowActive = 46,//活动界面显示参数
    RewardedVideoTime = 47,//视频奖励领取时间
    JueJin = 48,//觉进次数
    SlotsResult = 49,
    VipRewardReceiveDate = 50,//VIP每日领取时间
    HxJsonStr=51,

}

/// <summary>
/// 领取每日免费武器 的状态标志位
/// </summary>
public enum AutoButton_Flag {
    HIDE = 0,//自动按钮隐藏
    CAN_USE = 1,//可以使用   这时候底下会有个 提示按钮   点这个按钮 会直接发送 自动战斗的触发状态
    BUY = 2//金币不足切换为购买自动战斗弹出弹出界面， 确定 或者 领取了免费自动战斗就会把状态切换回 CAN_USE   这时候底下会有个 提示按钮   点这个按钮 会直接发送 自动战斗的触发状态
}

/// <summary>
/// 礼包弹窗 类型
/// </summary>
public enum GiftPop_TYPE
{
    MAIN=1,
    WEAPON=2
}

/// <summary>
/// 英雄ICon框  弹出的panel //初次登录  点击礼包打开英雄  点击角色头像打开角色Panel
/// </summary>
public enum HeroIconScriptPanelFlag
{
    None = -1,
    PanelHero=1,
    PanelGetHero=2,
    PanelChangeHero=3

}


/// <summary>
/// 准星类型
/// </summary>
public enum ZombieAttackMode {
    /// <summary>
    /// 怪物为螺丝
    /// </summary>
    Static = 1,
    /// <summary>
    /// 怪物  落地
    /// </summary>
    Free = 2,
    /// <summary>
    /// 触碰警戒区
    /// </summary>
    Passive = 3,
    /// <summary>
    /// 可以攻击
    /// </summary>
    Attacking = 4,
    /// <summary>
    /// 没用？
    /// </summary>
    Guard = 5,
    /// <summary>
    /// 怪物攻击水泥
    /// </summary>
    Break = 6

}

public enum Anti_Crack_TYPE
{
    GOLDSIZE = 1,
    GEMSIZE = 2    
}

/// <summary>
/// 玩家角色
/// </summary>
public enum Gender
{
    UNKNOW = 0,
    MALE = 1,
    FEMALE = 2,
}

/// <summary>
/// 强制规定背包里有
/// </summary>
public enum Heroes
{
    mht = 2,
    dt = 3,
    xt=4,
}

/// <summary>
/// 除特训外都是基因破解权限
/// </summary>
public enum QYSpecificFunction
{
    /// <summary>
    /// Each member except NONE is a single bit, so flags combine with | and are tested with &amp;.
    /// SPE_10 is 1 &lt;&lt; 10, which is 1024.
    /// </summary>
    Pirate =           1,     //海盗
    TEL = 1 << 1,             //地铁
    Slot = 1 << 2,            //投币机
    Push = 1 << 3,            //推送
    Active = 1 << 4,          //运营活动
    Declaration = 1 << 5,     //申明
    ShowOpenGift = 1 << 6,    //直接弹出神秘礼包 
    GiftBoxClilider = 1 << 7, //物资箱滑动包
    SuperGiftBoxClilider = 1 << 8,//超值箱滑动包
    DHM = 1 << 9,                 //等会明

    SPE_10=1 << 10,//特训角色

    /// <summary>
    /// In two's complement, -1 has every bit set. A test with (NONE &amp; flag) != 0 is therefore
    /// true for every flag.
    /// </summary>
    NONE =-1//如果是第一次点击登录按钮 会走这个case   因为连接接口是隔了一秒才连接  

}

/// <summary>
/// 推荐礼包类型
/// </summary>
public enum Recommend_Type {
    /// <summary>
    /// 人物角色礼包
    /// </summary>
    HeroGift = 0,
    /// <summary>
    /// 伙伴礼包
    /// </summary>
    PartnerGift =1 ,
    /// <summary>
    /// 武器礼包
    /// </summary>
    WeaponGift = 2,
    /// <summary>
    /// VIP商店
    /// </summary>
    VIPShop =3
}

/// <summary>
/// 武器配备状态
/// </summary>
public enum WeaponEquipeFlag {
    /// <summary>
    /// 未被装备
    /// </summary>
    None = 0,
    /// <summary>
    /// 已安装  角色
    /// </summary>
    Equipe = 1,
    /// <summary>
    /// 已安装  伙伴
    /// </summary>
    PartnerEquipe = 2
}

public enum PanelRoleShowType
{
    Role = 0,
    Weapon = 1,
    UniqueSkill = 2
}

public enum VipedType
{
    NOVip=0,
    Month=1,
    Forever=2,
}

public enum MedalPanel
{
    ACHIEVEMENT = 0,
    DAILY = 1,
}

public enum ShakeType
{
    ShakePosition = 0,
    ShakeScale = 1,
}
#endregion

public delegate void EventResultWithPayItem(BuyData payItem);
public delegate void EventResultWithPayItemResult(BuyData payItem, bool success, string failCode);
public delegate void EventResultForLogin(bool result);
public delegate void EventResultNoParam();
/// <summary>
/// With params, a call with no arguments passes an empty array, not null.
/// </summary>
public delegate void EventResult(params string[] strs);
public delegate void EventResultWithServerInfo(ServerInfo info);
