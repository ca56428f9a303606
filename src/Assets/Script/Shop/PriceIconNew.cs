/*
 * Shows one price by priority: a positive Money wins, then a positive GemSize, and otherwise
 * GoldSize, even when it is zero. For example, PriceItem(100, 20, 0) shows the Gem icon with 20.
 */
using UnityEngine;

/// <summary>
/// 价格显示：图标（子节点 Gold / Gem / Money 只显示一个）和数目
/// </summary>
public class PriceIconNew : MonoBehaviour
{
    public Transform icon;
    public UILabel price;

    public void UpdatePrice(PriceItem priceItem)
    {
        if (priceItem.Money > 0)
        {
            icon.SetChildActive("Money");
            price.text = string.Format(GlobalText.RmbDesc1, priceItem.Money);
        }
        else if (priceItem.GemSize > 0)
        {
            icon.SetChildActive("Gem");
            price.text = priceItem.GemSize.ToString();
        }
        else
        {
            icon.SetChildActive("Gold");
            price.text = priceItem.GoldSize.ToString();
        }
    }
}
