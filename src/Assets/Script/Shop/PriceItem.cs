/// <summary>
/// 价格：金币、钻石、人民币（元）
/// </summary>
public class PriceItem
{
    /// <summary>
    /// The constructor fills all three; PriceIconNew shows Money first, then GemSize, then
    /// GoldSize.
    /// </summary>
    public int GoldSize;
    public int GemSize;
    public float Money;

    public PriceItem(int goldSize, int gemSize, float money)
    {
        GoldSize = goldSize;
        GemSize = gemSize;
        Money = money;
    }
}
