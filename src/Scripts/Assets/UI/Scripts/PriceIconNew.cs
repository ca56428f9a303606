using UnityEngine;

/// <summary>
/// 价格：金币、钻石或人民币
/// </summary>
public class PriceItem
{
    public int GoldSize;
    public int GemSize;
    public float Money;

    public PriceItem(int goldSize, int gemSize, int money)
    {
        GoldSize = goldSize;
        GemSize = gemSize;
        Money = money;
    }
}

/// <summary>
/// 价格图标：显示金币、钻石或人民币的图标（Icon 下同名子节点）和数量
/// </summary>
public class PriceIconNew : MonoBehaviour
{
    public Transform Icon;
    public UILabel Num;

    public void UpdatePrice(PriceItem price)
    {
        if (price.GoldSize > 0)
        {
            Icon.SetChildActive("Gold");
            Num.text = price.GoldSize.ToString();
        }
        else if (price.GemSize > 0)
        {
            Icon.SetChildActive("Gem");
            Num.text = price.GemSize.ToString();
        }
        else
        {
            Icon.SetChildActive("Money");
            Num.text = string.Format(GlobalText.RmbDesc1, price.Money);
        }
    }
}
