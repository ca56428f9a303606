// Stand-in for the Unity player: its scene list and prefab list, the only scene and prefab content.
// An entry names the scripts on the root ("A, B"; an engine component such as Animator by its name too), then,
// after ';', children that an inspector would have wired: "Child/Path: Script field=value ...". A reference
// field's value is child paths from the object ('|' between array items); an art field's (Sprite, ...) is asset
// names (blank art); "null" leaves it empty; a handler list is "PATH@Component.Method|..." (PATH from the object,
// ".." its parent). Objects built from them are placeholders (see Placeholders).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Lists
{
    /// <summary>Scene name → the scripts on its root objects, one root object each, named after the script;
    /// after ';', children as in a prefab entry, their path starting at a root object.</summary>
    static readonly string[] Scenes =
    {
        "MainMenu: MainmenuUIControler; MainmenuUIControler/BtnStart: UIButton onClick=..@MainmenuUIControler.Invoke_StartGame; MainmenuUIControler/BtnMore: UIButton onClick=..@MainmenuUIControler.MoreGame",
        "Level: GameUIControler; GameUIControler/BtnGold: UIButton onClick=..@GameUIControler.InvokeOpenShopGold; GameUIControler/BtnGift: UIButton onClick=..@GameUIControler.InvokeOpenGift; GameUIControler/VipBtn: UIButton onClick=..@GameUIControler.InvokeOpenVIP",
        "Battle: BattleScene, BattleUIController, CameraManager, Combo, BattleGo, AutoButton; BattleUIController/attackButtons/Gun1: WeaponButton Index=1 value=-1; BattleUIController/attackButtons/Gun2: WeaponButton Index=2 value=-2; BattleUIController/Weapon1Skill_RollButton: WeaponSkillButton; BattleUIController/Weapon2Skill_RollButton: WeaponSkillButton SkillType=Weapon2Skill",
        "MockFights: MockFights",
    };

    /// <summary>Resources path (a prefix when it ends in '/') → the scripts on the prefab's root.</summary>
    static readonly string[] Prefabs =
    {
        "Hud/PanelLoading: Loading, HudBase LevelType=DialogUI HudType=PanelLoading",
        "Hud/LoadingMask: LoadingMaskPanel, HudBase LevelType=DialogUI HudType=LoadingMask DestroyType=Hide",
        "Hud/PanelSimpleDialog: SimpleDialog, HudBase LevelType=DialogUI HudType=PanelSimpleDialog, PlayAllTweenerWhenEnable; OtherTransform/Text: UILabel; OtherTransform/Gold: UILabel; OtherTransform/Gem: UILabel",
        "Hud/SimpleDialogItem/: UILabel",
        "Hud/PanelDialog: DialogUIControl, HudBase LevelType=DialogUI HudType=PanelDialog; OtherTransform/Copyright: DialogBean; OtherTransform/Connect_Fail: DialogBean; OtherTransform/Connect_Fail/root/Ok: UIButton; OtherTransform/Connect_Fail/root/Label: UILabel; OtherTransform/EditName: EditNameDialogBean; OtherTransform/RedeemCode: RedeemCodeDialogBean; OtherTransform/About: DialogBean, AboutController; OtherTransform/Help: DialogBean; OtherTransform/Buy_Fail: DialogBean; OtherTransform/Buy_Fail/root/Title: UILabel; OtherTransform/Buy_Fail/root/tip1: UILabel; OtherTransform/BuyGem: DialogUIBuyControl; OtherTransform/BuyGem/root/Title: UILabel; OtherTransform/BuyGem/root/Label: UILabel; OtherTransform/BuyGem/root/Count: UILabel; OtherTransform/BuyGem/root/Ok: UIButton; OtherTransform/BuyGem/root/Ok/Label: UILabel; OtherTransform/BuyGem/root/Gem; OtherTransform/GetLottery: DialogGetLottery; OtherTransform/WheelGet: DialogWheelGet; OtherTransform/CharacterStarSuccess: DialogStarSuccess; OtherTransform/CharacterStarSuccess/root/Title/Get; OtherTransform/CharacterStarSuccess/root/Title/Star; OtherTransform/CharacterStarSuccess/stars/0; OtherTransform/CharacterStarSuccess/stars/1; OtherTransform/CharacterStarSuccess/stars/2; OtherTransform/CharacterStarSuccess/stars/3; OtherTransform/CharacterStarSuccess/stars/4; OtherTransform/WeaponStarSuccess/stars/0; OtherTransform/WeaponStarSuccess/stars/1; OtherTransform/WeaponStarSuccess/stars/2; OtherTransform/WeaponStarSuccess/stars/3; OtherTransform/WeaponStarSuccess/stars/4; OtherTransform/ShowInherit: DialogInherit; OtherTransform/ShowInherit/root/WeaponItem1: WeaponItemScript_PanelHero m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3; OtherTransform/ShowInherit/root/WeaponItem2: WeaponItemScript_PanelHero m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3; OtherTransform/ShowInherit/root/Text2: UILabel; OtherTransform/WeaponStarSuccess: DialogStarSuccess; OtherTransform/WeaponStarSuccess/root/Title/Get; OtherTransform/WeaponStarSuccess/root/Title/Star; OtherTransform/ShowTips: DialogBean; OtherTransform/ShowTips/root/Title: UILabel; OtherTransform/ShowTips/root/Text: UILabel; OtherTransform/ShowTips/root/Ok: UIButton; OtherTransform/ShowTips/root/Ok/Label: UILabel; OtherTransform/ShowTips/root/Close: UIButton; OtherTransform/ShowTips/root/Close/Label: UILabel; OtherTransform/ShowGuiZe: DialogBean; OtherTransform/ShowGuiZe/root/Show/TJL: UILabel mText=每个世界Boss每天可挑战的次数有限；每次挑战后需休息一段时间才能再战；通关主线关卡可开启更高难度。; OtherTransform/ShowGuiZe/root/Show/ENDLESS: UILabel mText=无尽试炼每天可挑战的次数有限；从已到达的层数中选一层开始，逐层向上挑战；每层须在限定时间内消灭僵尸；按积分进行赛季排名，赛季结束前未完成的挑战积分不计入赛季。",
        "Hud/Level_PanelMain: LevelMainUIController, HudBase HudType=Level_PanelMain; BtnMap: HudButton hudType=PanelMap lastHud=Level_PanelMain; BtnTJL: HudButton hudType=PanelTJL lastHud=Level_PanelMain; BtnEndless: HudButton hudType=PanelEndLess lastHud=Level_PanelMain; BtnEndless/m_EndlessPrompt; BtnSlot: HudButton hudType=PanelSlot lastHud=Level_PanelMain; BtnSlot/m_SlotPrompt; BtnReward: HudButton hudType=PanelBig_Wheel lastHud=Level_PanelMain; BtnReward/m_wheelPrompt: UILabel; BtnJueJin: HudButton hudType=PanelJueJin lastHud=Level_PanelMain; BtnJueJin/m_JueJinPromot; BtnMail: HudButton hudType=PanelMail lastHud=Level_PanelMain; BtnMail/m_MailPromot; BtnTask: HudButton hudType=PanelMedal lastHud=Level_PanelMain; BtnTask/m_MedalPrompt; BtnDaily: HudButton hudType=PanelDailyAwards lastHud=Level_PanelMain; BtnDaily/m_DailyPrompt; BtnShop: HudButton hudType=PanelShop lastHud=Level_PanelMain; BtnSet: HudButton hudType=PanelSetting lastHud=Level_PanelMain; BtnComplaint: HudButton hudType=PanelTouSu lastHud=Level_PanelMain; BtnExit: HudButton hudType=PanelExit lastHud=Level_PanelMain; UnLock: MainUnLock; UnLock/type/2/Root; UnLock/type/3/Root; UnLock/type/6/Root; UnLock/type/7/Root; BtnGift: HudButton hudType=PanelGift lastHud=Level_PanelMain; GiftShow: LevelMainGiftShow; GiftShow/Hero/heroRoot; GiftShow/Weapon/weaponRoot; BtnGiftFst: HudButton hudType=GiftFirst lastHud=Level_PanelMain onClick=..@LevelMainUIController.GiftBeginnerShow; BtnGiftWeapon: HudButton hudType=GiftWeapon lastHud=Level_PanelMain onClick=..@LevelMainUIController.GiftWeaponShow; BtnGiftRole: HudButton hudType=GiftJueSe lastHud=Level_PanelMain onClick=..@LevelMainUIController.GiftRoleShow; BtnGiftXinBing: HudButton hudType=GiftXinBing lastHud=Level_PanelMain onClick=..@LevelMainUIController.GiftXinBingShow; BtnVip: HudButton hudType=GiftVipBox lastHud=Level_PanelMain; BtnPartner: UIButton onClick=..@LevelMainUIController.InvokeOpenToPartner; TeamHero1Root: UIButton onClick=..@LevelMainUIController.OnClickTeamHero1",
        "Hud/PanelSetting: SetUIControler, HudBase HudType=PanelSetting; SoundCtrl/ON; SoundCtrl/OFF; MusicCtrl/ON; MusicCtrl/OFF; Version: GetVersionName",
        "Hud/PanelTouSu: MainTouSu, HudBase HudType=PanelTouSu; Text1: UILabel; Text2: UILabel; Text3: UILabel; Text4: UILabel; Text5: UILabel",
        "Hud/PanelExit: ExitUIControler, HudBase HudType=PanelExit; DailyAward: DailyAwardsUI; DailyAward/Count: UILabel; DailyAward/Text: UILabel; DailyAward/DayItem; DailyAward/Name: UILabel; DailyAward/Quality",
        "Hud/PanelGuide: GuideUIControler guideStreetControler=null, HudBase LevelType=Default HudType=PanelGuide; GirlSay/Girl/GirlText: UILabel, GuideTextTypewriterEffect; GirlSay/Girl/GirlNme: UILabel; GirlSay/Girl/NPC; GirlSay/Girl/CenterBG: UI2DSprite; skipButton: UIButton onClick=..@GuideUIControler.SkipGuide",
        "Prefab/Guide/Street_Escape: GuideStreetControler",
        "Prefab/UI/HeroHead/: UI2DSprite",
        "Hud/PanelHero: PanelHeroSelControler, HudBase HudType=PanelHero",
        "Hud/PanelChangeHero: PanelHeroSelControler, HudBase LevelType=DialogUI HudType=PanelChangeHero",
        "Hud/PanelHeroInfo: PanelHeroInfoControler, HudBase LevelType=DialogUI HudType=PanelHeroInfo; mainButton_heroInfo: MainButton Group=2 ButtonID=0; panelHeroInfoUI: PanelHeroInfoUI; panelHeroInfoUI/RightRoot/Info; panelHeroInfoUI/RightRoot/UpgradeLevel: PanelHeroUpgradeControler; panelHeroInfoUI/RightRoot/UpgradeStar: PanelHeroStarControler; panelHeroInfoUI/RightRoot/EquipWeapon; panelHeroInfoUI/weaponItems/0: WeaponItemScript_PanelHero m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3; panelHeroInfoUI/weaponItems/1: WeaponItemScript_PanelHero m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3; panelHeroInfoUI/weaponItems/2: WeaponItemScript_PanelHero m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3",
        "Hud/PanelRole: PanelRoleController, HudBase HudType=PanelRole; Tabs/BtnUpgrade: MainButton Group=15 ButtonID=1; Tabs/BtnUpStar: MainButton Group=15 ButtonID=2; Tabs/BtnSkin: MainButton Group=15 ButtonID=3; StarRoot/Stars/0; StarRoot/Stars/1; StarRoot/Stars/2; StarRoot/Stars/3; StarRoot/Stars/4",
        "Hud/PanelTeam: TeamUIControler heroItem=Hero heroWeaponItems=Hero/Weapon0|Hero/Weapon1|Hero/Weapon2 partnerItem=Partner0/partnerRoot|Partner1/partnerRoot partner0WeaponItems=Partner0/partnerRoot/Weapon0 partner1WeaponItems=Partner1/partnerRoot/Weapon0, HudBase HudType=PanelTeam; Hero/FightingText: UILabel; Hero/ItemRoot; Partner0/EmptyRoot; Partner0/partnerRoot/FightingText: UILabel; Partner0/partnerRoot/ItemRoot; Partner1/EmptyRoot; Partner1/partnerRoot/FightingText: UILabel; Partner1/partnerRoot/ItemRoot; Hero/Weapon0: WeaponItemScript_PanelHero m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3; Hero/Weapon1: WeaponItemScript_PanelHero m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3; Hero/Weapon2: WeaponItemScript_PanelHero m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3; Partner0/partnerRoot/Weapon0: WeaponItemScript_PanelHero m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3; Partner1/partnerRoot/Weapon0: WeaponItemScript_PanelHero m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3",
        "Hud/PanelTeamPos: PanelHeroTeamPosController, HudBase LevelType=DialogUI HudType=PanelTeamPos",
        "Hud/PanelBuyRole: PanelBuyRoleController, HudBase LevelType=DialogUI HudType=PanelBuyRole",
        "Hud/PanelGetHero: PanelGetHeroControler, HudBase LevelType=DialogUI HudType=PanelGetHero; GetWays/Lottery: UIButton; GetWays/Lottery/Label: UILabel; GetWays/Level1: UIButton; GetWays/Level1/Label: UILabel; GetWays/Level2: UIButton; GetWays/Level2/Label: UILabel",
        "Prefab/UI/Shop/HeroIconScrollView: HeroIconScript; currStar/0; currStar/1; currStar/2; currStar/3; currStar/4",
        "Prefab/UI/HeroIcon/: ",
        "Prefab/UI/HeroSlot/: ",
        "Prefab/Hero/: Hero",
        "Hud/PanelWeapon: PanelWeaponSelControler, HudBase HudType=PanelWeapon; allButton: MainButton Group=13 ButtonID=-1; Type1: MainButton Group=13 ButtonID=1; Type2: MainButton Group=13 ButtonID=2; Type3: MainButton Group=13 ButtonID=3",
        "Hud/PanelWeaponInfo: PanelWeaponInfoControler, HudBase LevelType=DialogUI HudType=PanelWeaponInfo; stars/0; stars/1; stars/2; stars/3; stars/4",
        "Hud/PanelWeaponSelect: TeamUIControler heroItem=Hero heroWeaponItems=Hero/Weapon0|Hero/Weapon1|Hero/Weapon2 partnerItem=Partner0/partnerRoot|Partner1/partnerRoot partner0WeaponItems=Partner0/partnerRoot/Weapon0 partner1WeaponItems=Partner1/partnerRoot/Weapon0, HudBase LevelType=DialogUI HudType=PanelWeaponSelect; Hero/FightingText: UILabel; Partner0/EmptyRoot; Partner1/EmptyRoot; Hero/Weapon0: WeaponItemScript_PanelHero m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3; Hero/Weapon1: WeaponItemScript_PanelHero m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3; Hero/Weapon2: WeaponItemScript_PanelHero m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3; Partner0/partnerRoot/Weapon0: WeaponItemScript_PanelHero m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3; Partner1/partnerRoot/Weapon0: WeaponItemScript_PanelHero m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3",
        "Hud/PanelChangeWeapon: PanelHeroWeaponChangeControler, HudBase LevelType=DialogUI HudType=PanelChangeWeapon; allButton: MainButton Group=9 ButtonID=-1; Type1: MainButton Group=9 ButtonID=1; Type2: MainButton Group=9 ButtonID=2; Type3: MainButton Group=9 ButtonID=3",
        "Hud/PanelWeaponInherit: PanelWeaponInheritControler, HudBase LevelType=DialogUI HudType=PanelWeaponInherit",
        "Hud/PanelGetWeapon: PanelGetWeaponControler GetWays=GetWays/Lottery|GetWays/Level1|GetWays/Level2, HudBase LevelType=DialogUI HudType=PanelGetWeapon; GetWays/Lottery: UIButton; GetWays/Level1: UIButton; GetWays/Level2: UIButton",
        "Hud/PanelJueJin: PanelJueJinControler, HudBase HudType=PanelJueJin; JueJin1: MainButton Group=53 ButtonID=1 startsActive=true, JueJinItem; JueJin2: MainButton Group=53 ButtonID=2, JueJinItem; JueJin3: MainButton Group=53 ButtonID=3, JueJinItem",
        "Hud/PanelJueJining: PanelJueJiningControler, HudBase HudType=PanelJueJining",
        "Prefab/UI/Shop/WeaponIconScrollView: WeaponIconScript; currStar/0; currStar/1; currStar/2; currStar/3; currStar/4",
        "Prefab/WeaponIcon/: Weapon_Hero",
        "Hud/PanelShop: PanelShopControler, HudBase; mainTabBtn/Gem: MainButton Group=5 ButtonID=1 startsActive=true; mainTabBtn/Gold: MainButton Group=5 ButtonID=2; mainTabBtn/Gift: MainButton Group=5 ButtonID=5; mainTabBtn/Fragment: MainButton Group=5 ButtonID=3, UIButton onClick=../../FragmentPage@ShopFragmentControler.RefreshUIGrid; mainTabBtn/Weapon: MainButton Group=5 ButtonID=4, UIButton onClick=../../WeaponPage@ShopWeaponControler.RefreshUIGrid; boxesRoot/gemBox; boxesRoot/goldBox; boxesRoot/GiftBox; FragmentPage: ShopFragmentControler; WeaponPage: ShopWeaponControler",
        "Prefab/UI/Shop/BuyBox_Gem: ShopBoxItemGem; Gift1Text: UILabel; Gift2Text: UILabel; Root; Price: PriceIconNew; Price/icon/Gold; Price/icon/Gem; Price/icon/Money",
        "Prefab/UI/Shop/BuyBox_Gold: ShopBoxItem; Gift1Text: UILabel; Gift2Text: UILabel; Root; Price: PriceIconNew; Price/icon/Gold; Price/icon/Gem; Price/icon/Money",
        "Prefab/UI/BuyBox_Fragment: ShopBoxItem_Fragment; Name: UILabel; WeaponRoot; HeroRoot; AttributeRestraint; HaveBought; MaxWeapon; Price: PriceIconNew; Price/icon/Gold; Price/icon/Gem; Price/icon/Money",
        "Prefab/UI/BuyBox_Weapon: ShopBoxItem_Weapon m_bgSprites=WeaponQuality1|WeaponQuality2|WeaponQuality3; Name: UILabel; WeaponRoot; AttributeRestraint; HaveBought; Quality; Fighting: UILabel; Price: PriceIconNew; Price/icon/Gold; Price/icon/Gem; Price/icon/Money",
        "Prefab/UI/BuyBox_Gift: ShopGiftItem; Price: UILabel; GiftRoot/ShopGift1: ShopGiftController; GiftRoot/ShopGift2: ShopGiftController; GiftRoot/ShopGift3: ShopGiftController; GiftRoot/ShopGift4: ShopGiftController; GiftRoot/ShopGift5: ShopGiftController",
        "Hud/PanelGift: GiftUIControler, HudBase; tabs/defaultBtn: MainButton Group=11 ButtonID=1; tabs/Weapon: MainButton Group=11 ButtonID=2; tabs/Free: MainButton Group=11 ButtonID=3; tabs/FuHuo: MainButton Group=11 ButtonID=4; tabs/ShouChong: MainButton Group=11 ButtonID=5; giftRoot/GiftHero: HeroGift; giftRoot/GiftHero/Ok_B: UIButton; giftRoot/GiftWeapon: WuQiBuyGift; giftRoot/GiftWeapon/Ok_B: UIButton; giftRoot/GiftDailyFree: XinShouGift; giftRoot/GiftDailyFree/Ok_B: UIButton",
        "Hud/GiftFirst: XinShouGift, HudBase LevelType=DialogUI; Jiage_A; Jiage_B; CloseButton_A; CloseButton_B; Ok_A: UIButton; Ok_B: UIButton",
        "Hud/GiftShouChong: Gift, HudBase LevelType=DialogUI; Jiage_A; Jiage_B; CloseButton_A; CloseButton_B; Ok_A: UIButton; Ok_B: UIButton",
        "Hud/GiftWeapon: WuQiBuyGift, HudBase LevelType=DialogUI; Jiage_A; Jiage_B; CloseButton_A; CloseButton_B; Ok_A: UIButton; Ok_B: UIButton",
        "Hud/GiftJueSe: HeroGift, HudBase LevelType=DialogUI; Jiage_A; Jiage_B; CloseButton_A; CloseButton_B; Ok_A: UIButton; Ok_B: UIButton",
        "Hud/GiftExp: TeamExpGift, HudBase LevelType=DialogUI; Jiage_A; Jiage_B; CloseButton_A; CloseButton_B; Ok_A: UIButton; Ok_B: UIButton",
        "Hud/GiftBanJia: Gift, HudBase LevelType=DialogUI; Jiage_A; Jiage_B; CloseButton_A; CloseButton_B; Ok_A: UIButton; Ok_B: UIButton",
        "Hud/GiftZunXiang: Gift, HudBase LevelType=DialogUI HudType=GiftZunXiang; Jiage_A; Jiage_B; CloseButton_A; CloseButton_B; Ok_A: UIButton; Ok_B: UIButton",
        "Hud/GiftVip: VIPGift, HudBase LevelType=DialogUI; Jiage_A; Jiage_B; CloseButton_A; CloseButton_B; Ok_A: UIButton; Ok_B: UIButton",
        "Hud/GiftXinBing: BeginnerGift, HudBase LevelType=DialogUI; Ok: UIButton",
        "Hud/GiftFuHuo: FuHuoGift, HudBase LevelType=DialogUI; Text1: UILabel; Text4: UILabel; Text5: UILabel; Weapon; WeaponName: UILabel; Ok: IOSBuyButton, UIButton; Ok/android/Label: UILabel; Jiage_A; Jiage_B; CloseButton_A; CloseButton_B; Ok_A: UIButton; Ok_B: UIButton",
        "Hud/GiftFuHuoFirst: FuHuoGift, HudBase LevelType=DialogUI; Text1: UILabel; Text4: UILabel; Text5: UILabel; Weapon; WeaponName: UILabel; Ok: IOSBuyButton, UIButton; Ok/android/Label: UILabel; Jiage_A; Jiage_B; CloseButton_A; CloseButton_B; Ok_A: UIButton; Ok_B: UIButton",
        "Hud/GiftFuHuoEndless: FuHuoGiftEndless, HudBase LevelType=DialogUI; Text1: UILabel; Text4: UILabel; Ok: IOSBuyButton, UIButton; Ok/android/Label: UILabel",
        "Hud/PanelDailyAwards: DailyAwardsUIControler, HudBase HudType=PanelDailyAwards; prompts/0; prompts/1; prompts/2; prompts/3; prompts/4",
        "Prefab/UI/DailyAward: DailyAwardsUI; Get; CurrDay: UI2DSprite; Count: UILabel; Text: UILabel; DayItem; Name: UILabel; Quality",
        "Hud/PanelSlot: SlotUIControler, HudBase HudType=PanelSlot; slot: Slot item_Space=100; FreeTime: OneSlotCountdownTime showHour=true",
        "Hud/PanelBig_Wheel: BigWheelUIControler, HudBase HudType=PanelBig_Wheel",
        "Prefab/UI/BigWheelItem: ItemUIShow",
        "Hud/PanelMedal: MedalUIControler, HudBase HudType=PanelMedal",
        "Prefab/UI/AchievementItem: AchievementItem",
        "Prefab/UI/AchievementItemDaily: AchievementItem",
        "Hud/PanelMail: MailUIControler, HudBase HudType=PanelMail",
        "Prefab/UI/MailItem: MailItem",
        "Hud/PanelMailInfo: MailInfoUIControler, HudBase HudType=PanelMailInfo LevelType=DialogUI",
        "Hud/GiftVipBox: PanelVipControler, HudBase HudType=GiftVipBox; Text1: UILabel; Text2: UILabel; Price1: UILabel; Price2: UILabel; XQ; Btn_Buy: UIButton onClick=..@PanelVipControler.OnBuyClick; dailyget/Gold: SimpleItemUI; dailyget/Gem: SimpleItemUI; dailyget/Exp: SimpleItemUI; VipRewardCountdown: VipRewardCountdown showHour=true; VIP1: MainButton Group=6 ButtonID=1 startsActive=true; VIP2: MainButton Group=6 ButtonID=2; VIP3: MainButton Group=6 ButtonID=3; VIP4: MainButton Group=6 ButtonID=4",
        "Hud/PanelMap: MapUIControler mainTabBtn=Tabs/1|Tabs/3 NormalUIGrid=Normal/Grid HardUIGrid=Hard/Grid titleRoot=Title GoRewards=Rewards/0|Rewards/1|Rewards/2, HudBase HudType=PanelMap; Tabs/1: MainButton Group=8 ButtonID=1; Tabs/3: MainButton Group=8 ButtonID=3; Title/1: UILabel; Title/3: UILabel; Normal: UIPanel, UIScrollView; Hard: UIPanel, UIScrollView; Rewards/0: UIButtonMessage target=../.. functionName=GetReward; Rewards/1: UIButtonMessage target=../.. functionName=GetReward; Rewards/2: UIButtonMessage target=../.. functionName=GetReward",
        "Prefab/Scene/Map/ZoneScrollView: ZoneItem",
        "Prefab/Scene/Map/Map_TargetEffect_Survive: StreetItem curTypeRoot=Type scoreIcons=Stars; Type/Lock; Type/Cur; Type/Pass; Stars/0; Stars/1; Stars/2",
        "Prefab/Scene/Map/Map_TargetEffect_Escape: StreetItem curTypeRoot=Type scoreIcons=Stars; Type/Lock; Type/Cur; Type/Pass; Stars/0; Stars/1; Stars/2",
        "Prefab/Scene/Map/Map_TargetEffect_Boss: StreetItem curTypeRoot=Type scoreIcons=Stars; Type/Lock; Type/Cur; Type/Pass; Stars/0; Stars/1; Stars/2",
        "Prefab/Scene/Map/: ",
        "Hud/PanelQuest: QuestUIControler, HudBase HudType=PanelQuest LevelType=DialogUI",
        "Hud/PanelTJL: MapTJLUIControler mainButs=Zones/1|Zones/2, HudBase HudType=PanelTJL; Zones/1: MainButton Group=10 ButtonID=1; Zones/2: MainButton Group=10 ButtonID=2; BtnGuiZe: UIButton onClick=..@MapTJLUIControler.ShowTJLGuiZe",
        "Prefab/Scene/Map/TJL_TargetEffect: StreetItem_TJL; Type/1/Lock; Type/1/Unlock; Type/1/Count; Type/1/Point; Type/1/Unlock/Time: TJLCountdownTime TJLType=1; Type/2/Lock; Type/2/Unlock; Type/2/Count; Type/2/Point; Type/2/Unlock/Time: TJLCountdownTime TJLType=2; Type/3/Lock; Type/3/Unlock; Type/3/Count; Type/3/Point; Type/3/Unlock/Time: TJLCountdownTime TJLType=3; Type/4/Lock; Type/4/Unlock; Type/4/Count; Type/4/Point; Type/4/Unlock/Time: TJLCountdownTime TJLType=4; Type/5/Lock; Type/5/Unlock; Type/5/Count; Type/5/Point; Type/5/Unlock/Time: TJLCountdownTime TJLType=5; Type/6/Lock; Type/6/Unlock; Type/6/Count; Type/6/Point; Type/6/Unlock/Time: TJLCountdownTime TJLType=6",
        "Hud/PanelTJLQuest: QuestTJLUIControler mbs=Degree/1|Degree/2|Degree/3, HudBase HudType=PanelTJLQuest LevelType=DialogUI; Degree/1: MainButton Group=4 ButtonID=1; Degree/2: MainButton Group=4 ButtonID=2; Degree/3: MainButton Group=4 ButtonID=3",
        "Hud/PanelEndLess: EndlessUIControler RankGridparent=Rank/Grid, HudBase HudType=PanelEndLess; BtnShop: HudButton hudType=PanelEndlessShop lastHud=PanelEndLess; BtnGuiZe: UIButton onClick=..@EndlessUIControler.ShowGuiZe; SlotButton: SlotButton; SlotButton/slot1: Slot item_Space=100; SlotButton/slot2: Slot item_Space=100",
        "Prefab/UI/RankItem: RankItem",
        "Hud/PanelEndlessQuest: EndlessQuestUIControler, HudBase HudType=PanelEndlessQuest LevelType=DialogUI",
        "Prefab/UI/CengSelect: EndlessCengSelect",
        "Prefab/UI/DianTiCeng: Ceng, Animator events=LouCengShu1:0.5:LoadingStreet|LouCengShu1:2:CengFinish",
        "Hud/PanelBattleStats: BattleStatsPanelController, HudBase HudType=PanelBattleStats; _battleStatsPanelWin: BattleStatsPanelWin; _battleStatsPanelWin/lootFragmentUI/WeaponLoot/Root; _battleStatsPanelWin/lootFragmentUI/WeaponLoot/Text: UILabel; _battleStatsPanelWin/lootFragmentUI/HeroLoot/Root; _battleStatsPanelWin/lootFragmentUI/HeroLoot/Text: UILabel; _battleStatsPanelWin/lootFragmentUI/GoldLoot/Text: UILabel; _battleStatsPanelWin/lootFragmentUI/Gold1Loot/Text: UILabel; _battleStatsPanelWin/lootFragmentUI/LotteryLoot/Text: UILabel",
        "Hud/BattleOverUpgrade: BattleOverUpgrade heroWeaponRoot=heroWeaponRoot/0|heroWeaponRoot/1|heroWeaponRoot/2 heroWeaponRoot0=heroWeaponRoot0/0|heroWeaponRoot0/1|heroWeaponRoot0/2, HudBase HudType=BattleOverUpgrade",
        "Prefab/UI/BattleOverUpgradeItem: BattleOverUpgradeItem",
        "Hud/PausePanel: BattlePausePanelController, HudBase LevelType=DialogUI HudType=PausePanel; _endlessQuestUI: EndlessQuestUI",
        "Hud/PanelEndlessShop: EndlessShopControler startShopType=2300 boxTrans=Shop/Grid, HudBase HudType=PanelEndlessShop LevelType=DialogUI",
        "Prefab/Zombie/: Zombie",
        "Prefab/Zombie/LifeBar/: LifeBar",
        "Prefab/Weapon/: Weapon_Hero",
        "Prefab/Weapon/Dao/: Weapon_Dagger",
        "Prefab/Bullet/: Bullet, Weapon_ColliderForBullet",
        "Prefab/Loot/Gold: Loot_Gold",
        "Prefab/Loot/Gem: Loot_Gem",
        "Prefab/Loot/Random: Loot_Random",
        "Prefab/Loot/Weapon_Slayer: Loot_Weapon weaponId=29",
        "Prefab/Effect/: ",
        "Prefab/Effect/NewDamageText: NewDamageText",
        "Prefab/Effect/ResurrectionFighter: ResurrectionFighter",
        "Prefab/Weapons/GunHit/: ",
        "Prefab/UI/WinLight: PlayOnceAnimation",
        "Prefab/UI/GJJB: PlayOnceAnimation",
        "Prefab/UI/CompleteAircraft: ",
    };

    public static void Register()
    {
        Engine.Scenes.Clear();
        Engine.Prefabs.Clear();
        foreach (string entry in Scenes)
        {
            string[] parts = entry.Split(new[] { ':' }, 2);
            string[] pieces = parts[1].Split(';');
            // Unity loads a scene by restoring every object saved in it, with all its components
            // and inspector values. A scene registered here instead does something different each
            // time it loads: it makes one new root object for each listed script, named after the
            // script's type name, and adds only the scripts and field values that the entry names.
            // Any field the entry does not name keeps its default from code.
            Engine.Scenes[parts[0].Trim()] = () =>
            {
                foreach (string script in pieces[0].Split(',').Select(s => s.Trim()))
                    AddScripts(new GameObject(script.Split(' ')[0]), script);
                foreach (string piece in pieces.Skip(1))
                {
                    string[] path = piece.Split(new[] { ':' }, 2)[0].Trim().Split(new[] { '/' }, 2);
                    Build(Engine.FindPath(path[0]).gameObject, ";" + path[1] + piece.Substring(piece.IndexOf(':') < 0 ? piece.Length : piece.IndexOf(':')));
                }
            };
        }
        foreach (string entry in Prefabs)
        {
            string[] parts = entry.Split(new[] { ':' }, 2);
            string content = parts[1];
            // In Unity, a prefab loaded through Resources comes with its saved hierarchy,
            // components and values. Here the registered function only adds the listed scripts and
            // field values to the root object it is given. Any field not named in the entry keeps
            // its default from code.
            Engine.Prefabs[parts[0].Trim()] = root => Build(root, content);
        }
    }

    static void Build(GameObject root, string content)
    {
        string[] pieces = content.Split(';');
        AddScripts(root, pieces[0]);
        foreach (string piece in pieces.Skip(1))
        {
            string[] parts = piece.Split(new[] { ':' }, 2);
            Transform child = root.transform;
            foreach (string name in parts[0].Trim().Split('/'))
                child = child.Find(name);
            AddScripts(child.gameObject, parts.Length > 1 ? parts[1] : "");
        }
    }

    /// <summary>Adds "Script field=value ..., Script2" to an object.</summary>
    static void AddScripts(GameObject go, string scripts)
    {
        foreach (string script in scripts.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
        {
            string[] words = script.Split(' ');
            Type type = Type.GetType(words[0] + ", Assembly-CSharp") ?? typeof(Component).Assembly.GetType("UnityEngine." + words[0]);
            if (type == null)
            {
                Debug.LogError("Player lists: no script " + words[0] + " in this build");
                continue;
            }
            Component c = go.GetComponents(type).FirstOrDefault() ?? go.AddComponent(type);
            foreach (string assignment in words.Skip(1))
            {
                string[] kv = assignment.Split('=');
                FieldInfo f = type.GetField(kv[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Type item = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                if (kv[1] == "null")
                    Placeholders.LeaveEmpty(c, kv[0]);
                else if (f.FieldType == typeof(System.Collections.Generic.List<EventDelegate>))
                    f.SetValue(c, kv[1].Split('|').Select(d => Handler(go.transform, d)).ToList());
                else if (typeof(UnityEngine.Object).IsAssignableFrom(item))
                    f.SetValue(c, References(go.transform, kv[1], item, f.FieldType.IsArray));
                else
                    f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, kv[1]) : System.Convert.ChangeType(kv[1], f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }

    /// <summary>An inspector-wired handler: "PATH@Component.Method", PATH from the object ('..' its parent).</summary>
    static EventDelegate Handler(Transform from, string handler)
    {
        string[] parts = handler.Split('@');
        int dot = parts[1].LastIndexOf('.');
        Type type = Type.GetType(parts[1].Substring(0, dot) + ", Assembly-CSharp");
        return new EventDelegate((MonoBehaviour)from.Find(parts[0]).GetComponent(type), parts[1].Substring(dot + 1));
    }

    /// <summary>An inspector reference: "a/b" (a child path from the object, or an art asset's name) or, for an array, "a|b|c".</summary>
    static object References(Transform from, string paths, Type item, bool array)
    {
        bool art = item != typeof(GameObject) && !typeof(Component).IsAssignableFrom(item);
        // Unity fills an art field with the asset that its serialized inspector reference points
        // to. Here each asset is instead fetched by name through Resources.Load, using the name
        // written in the entry.
        object[] found = paths.Split('|').Select(p => art ? Resources.Load(p, item) : (object)from.Find(p))
            .Select(t => art ? t : item == typeof(GameObject) ? ((Transform)t).gameObject : item == typeof(Transform) ? t : ((Transform)t).GetComponent(item)).ToArray();
        if (!array) return found[0];
        Array items = Array.CreateInstance(item, found.Length);
        Array.Copy(found, items, found.Length);
        return items;
    }
}
