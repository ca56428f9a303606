/// <summary> 礼包、商店数据里的物品类型 </summary>
public enum ItemType
{
    /// <summary>
    /// ItemType values are cast from Item_Type, so the same number means the same kind of item in
    /// both.
    /// </summary>
    Hero = (int)Item_Type.Character,
    Weapon = (int)Item_Type.Weapon,
    Fragment_Hero = (int)Item_Type.CharacterFragment,
    Fragment_Weapon = (int)Item_Type.WeaponFragment,
}

/// <summary> 关卡类型（LevelData.Type） </summary>
public static class LevelType
{
    /// <summary>
    /// Main and Normal share one value, as do Hard and HardLevel, so a level matches either name.
    /// </summary>
    public const int Main = (int)Level_Type.Level_normal;
    public const int Normal = (int)Level_Type.Level_normal;
    public const int TJL = (int)Level_Type.Level_TJL;
    public const int Hard = (int)Level_Type.Level_hard;
    public const int HardLevel = (int)Level_Type.Level_hard;

    public enum SceneType
    {
        /// <summary>
        /// Both scene types share the TJL value, so they cannot be told apart by value.
        /// </summary>
        抢同剑令 = (int)Level_Type.Level_TJL,
        收集 = (int)Level_Type.Level_TJL,
    }
}

/// <summary> 每日次数的类型：铜钱帮 1-6（关卡 ID 的百位），无尽 8 </summary>
public enum TJLType
{
    ENDLESS = 8,
}

public enum FreeType
{
    /// <summary> 无尽重新开始次数 </summary>
    EndlessRestart = (int)TJLType.ENDLESS,
}

/// <summary> 排行榜赛季类型 </summary>
public enum VipType
{
    EndlessType = 1,
}

/// <summary> 防御属性（Util.IsAttributeRestraint） </summary>
public static class DefenceType
{
    /// <summary> 肉体，无克制 </summary>
    public const int Body = 0;
}

/// <summary> 礼包的推荐时机（GiftData.Type） </summary>
public enum Opportunity
{
    UnLock = 1,//解锁武器
    Strengthen = 2,//强化武器
    Hero = 3,//英雄
}

/// <summary> 主界面推荐展示的类型 </summary>
public enum Gift_Type
{
    /// <summary>
    /// Equip and Hero reuse the Opportunity values so a GiftData.Type compares directly; Slot has
    /// no Opportunity counterpart.
    /// </summary>
    Equip = (int)Opportunity.Strengthen,
    Hero = (int)Opportunity.Hero,
    Slot = 4,//老虎机
}

/// <summary> 礼包 ID（GiftData.Id） </summary>
public enum Gifting
{
    Lucky = 1,//新手礼包
    FuhuoFirst = 2,//复活并回满血
    Fuhuo900 = 3,//复活并获得金币
    Fuhuo = 4,//复活
    ShouChong = 5,//首充礼包
    Jianshi = 11,//角色礼包
    ExpH = 19,//经验礼包
    BuildingAd = 28,//神秘礼盒
    Wuqi = 29,//黄金武器
    Zunxiang = 31,//尊享礼包
    Banjia = 32,//搬家礼包
    ExpL = 33,//经验礼包
}

/// <summary> 礼包弹窗位置（GiftPopData.Type） </summary>
public enum Ornament
{
    Shop = (int)GiftPop_TYPE.MAIN,
}

public enum OrnamentEquip
{
    Shop = (int)GiftPop_TYPE.WEAPON,
}

/// <summary> 出战位置（BattleHeroTeam 的键） </summary>
public enum FightPos
{
    Hero00 = 0,//队友  HeroControler.TeamPos.Teammate
    Hero = 1,//队长  HeroControler.TeamPos.TeamLeader
}

public class GameConst
{
    /// <summary>
    /// These ids are the Gifting values under other names and must stay equal to them.
    /// </summary>
    public const int GIFPID1 = (int)Gifting.Lucky;
    public const int SHOUCHONGID2 = (int)Gifting.ShouChong;
    public const int GIFPID29 = (int)Gifting.Wuqi;
    public const int GIFPID32 = (int)Gifting.Banjia;
}
