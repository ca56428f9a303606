/*
 * Shows the player's current gold and gem counts from GameRunningData each time UpdatePrice is
 * called; it never refreshes itself.
 */
using UnityEngine;

/// <summary>
/// 顶部栏：玩家的金币和钻石数
/// </summary>
public class PriceIcon : MonoBehaviour
{
    public UILabel Gold;
    public UILabel Gem;

    public void UpdatePrice()
    {
        Gold.text = GameRunningData.Instance.GoldSize.ToString();
        Gem.text = GameRunningData.Instance.GemSize.ToString();
    }
}
