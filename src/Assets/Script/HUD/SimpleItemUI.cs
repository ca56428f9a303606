/// <summary>
/// 小物品格子（VIP 每日领取的金币、钻石、经验）
/// </summary>
public class SimpleItemUI : ItemUIShow
{
}
